using UnityEngine;

/// <summary>
/// Holds an image reference and has no behaviour of its own.
/// </summary>
public class CursorTest : MonoBehaviour {

	public GameObject _image;

	void Start () {	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
