using UnityEngine;
using System.Collections;

/// <summary>
/// A ranged enemy's spell, on the casting hand. Fire waits out the cast, then sends a Projectile
/// from here at the target's chest in a straight line; the projectile does its own damage or
/// effect on contact and is removed after _lifeTime if it hits nothing.
/// </summary>
public class ShootMagicProjectile : MonoBehaviour
{
	public GameObject _projectile;
	public float _speed = 15.0f;
	public float _lifeTime = 5.0f;

	/// <summary>
	/// Started by the caster (WorkerHandler). The flight itself runs on this component, so it goes
	/// on once the spell has left the hand.
	/// </summary>
	public IEnumerator Fire(GameObject target, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (!target || !_projectile)
		{
			yield break;
		}
		Vector3 aim = target.transform.position + new Vector3(0.0f, 1.0f, 0.0f);
		GameObject shot = Instantiate(_projectile, transform.position, Quaternion.identity);
		shot.transform.LookAt(aim);
		Projectile p = shot.GetComponentInChildren<Projectile>();
		if (p)
		{
			// Rolls whether this spell brings slow, poison or confusion instead of damage.
			p.GenerateEffect();
		}
		Destroy(shot, _lifeTime);
		StartCoroutine(Fly(shot, (aim - transform.position).normalized));
	}

	IEnumerator Fly(GameObject shot, Vector3 direction)
	{
		// Ends when the projectile is destroyed, by a hit or by its lifetime.
		while (shot)
		{
			shot.transform.position += direction * _speed * Time.deltaTime;
			yield return null;
		}
	}
}
