using UnityEngine;

/// <summary>
/// Pins the object to its starting world position every frame, undoing any movement made elsewhere
/// before this Update.
/// </summary>
public class LockToZero : MonoBehaviour {

	private Vector3 StartPos;
	// Use this for initialization
	void Start () {
		StartPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = StartPos;
	}
}
