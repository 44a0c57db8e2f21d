using UnityEngine;

/// <summary>
/// Sits on a child of the player and holds the weapons in hand: the crossbow and the melee
/// weapons. The intro camera disables it during the flight.
/// </summary>
public class Hud_Manager : MonoBehaviour
{
	public GameObject _crossbow;
	public GameObject[] _meleeWeapons = new GameObject[0];

	/// <summary>
	/// Makes the crossbow the weapon in hand (the level-up menu shows it), putting the melee
	/// weapons away.
	/// </summary>
	public void ForceCrossBow()
	{
		foreach (GameObject melee in _meleeWeapons)
		{
			if (melee)
			{
				melee.SetActive(false);
			}
		}
		if (_crossbow)
		{
			_crossbow.SetActive(true);
		}
	}
}
