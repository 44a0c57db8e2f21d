/*
 * Runs the level-up screen, where level points are spent on chained upgrade buttons for health,
 * rate of fire and four bolt types, plus a max bonus. OpenMenu pauses time, and each Toggle edits
 * a bool state array and the point total. Exit counts the lit buttons into the level fields, and
 * ApplySkills turns those levels into fire rate, max health, bolt damage and special-bolt stats.
 * Save writes those levels to PlayerPrefs, and Load replays them by pressing the buttons again in
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelUpMenu : MonoBehaviour
{
	public Button[] health;
	public Button[] fireRate;
	public Button[] standardBolt;
	public Button[] fireBolt;
	public Button[] thunderBolt;
	public Button[] magicBolt;

	public Button playerMax;

	bool playerMaxState;

	/// <summary>
	/// Each state array runs parallel to its button array and is indexed by the same id: three
	/// ranks for health and rate of fire, four for each bolt.
	/// </summary>
	bool[] healthStates = new bool[3];
	bool[] fireRateStates = new bool[3];
	bool[] standardBoltStates = new bool[4];
	bool[] fireBoltStates = new bool[4];
	bool[] thunderBoltStates = new bool[4];
	bool[] MagicBoltStates = new bool[4];

	/// <summary>
	/// Raised by GainLevel and saved as ExpReqNext.
	/// </summary>
	public float expToLevel = 20f;


	//Loadable for next Level
	public int playerHealthLevel;
	public int playerRateOfFire;

	public int standardBoltLevel;
	public int fireBoltLevel;
	public int thunderBoltLevel;
	public int magicBoltLevel;

	public Text _textmesh;
	public Image _quickFix;

	int gap = 70;
	int perRow = 4;

	public GameObject levelUpMenu;
	List<GameObject> runeStones;
	public GameObject runeStone;
	public Transform runeStoneParent;

	/// <summary>
	/// Unspent points: each level gained adds one, and each lit button or the max bonus costs one.
	/// </summary>
	public int levelPoints;
	int totalLevels;

	public GameplayUI gameplayUI;

	bool SuperCrossBow = false;

	public Sprite[] Sprites;

	public SpecialBoltStats specStats;

	/// <summary>
	/// Defaults that stand only until the first ApplySkills overwrites them from the levels.
	/// </summary>
	void Awake()
	{
		specStats.burnDamage = 2;
		specStats.lightningTargets = 2;
		specStats.lightningDamage = 5;
		specStats.lightningRange = 5;
		specStats.magicDamage = 8;
		specStats.magicRange = 5;
	}

	public void ToggleHealth(int sender)
	{
		Toggle(sender, health, healthStates);

		//To update Hud's healthbar
		gameplayUI.UpdateHealthBar();

		//To update Player's health
		FindObjectOfType<vp_FPPlayerDamageHandler>().ReDoHealth();
	}

	public void ToggleRateOfFire(int sender)
	{
		Toggle(sender, fireRate, fireRateStates);
	}

	public void ToggleStandardBolt(int sender)
	{
		Toggle(sender, standardBolt, standardBoltStates);
	}

	public void ToggleFireBolt(int sender)
	{
		Toggle(sender, fireBolt, fireBoltStates);
	}

	public void ToggleThunderBolt(int sender)
	{
		Toggle(sender, thunderBolt, thunderBoltStates);
	}

	public void ToggleMagicBolt(int sender)
	{
		Toggle(sender, magicBolt, MagicBoltStates);
	}

	public void TogglePlayerMax()
	{
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();

		// The max bonus can only be bought when the last health rank and the last rate-of-fire
		// rank are both lit and a point remains.
		if (!playerMaxState && healthStates[2] && fireRateStates[2] && levelPoints > 0)
		{
			playerMaxState = !playerMaxState;
			playerMax.image.color = new Color32(255, 255, 255, (byte)(playerMaxState ? 255 : 100));
			levelPoints -= 1;
			GenerateRuneStones();
		}

		else if (playerMaxState)
		{
			playerMaxState = !playerMaxState;
			playerMax.image.color = new Color32(255, 255, 255, (byte)(playerMaxState ? 255 : 100));

			levelPoints += 1;
			GenerateRuneStones();
		}
	}

	void Toggle(int btnID, Button[] btns, bool[] btnStates)
	{
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();

		// A rank lights only if it is unlit, its predecessor is lit, and a point is free.
		if (!btnStates[btnID] && CheckCanEnable(btnID, btnStates) && levelPoints > 0)
		{
			ToggleChange(btnID, true, btns, btnStates);
			levelPoints -= 1;
			GenerateRuneStones();
		}
		else if (btnStates[btnID])
		{
			// Turning off a lit rank also turns off every later rank and refunds a point for each.
			// With ranks 0, 1 and 2 lit, pressing 1 refunds 2 points.
			for (int i = btnID; i < btns.Length; i++)
			{
				if (btnStates[i])
				{
					ToggleChange(i, false, btns, btnStates);
					levelPoints += 1;
				}
			}

			//checks if its either the health or Rate of fire button chain to turn off the playermax state
			if (btnStates == healthStates || btnStates == fireRateStates)
			{
				// After the cut, index 2 is off, so this call can only switch an active max bonus
				// off and refund its point.
				TogglePlayerMax();
			}

			GenerateRuneStones();
		}
	}

	void ToggleChange(int btnID, bool isOn, Button[] btns, bool[] btnStates)
	{
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		btnStates[btnID] = isOn;
		btns[btnID].image.color = new Color32(255, 255, 255, (byte)(isOn ? 255 : 100));
	}

	bool CheckCanEnable(int btnID, bool[] btnStates)
	{
		// Rank 0 is always allowed; rank 2, for example, needs rank 1 lit.
		if (btnID == 0)
			return true;
		else if (btnStates[Mathf.Clamp(btnID - 1, 0, btnStates.Length)])
			return true;
		else
			return false;
	}

	void GenerateRuneStones()
	{
		// Only refreshes the point count text.
		_textmesh.text = levelPoints + string.Empty;

	}

	public void OpenMenu()
	{
		FindObjectOfType<Hud_Manager>().ForceCrossBow();
		levelUpMenu.SetActive(true);
		GenerateRuneStones();
		// With timeScale 0, Update returns early and the scaled WaitForSeconds in
		// ActivateSuperBowCR stops counting down.
		Time.timeScale = 0;

		gameplayUI.LevelMenuActive = true;
		gameplayUI.pause.SetActive(false);
	}

	bool once;

	public void Load()
	{
		runeStones = new List<GameObject>();

		playerHealthLevel = PlayerPrefs.GetInt("PlayerHealthLevel");

		if (once)
		{
			FindObjectOfType<vp_FPPlayerDamageHandler>().MaxHealth = 100 + (playerHealthLevel * 20);
			once = true;
		}

		playerRateOfFire = PlayerPrefs.GetInt("PlayerRateOfFire");

		standardBoltLevel = PlayerPrefs.GetInt("StandardBoltLevel");
		fireBoltLevel = PlayerPrefs.GetInt("FireBoltLevel");
		thunderBoltLevel = PlayerPrefs.GetInt("ThunderBoltLevel");
		magicBoltLevel = PlayerPrefs.GetInt("MagicBoltLevel");

		expToLevel = PlayerPrefs.GetFloat("ExpReqNext", 20f);
		// ExpCurrent is stored as absolute experience, so dividing restores the bar: 35 / 70 gives
		// 0.5.
		gameplayUI.expBar.fillAmount = PlayerPrefs.GetFloat("ExpCurrent") / expToLevel;
		// Derives the levels gained from the saved requirement, which GainLevel grows by 50 times
		// the levels so far (20, 70, 170, 320); each level is a point.
		while (20 + 25f * totalLevels * (totalLevels + 1) < expToLevel)
			totalLevels++;
		// Points must be set before the replay below, because every replayed toggle spends one.
		levelPoints = totalLevels;

		//For Bolt Counts
		if (PlayerPrefs.GetInt("FireBoltCount") > 0)
		{
			gameplayUI.boltCounts[1] = 0;
			gameplayUI.EnableBolt(1, PlayerPrefs.GetInt("FireBoltCount"));
		}

		if (PlayerPrefs.GetInt("ThunderBoltCount") > 0)
		{
			gameplayUI.boltCounts[2] = 0;
			gameplayUI.EnableBolt(2, PlayerPrefs.GetInt("ThunderBoltCount"));
		}

		if (PlayerPrefs.GetInt("MagicBoltCount") > 0)
		{
			gameplayUI.boltCounts[3] = 0;
			gameplayUI.EnableBolt(3, PlayerPrefs.GetInt("MagicBoltCount"));
		}

		// Ranks replay in ascending order so each one passes CheckCanEnable. A saved 4 includes
		// the max bonus that Exit adds, so index 3 is skipped and the bonus is restored further
		// down.
		for (int i = 0; i < playerHealthLevel; i++)
		{
			if (i <= playerHealthLevel)
			{
				if (i == 3)
					continue;
				
				ToggleHealth(i);
			}
		}
		for (int i = 0; i < playerRateOfFire; i++)
		{
			if (i <= playerRateOfFire)
			{
				if (i == 3)
					continue;

				ToggleRateOfFire(i);
			}
		}
		if (playerRateOfFire == 4 && playerHealthLevel == 4)
			TogglePlayerMax();
		
		// Exit saves 5 for four standard-bolt ranks, so i < 4 limits the replay to the four
		// buttons.
		for (int i = 0; i < standardBoltLevel; i++)
		{
			if (i <= standardBoltLevel)
				if(i < 4)
					ToggleStandardBolt(i);
		}

		for (int i = 0; i < fireBoltLevel; i++)
		{
			if (i <= fireBoltLevel)
				if(i < 4)
					ToggleFireBolt(i);
		}

		for (int i = 0; i < thunderBoltLevel; i++)
		{
			if (i <= thunderBoltLevel)
				if(i < 4)
					ToggleThunderBolt(i);
		}

		for (int i = 0; i < magicBoltLevel; i++)
		{
			if (i <= magicBoltLevel)
				if(i < 4)
					ToggleMagicBolt(i);
		}
		ApplySkills();
	}

	public void Save()
	{
		PlayerPrefs.SetInt("PlayerHealthLevel", playerHealthLevel);
		PlayerPrefs.SetInt("PlayerRateOfFire", playerRateOfFire);

		PlayerPrefs.SetInt("StandardBoltLevel", standardBoltLevel);
		PlayerPrefs.SetInt("FireBoltLevel", fireBoltLevel);
		PlayerPrefs.SetInt("ThunderBoltLevel", thunderBoltLevel);
		PlayerPrefs.SetInt("MagicBoltLevel", magicBoltLevel);

		PlayerPrefs.SetFloat("ExpReqNext", expToLevel);
		// Saves absolute experience: a fill of 0.5 with a requirement of 70 stores 35.
		PlayerPrefs.SetFloat("ExpCurrent", gameplayUI.expBar.fillAmount * expToLevel);

		// Slots 1 to 3 are fire, thunder and magic, the same order Load reads them in.
		PlayerPrefs.SetInt("FireBoltCount", gameplayUI.boltCounts[1]);
		PlayerPrefs.SetInt("ThunderBoltCount", gameplayUI.boltCounts[2]);
		PlayerPrefs.SetInt("MagicBoltCount", gameplayUI.boltCounts[3]);

		PlayerPrefs.Save();

	}

	public void Exit()
	{
		playerHealthLevel = 0;
		playerRateOfFire = 0;

		standardBoltLevel = 0;
		fireBoltLevel = 0;
		thunderBoltLevel = 0;
		magicBoltLevel = 0;

		// The levels are recounted from the lit buttons, not tracked inside Toggle.
		for (int i = 0; i < health.Length; i++)
		{
			if (healthStates[i])
				playerHealthLevel++;
		}
		for (int i = 0; i < fireRate.Length; i++)
		{
			if (fireRateStates[i])
				playerRateOfFire++;
		}

		for (int i = 0; i < standardBolt.Length; i++)
		{
			if (standardBoltStates[i])
			{
				standardBoltLevel++;
				// A fourth standard rank counts as 5, so standard damage becomes 5 + 5 * 2 = 15
				// rather than 13.
				if (standardBoltLevel == 4)
					standardBoltLevel++;
			}
		}
		for (int i = 0; i < fireBolt.Length; i++)
		{
			if (fireBoltStates[i])
				fireBoltLevel++;
		}
		for (int i = 0; i < thunderBolt.Length; i++)
		{
			if (thunderBoltStates[i])
			{
				thunderBoltLevel++;
				// A fourth thunder rank likewise counts as 5, which gives 7 lightning targets.
				if (thunderBoltLevel == 4)
					thunderBoltLevel++;
			}
		}
		for (int i = 0; i < magicBolt.Length; i++)
		{
			if (MagicBoltStates[i])
				magicBoltLevel++;
		}

		// The max bonus adds one to both levels. Health 4 gives MaxHealth 180, and rate of fire 4
		// passes 0.8 - 0.6 = 0.2 to SetFireRate.
		if (playerMaxState)
		{
			playerHealthLevel += 1;
			playerRateOfFire += 1;
		}

		ApplySkills();

		levelUpMenu.SetActive(false);
		gameplayUI.gameIsPaused = false;

		gameplayUI.LevelMenuActive = false;

		Time.timeScale = 1;
		// Restores time and camera control that OpenMenu suspended.
		FindObjectOfType<vp_FPCamera>().enabled = true;

		gameplayUI.pause.SetActive(false);
	}

	public void ActivateSuperBow()
	{
		// Stopping by the same name used to start it means a second activation restarts the
		// 20-second window instead of running two timers.
		if (SuperCrossBow)
			StopCoroutine("ActivateSuperBowCR");

		StartCoroutine("ActivateSuperBowCR");
		ApplySkills();
	}

	IEnumerator ActivateSuperBowCR()
	{
		SuperCrossBow = true;
		// Counted in scaled time, so time spent in a paused menu does not use up the window.
		yield return new WaitForSeconds(20f);
		SuperCrossBow = false;
		ApplySkills();
	}

	void Update()
	{

		if (Time.timeScale == 0)
		{
			return;
		}


		// While the super bow is active, the 0.01 fire rate is pushed again every unpaused frame.
		if (SuperCrossBow)
			ApplySkills();

		if (levelPoints > 0)
		{
			// The indicator shows whenever points are still unspent.
			_quickFix.enabled = true;
		}
		else
		{
			_quickFix.enabled = false;
		}
	}

	/// <summary>
	/// For example, rate 2 gives 0.5, health 2 gives 140, standard 3 gives damage 11, and thunder 2
	/// gives damage 7, range 7 and 4 targets.
	/// </summary>
	public void ApplySkills()
	{

		// Each component is looked up in the scene and skipped when absent, except the damage
		// handler.
		if (FindObjectOfType<vp_FPWeaponShooter>())
		{
			if(SuperCrossBow)
			{
				FindObjectOfType<vp_FPWeaponShooter>().SetFireRate(0.01f);
			}
			else
			FindObjectOfType<vp_FPWeaponShooter>().SetFireRate(0.8f - (playerRateOfFire * 0.15f));
		}

		FindObjectOfType<vp_FPPlayerDamageHandler>().MaxHealth = 100 + (playerHealthLevel * 20);
		if (once)
		{
			FindObjectOfType<vp_FPPlayerDamageHandler>().ReDoHealth();
			once = true;
		}
		if (FindObjectOfType<vp_Shooter>())
		{
			FindObjectOfType<vp_Shooter>().damage = 5 + (standardBoltLevel * 2);
		}

		specStats.burnDamage = 5 + fireBoltLevel;

		specStats.lightningDamage = 5 + thunderBoltLevel;
		specStats.lightningRange = 5 + thunderBoltLevel;
		specStats.lightningTargets = 2 + thunderBoltLevel;

		specStats.magicDamage = 8 + magicBoltLevel;
		specStats.magicRange = 5 + magicBoltLevel;

		if (FindObjectOfType<SimpleCrossbowHolder>())
		{
			FindObjectOfType<SimpleCrossbowHolder>().UpdateCrossbow();
		}
	}

	public void GainLevel()
	{
		totalLevels += 1;
		levelPoints += 1;
		// totalLevels rises first, so the first level adds 50 to the requirement and the second
		// adds 100.
		expToLevel += totalLevels * 50;
		gameplayUI.expBar.fillAmount = 0;
	}
}
