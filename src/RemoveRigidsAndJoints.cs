/*
 * Editor one-shot that deletes every CharacterJoint and Rigidbody on this object and its children,
 * logs, then destroys itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RemoveRigidsAndJoints : MonoBehaviour
{
	Rigidbody[] rigids;
	CharacterJoint[] joints;
	void Start()
	{
		joints = GetComponentsInChildren<CharacterJoint>();
		rigids = GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < joints.Length; i++)
		{
			DestroyImmediate(joints[i]);
		}
		for (int i = 0; i < rigids.Length; i++)
		{
			DestroyImmediate(rigids[i]);
		}
		Debug.Log("Rigidbodies and Character Joints deleted!");
		DestroyImmediate(this);
	}
}
