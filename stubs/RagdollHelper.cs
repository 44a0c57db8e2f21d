// Stand-in for the RagdollHelper script (outside code that can't be had): only the members the game calls.
using UnityEngine;

/// <summary>
/// Switches a body between animation and physics. ragdolled = true hands it to physics: the
/// Animator is turned off and every rigidbody in its children stops being kinematic; false gives
/// it back to the Animator.
/// </summary>
public class RagdollHelper : MonoBehaviour
{
	bool m_Ragdolled;

	public bool ragdolled
	{
		get { return m_Ragdolled; }
		set
		{
			m_Ragdolled = value;
			Animator animator = GetComponentInChildren<Animator>();
			if (animator)
				animator.enabled = !value;
			foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
				body.isKinematic = !value;
		}
	}
}
