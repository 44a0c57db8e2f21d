/*
 * Applies one timed magic effect at a time to the player: slow halves motor acceleration for five
 * seconds, poison deals periodic damage, and confusion sets the controller's confusion flag. Each
 * effect enables its camera filters. isAffected blocks new effects while one runs, and
 * StopAllEffects cancels the coroutines and undoes their changes.
 */
using UnityEngine;
using System.Collections;

public class MagicEffect : MonoBehaviour
{
	bool isAffected = false;


	public CameraFilterPack_Distortion_ShockWave slowFilter;
	public CameraFilterPack_Distortion_Dream2 poisonFilter1;
	public CameraFilterPack_Vision_Psycho poisonFilter2;

	public CameraFilterPack_FX_Drunk confusedFilter;

	public void StopAllEffects()
	{
		vp_FPController player = GetComponent<vp_FPController>();

		StopAllCoroutines();
		isAffected = false;
		// Acceleration is doubled back only while the slow filter is on, so it is restored exactly
		// once.
		if (slowFilter.enabled)
		{
			slowFilter.enabled = false;
			player.MotorAcceleration *= 2;
		}
		poisonFilter1.enabled = false;
		poisonFilter2.enabled = false;

		player.magicEffectConfusion = false;
		confusedFilter.enabled = false;
	}

	public void ProcessEffect(EffectType effect)
	{
		// Effects that arrive while another is running are dropped, not queued.
		if (!isAffected)
		{
			if (effect == EffectType.slow)
			{
				StartCoroutine(SlowMovement());
			}
			if (effect == EffectType.poison)
			{
				StartCoroutine(PoisonDamage());
			}
			if (effect == EffectType.confusion)
			{
				StartCoroutine(Confusion());
			}
		}
	}

	IEnumerator SlowMovement()
	{
		vp_FPController player = GetComponent<vp_FPController>();
		isAffected = true;
		// Halved here and doubled back after five seconds.
		player.MotorAcceleration /= 2;
		slowFilter.enabled = true;
		yield return new WaitForSeconds(5f);
		isAffected = false;
		player.MotorAcceleration *= 2;
		slowFilter.enabled = false;
	}

	IEnumerator PoisonDamage()
	{
		vp_FPPlayerDamageHandler player = GetComponent<vp_FPPlayerDamageHandler>();
		// Ten ticks of 4 damage every 2 seconds, 40 damage over 20 seconds. isAffected is set
		// again before each yield, so it only drops for good after the last tick.
		for (int j = 0; j < 10; j++)
		{
			isAffected = true;
			poisonFilter1.enabled = true;
			poisonFilter2.enabled = true;
			yield return new WaitForSeconds(2f);
			isAffected = false;
			player.Damage(4);
			poisonFilter1.enabled = false;
			poisonFilter2.enabled = false;

		}
	}

	IEnumerator Confusion()
	{
		vp_FPController player = GetComponent<vp_FPController>();

		isAffected = true;
		player.magicEffectConfusion = true;
		confusedFilter.enabled = true;

		yield return new WaitForSeconds(5);
		player.magicEffectConfusion = false;
		isAffected = false;
		confusedFilter.enabled = false;
	}
}
