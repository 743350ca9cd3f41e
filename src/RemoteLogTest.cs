using UnityEngine;

public class RemoteLogTest : MonoBehaviour {
	void Start () {
        // Starts remote logging to a fixed LAN host and port as soon as this object starts.
        RemoteLog.Instance.Start("192.168.1.106", 2010);
    }
}
