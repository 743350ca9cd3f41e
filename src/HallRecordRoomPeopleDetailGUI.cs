using UnityEngine;


/// <summary>
/// Placeholder behaviour for a record room people detail.
/// </summary>
public class HallRecordRoomPeopleDetailGUI : MonoBehaviour {

   

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
