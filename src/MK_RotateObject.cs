using UnityEngine;

public class MK_RotateObject : MonoBehaviour
{
	public float speed;
	
	// Update is called once per frame
	void Update ()
	{
		// Not scaled by time, so speed is degrees per frame.
		transform.Rotate(new Vector3(0, speed, 0));
	}
}
