/*
 * Start makes every child Rigidbody kinematic so the Animator drives the pose; pressing Space
 * hands them to physics and disables the Animator, so the body falls freely.
 */
using UnityEngine;

public class RagdollScript : MonoBehaviour {
	void SetKinematic(bool newValue)
	{
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in bodies)
		{
			rb.isKinematic = newValue;
		}
	}

	void Start()
	{
		SetKinematic(true);
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			SetKinematic(false);
			GetComponent<Animator>().enabled = false;
		}
	}
}
