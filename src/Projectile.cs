/*
 * Describes an enemy projectile that, on touching the player, either applies a random magic effect
 * or deals its damage, never both. It is destroyed on any trigger contact.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public int damage;
	EffectType effect;
	[Range(1, 100)]
	public int effectChance;

	public void GenerateEffect()
	{
		// Range(0, 100) yields 0 to 99, so an effectChance of 30 matches 30 of the 100 values.
		if (Random.Range(0, 100) < effectChance)
		{
			effect = (EffectType)Random.Range(1, 4); //1,2,3
		}
		else
		{
			effect = EffectType.none;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// The player is found by a damage handler on the collider, then on a parent, then by the
		// Player tag.
		if (other.GetComponent<vp_FPPlayerDamageHandler>())
		{
			// When an effect is rolled, it replaces the damage.
			if (effect != EffectType.none)
			{
				other.gameObject.GetComponent<MagicEffect>().ProcessEffect(effect);
			}
			else
			{
				other.GetComponent<vp_FPPlayerDamageHandler>().Damage(damage);
			}
		}
		else if (other.GetComponentInParent<vp_FPPlayerDamageHandler>())
		{
			if (effect != EffectType.none)
			{
				other.gameObject.GetComponentInParent<MagicEffect>().ProcessEffect(effect);
			}
			else
			{
				other.GetComponentInParent<vp_FPPlayerDamageHandler>().Damage(damage);
			}
		}
		else if (other.tag == "Player")
		{
			if (effect != EffectType.none)
			{
				other.gameObject.GetComponent<MagicEffect>().ProcessEffect(effect);
			}
			else
			{
				other.GetComponent<vp_FPPlayerDamageHandler>().Damage(damage);
			}
		}

		Destroy(gameObject);
	}
}
