/*
 * Once the rigidbody goes to sleep, removes this object's physics and this script, then destroys
 * the parent object three seconds later.
 */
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
		Destroy(transform.parent.gameObject, 3f);
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<Collider>());
		Destroy(GetComponent<DemoRemovePhysics>());
	}
}
