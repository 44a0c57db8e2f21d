/*
 * Weapon pickup tied to an unlock tier kept in PlayerPrefs under "WepUnlocked", with Axe at 1,
 * Orc_Sword at 2 and Sword at 3. Start waits 0.01 seconds, then Start_S removes the pickup if the
 * stored tier already reaches its own and sets started. After that, Update repeats the check every
 * frame. Touching the pickup with a Player-tagged collider plays _clip, stores its tier, destroys
 * it and calls WeaponOverride on GameplayUI.
 */
using UnityEngine;
using System.Collections;

public class WeaponPickupManager : MonoBehaviour
{
	public enum WeaponTypes { Axe, Orc_Sword, Sword}
	
	public AudioClip _clip;
	public WeaponTypes _wepType;
	private bool started;
	
	IEnumerator SimpleWait()
	{
		yield return new WaitForSeconds(.01f);
		Start_S();
	}
	void Update()
	{
		// Catches tier changes made later; for example, taking the Orc_Sword (2) removes a
		// remaining Axe pickup.
		if(started)
		{
			switch (_wepType)
			{
				case WeaponTypes.Axe:
					if(PlayerPrefs.GetInt("WepUnlocked") >= 1)
					Destroy(gameObject);
					break;
				case WeaponTypes.Orc_Sword:
					if(PlayerPrefs.GetInt("WepUnlocked") >= 2)
					Destroy(gameObject);
					break;
				case WeaponTypes.Sword:
					if(PlayerPrefs.GetInt("WepUnlocked") >= 3)
					Destroy(gameObject);
					break;
			}
		}
	}
	void Start()
	{
		StartCoroutine(SimpleWait());
	}
	void Start_S ()
	{
		switch (_wepType)
		{
			case WeaponTypes.Axe:
				if(PlayerPrefs.GetInt("WepUnlocked") >= 1)
				Destroy(gameObject);
				break;
			case WeaponTypes.Orc_Sword:
				if(PlayerPrefs.GetInt("WepUnlocked") >= 2)
				Destroy(gameObject);
				break;
			case WeaponTypes.Sword:
				if(PlayerPrefs.GetInt("WepUnlocked") >= 3)
				Destroy(gameObject);
				break;
		}
		started = true;
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag.Equals("Player"))
		{
			col.gameObject.GetComponentInParent<AudioSource>().PlayOneShot(_clip);
			switch (_wepType)
			{
				case WeaponTypes.Axe:
					// SetInt replaces the tier rather than raising it, so taking the Axe after the
					// Sword stores 1.
					PlayerPrefs.SetInt("WepUnlocked", 1);
					Destroy(gameObject);
					break;
				case WeaponTypes.Orc_Sword:
					PlayerPrefs.SetInt("WepUnlocked", 2);
					Destroy(gameObject);
					break;
				case WeaponTypes.Sword:
					PlayerPrefs.SetInt("WepUnlocked", 3);
					Destroy(gameObject);
					break;
			}
			FindObjectOfType<GameplayUI>().WeaponOverride();
		}
	}
}
