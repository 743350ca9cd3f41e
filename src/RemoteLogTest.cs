using UnityEngine;

public class RemoteLogTest : MonoBehaviour {
	void Start () {
        // Starts remote logging to the host and port of ClientConfig's remote_log row as soon as this object starts.
        RemoteLogData data = ClientConfig.Instance.GetRemoteLogData();
        RemoteLog.Instance.Start(data.host, data.port);
    }
}
