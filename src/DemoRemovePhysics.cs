using UnityEngine;

public class DemoRemovePhysics : MonoBehaviour
{
	private void Update()
	{
		if (GetComponent<Rigidbody>().IsSleeping())
		{
			DestroyPhysics();
		}
	}

	private void DestroyPhysics()
	{
		// The parent is removed after three seconds, while this body's physics and script are
		// removed immediately.
		Object.Destroy(transform.parent.gameObject, 3f);
		Object.Destroy(GetComponent<Rigidbody>());
		Object.Destroy(GetComponent<Collider>());
		Object.Destroy(GetComponent<DemoRemovePhysics>());
	}
}
