/*
 * Records where a hit landed and adjusts its damage by body area, then passes both on to other
 * components of the same GameObject. SendDamage updates this component's counters and the scene's
 * LevelSummaryManager counts once per hit. It then sends the DamageArea and DamageMe messages
 * once, with the final damage.
 */
using UnityEngine;

public class ParentCollisionHandler : MonoBehaviour
{
	/// <summary>
	/// Per-instance tallies of head, crotch, torso and limb hits; limbHits counts arms, hands, legs
	/// and feet, but not shoulders.
	/// </summary>
	public int _HeadCountHit = 0;
	public int _BallsHit = 0;
	public int torsoHits = 0;
	public int limbHits = 0;

	public enum DamageArea
	{
		Head, LeftEye, RightEye, Neck, Body, ArmLeft, ShoulderLeft,
		HandLeft, HandRight, ShoulderRight, ArmRight, Crotch,
		LegLeft, FootLeft, LegRight, FootRight
	}

	/// <summary>
	/// Damage changes compound over the loop. Head or Crotch doubles it on every hit, so 10 with 3
	/// hits becomes 80. Arms, hands, legs and feet subtract a tenth using integer division, so 25
	/// becomes 23 after one hit, and damage below 10 is unchanged. With zero hits no counter moves,
	/// yet both messages still go out with the original damage.
	/// </summary>
	public void SendDamage(DamageArea _area, int amountOfHits, Collider col, int damage)
	{
		for (int i = 0; i < amountOfHits; i++) {
			switch (_area) {
			case DamageArea.Head:
				// FindObjectOfType runs on every hit and returns null when the scene has no
				// LevelSummaryManager, which makes this line throw.
				FindObjectOfType<LevelSummaryManager> ()._headshotCount++;
				_HeadCountHit++;
				damage = damage * 2;
				break;
			case DamageArea.LeftEye:
				break;
			case DamageArea.RightEye:
				break;
			case DamageArea.Neck:
				break;
			case DamageArea.Body:
				FindObjectOfType<LevelSummaryManager> ()._torsoShotCount++;
				torsoHits++;
				break;
			case DamageArea.ArmLeft:
				FindObjectOfType<LevelSummaryManager> ()._armshotCount++;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.ShoulderLeft:
				// Shoulder hits only add to the summary arm count; damage and limbHits are left as
				// they are.
				FindObjectOfType<LevelSummaryManager> ()._armshotCount += 1;
				break;
			case DamageArea.ShoulderRight:
				FindObjectOfType<LevelSummaryManager> ()._armshotCount += 1;
				break;
			case DamageArea.ArmRight:
				FindObjectOfType<LevelSummaryManager> ()._armshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.HandLeft:
				FindObjectOfType<LevelSummaryManager> ()._armshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.HandRight:
				FindObjectOfType<LevelSummaryManager> ()._armshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.Crotch:
				FindObjectOfType<LevelSummaryManager> ()._crotchShotCount++;
				_BallsHit++;
				damage = damage * 2;
				break;
			case DamageArea.LegLeft:
				FindObjectOfType<LevelSummaryManager> ()._limbshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.LegRight:
				FindObjectOfType<LevelSummaryManager> ()._limbshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.FootLeft:
				FindObjectOfType<LevelSummaryManager> ()._limbshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			case DamageArea.FootRight:
				FindObjectOfType<LevelSummaryManager> ()._limbshotCount += 1;
				limbHits++;
				damage -= (damage / 10);
				break;
			default:
				break;
			}
		
		}
		// SendMessage calls a method of this name on every MonoBehaviour of this GameObject and,
		// by default, logs an error if none receives it.
		SendMessage ("DamageArea", _area);
		SendMessage ("DamageMe", damage);
	}

}
