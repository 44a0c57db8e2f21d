using UnityEngine;

/// <summary>
/// Keeps the id of the last checkpoint reached; ids start at 1.
/// </summary>
public class CheckPointSystem : MonoBehaviour {

	public GameObject[] checkPointLocations;
	public int id=0;
	void Start () {
	
	}
	
	/// <summary>
	/// id must be at least 1 before this is called, since the array index is id-1. A checkpoint id
	/// of 2 reads element 1.
	/// </summary>
	public Vector3 RespawnPosition()
	{
		//returns respawn position
		return checkPointLocations[id-1].transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
