using UnityEngine;

/// <summary>
/// Marks a body-part collider of an enemy with the area it stands for (OrcDefaultColliders sets
/// it). WorkerHandler reads it to push the hit part of the ragdoll and to place the corpse effect
/// on the body.
/// </summary>
public class GlobalColliderController : MonoBehaviour
{
	public ParentCollisionHandler.DamageArea _damageType;
}
