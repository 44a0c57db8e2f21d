using UnityEngine;

/// <summary>
/// Holds the crossbow's looks, one per fire-rate tier (LevelUpMenu.playerRateOfFire, 0 to 4 with
/// player max). UpdateCrossbow, called after the skills change, shows the tier's model and hides
/// the others; tiers past the last model keep the last one.
/// </summary>
public class SimpleCrossbowHolder : MonoBehaviour
{
	public GameObject[] _crossbowTiers = new GameObject[0];

	public void UpdateCrossbow()
	{
		LevelUpMenu menu = FindObjectOfType<LevelUpMenu>();
		if (!menu || _crossbowTiers.Length == 0)
		{
			return;
		}
		int tier = Mathf.Clamp(menu.playerRateOfFire, 0, _crossbowTiers.Length - 1);
		for (int i = 0; i < _crossbowTiers.Length; i++)
		{
			if (_crossbowTiers[i])
			{
				_crossbowTiers[i].SetActive(i == tier);
			}
		}
	}
}
