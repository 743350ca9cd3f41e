using BiJi;
using UnityEngine;

/// <summary>
/// Placeholder behaviour for a record room item.
/// </summary>
public class HallRecordRoomInfoItem :MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
