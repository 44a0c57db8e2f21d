/*
 * Drives the in-level HUD and menu state: kill count, key icon, bolt selector, health and
 * experience bars, and the pause, settings, level-up, summary, death and credits panels. Start
 * loads saved preferences, volumes and key bindings. OnEnable registers eight leaderboard lookups,
 * and their callbacks fill the handles that UploadLeaderboard later posts scores to. Update runs
 * every frame to move gamepad selection through stopped menus, refresh the key icon, handle pause
 * and attribute-menu input, set the cursor lock, and push the kill-count stat roughly every ten
 * seconds of play. The pause-like states share Time.timeScale, the camera's enabled flag and the
 * flags gameIsPaused, LevelMenuActive, inSummary and DudeDead, and several methods return early
 * depending on them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Steamworks;

public class GameplayUI : MonoBehaviour
{

	public bool KeyDropBossReady;
	/// <summary>
	/// While this is true and no key is carried, Update restarts the key-icon flash each time one
	/// ends, so the icon keeps blinking.
	/// </summary>
	public bool KeyChance;
	public int ChickenKilled;
    public Image _key;
    public Sprite[] _keysImages;
    /// <summary>
    /// When true, Update shows the second key sprite every frame, which takes priority over the
    /// idle sprite.
    /// </summary>
    public bool CarryingKey;

    /// <summary>
    /// The increase and decrease methods copy this into both kill-count texts, and Update sends it
    /// as the KillCount stat.
    /// </summary>
    public int killCount;
    public Text _normText;
	public Text _CoreText;
    /// <summary>
    /// Found in Start. Update reads its SpawnersDown every frame, so the scene must contain one.
    /// </summary>
    private KeyStoneExitHandler _keyexit;
    public Text _dropShadowText;
    public bool gameIsPaused;
    public GameObject pause;
    public bool LevelMenuActive;

    public AudioSource music;
    public Sprite musicOn;
    public Sprite musicOff;
    public Sprite sfxOn;
    public Sprite sfxOff;

    /// <summary>
    /// Holds one background per bolt slot, indexed by the same number as
    /// LevelSystem.BoltTypeActive. It needs an entry for every value that can take.
    /// </summary>
    public Image[] boltBgs;
    /// <summary>
    /// The slot currently highlighted. Update compares it with LevelSystem.BoltTypeActive each
    /// frame to detect a change.
    /// </summary>
    public int activeBolt;

    /// <summary>
    /// While time is stopped and a gamepad is present, Update refills this with every Button in the
    /// scene and reorders it. SelectedInt indexes into this list.
    /// </summary>
    public Button[] _buttons;

    public Sprite boltHighlight;
    public Sprite boltNormal;

    public Text boltCount;
    public Image _weaponHud;

    /// <summary>
    /// The weapon HUD sprites, indexed by WeaponOverride from the stored unlock count.
    /// </summary>
    public Sprite[] _sprites;

    vp_FPPlayerDamageHandler playerDamage;
    public Image healthBar;
    public Image expBar;
    public Text _ActiveTotem;
    public LevelUpMenu levelUpMenu;

    public Slider _slider1;
    public Slider _slider2;
    bool InSettingsPage = false;

    /// <summary>
    /// When true, Update returns at once, so no input, cursor, key-icon or stat work happens that
    /// frame. OpenControlSelector clears it when it closes the settings.
    /// </summary>
    public bool IgnoreRequests = false;
 
    SceneManager sceneManager;

    public GameObject deathScreen;
    public GameObject levelSummary;
    public GameObject Credits;

	private bool enableOnce;
	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	private CallResult<LeaderboardFindResult_t> LeaderboardFindResultTotalKills;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultBodyKills;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultBodyShots;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultCrotchKills;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultCrotchShots;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultHeadKills;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultHeadShots;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResultPigKills;

    private CallResult<UserStatsStored_t> UserStoredResultscallBack;


	/// <summary>
	/// Each handle is filled in only by its matching find callback, and only when Steam reports the
	/// board found. Until then it keeps its default value.
	/// </summary>
	private SteamLeaderboard_t m_TotalKillsLB;
    private SteamLeaderboard_t m_BodyKillsLB;
    private SteamLeaderboard_t m_BodyShotsLB;
    private SteamLeaderboard_t m_CrotchKillsLB;
    private SteamLeaderboard_t m_CrotchShotsLB;
    private SteamLeaderboard_t m_HeadKillsLB;
    private SteamLeaderboard_t m_HeadShotsLB;
    private SteamLeaderboard_t m_PigKillsLB;
    /// <summary>
    /// Taken from _ActiveTotem in Start. Update writes the remaining-core count into it every
    /// frame.
    /// </summary>
    private Text _innershadowtotemcount;

    /// <summary>
    /// Static, so it is shared across scenes. Start overwrites it from prefs, and 1 is used when
    /// nothing is stored.
    /// </summary>
    public static int DifSettings = 1;

	/// <summary>
	/// Registration happens at most once per component. enableOnce is set only inside the
	/// initialized branch, so an enable while Steam is not initialized registers nothing and a
	/// later enable tries again.
	/// </summary>
	void OnEnable()
	{
		if (enableOnce)
		{
			return;
		}

		if (SteamManager.Initialized)
		{
			// The overlay callback fires both when the overlay opens and when it closes, and the
			// handler toggles pause for each.
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);

			// Each board gets its own CallResult, so its reply reaches a handler that knows which
			// handle field to fill. The replies arrive later, not during this call.
			LeaderboardFindResultTotalKills = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultTotalKills);
			LeaderboardFindResultBodyKills = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultBodyKills);
			LeaderboardFindResultBodyShots = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultBodyShots);
			LeaderboardFindResultCrotchKills = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultCrotchKills);
			LeaderboardFindResultCrotchShots = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultCrotchShots);
			LeaderboardFindResultHeadKills = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultHeadKills);
			LeaderboardFindResultHeadShots = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultHeadShots);
			LeaderboardFindResultPigKills = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResultPigKills);


			UserStoredResultscallBack = new CallResult<UserStatsStored_t>(OnUserStatsStored);
			// FindOrCreateLeaderboard returns an API call handle. Set ties that handle to the
			// CallResult, so the handler runs when Steam answers.
			LeaderboardFindResultTotalKills.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Kills", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultBodyKills.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Body_Kills", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultBodyShots.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Body_Shots", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultCrotchKills.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Crotch_Kills", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultCrotchShots.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Crotch_Shots", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultHeadKills.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Head_Kills", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultHeadShots.Set(SteamUserStats.FindOrCreateLeaderboard("Total_Head_Shots", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			LeaderboardFindResultPigKills.Set(SteamUserStats.FindOrCreateLeaderboard("Pig_Killer", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));

            // KillCount is reset to zero and stored each time these registrations run, before
            // Update starts pushing the live count.
            SteamUserStats.SetStat("KillCount", 0);
            SteamUserStats.StoreStats();
			enableOnce = true;
		}
	}
	/// <summary>
	/// Prints a marker when a stored-stats result arrives and takes no other action.
	/// </summary>
	private void OnUserStatsStored(UserStatsStored_t pCallback, bool bIOFailure)
	{
        print("callback");
	}

	/// <summary>
	/// Keeps the handle only when the board was found. On a miss the field stays as it was, and
	/// bIOFailure is not read. The seven handlers below follow the same pattern, each for its own
	/// board.
	/// </summary>
	private void OnLeaderboardFindResultTotalKills(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_TotalKillsLB = pCallback.m_hSteamLeaderboard;
			
		}
	}
	private void OnLeaderboardFindResultBodyKills(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_BodyKillsLB = pCallback.m_hSteamLeaderboard;
			
		}
	}
	private void OnLeaderboardFindResultBodyShots(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_BodyShotsLB = pCallback.m_hSteamLeaderboard;

		}
	}
	private void OnLeaderboardFindResultCrotchKills(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_CrotchKillsLB = pCallback.m_hSteamLeaderboard;
			
		}
	}
	private void OnLeaderboardFindResultCrotchShots(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_CrotchShotsLB = pCallback.m_hSteamLeaderboard;

		}
	}
	private void OnLeaderboardFindResultHeadKills(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_HeadKillsLB = pCallback.m_hSteamLeaderboard;

		}
	}
	private void OnLeaderboardFindResultHeadShots(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_HeadShotsLB = pCallback.m_hSteamLeaderboard;

		}
	}
	private void OnLeaderboardFindResultPigKills(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0)
		{
			m_PigKillsLB = pCallback.m_hSteamLeaderboard;
			
		}
	}
	/// <summary>
	/// Opening and closing both call TogglePause, so the pause state follows the overlay as long as
	/// nothing else toggles it in between. TogglePause ignores the call during the summary, while
	/// the level-up menu is open or after death, and pause then stays unchanged.
	/// </summary>
	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		if (pCallback.m_bActive != 0)
		{
			FindObjectOfType<GameplayUI>().TogglePause();
			Debug.Log("Steam Overlay has been activated");
		}
		else
		{
			FindObjectOfType<GameplayUI>().TogglePause();
			Debug.Log("Steam Overlay has been closed");
		}
	}



	void Start ()
	{
	    _innershadowtotemcount = _ActiveTotem.GetComponentInChildren<Text>();
        _keyexit = FindObjectOfType<KeyStoneExitHandler>();
        sceneManager = FindObjectOfType<SceneManager>();
        levelUpMenu =  FindObjectOfType<LevelUpMenu>();
        playerDamage = FindObjectOfType<vp_FPPlayerDamageHandler>();
        // The cursor starts locked and hidden. From then on Update keeps it in step with the pause
        // and menu state.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Bolt 0 counts as owned from the start. UpdateBoltBg then highlights whichever slot
        // LevelSystem reports as active.
        boltsOn[0] = true;
        UpdateBoltBg();

        // Every stored preference is cleared before the save system's load runs. Each value read
        // below is therefore only what was set again after this clear.
        PlayerPrefs.DeleteAll();
        GetComponent<OrcSlayerSaveSystem>().GrabDetailsFromFile();
        levelUpMenu.Load();
        // timeScale persists across scene loads, so it is reset here in case the previous scene
        // ended with time stopped.
        Time.timeScale = 1.0f;
        // This runs before the WepUnlocked check below. A stored 0 and a stored 1 pick the same
        // sprite, so raising 0 to 1 afterwards does not change the HUD.
        WeaponOverride();

	    if (Application.loadedLevel > 1)
	        if (PlayerPrefs.GetInt("WepUnlocked", 0) == 0)
	            PlayerPrefs.SetInt("WepUnlocked", 1);

        DifSettings = PlayerPrefs.GetInt("DifSettings",1);

        // Every AudioSource is collected, and each one except the music source is set to the SFX
        // slider's current value. SfxVolume repeats this once the saved slider values are loaded.
        sfx.AddRange(FindObjectsOfType<AudioSource>());

        // The music source is removed by copying the last entry into its place and dropping the
        // last entry. Stepping i back makes the copied entry get checked too. The list order is
        // not kept.
        for (var i = 0; i < sfx.Count; i++)
            if (sfx[i] == music)
            {
                sfx[i] = sfx[sfx.Count - 1];
                sfx.RemoveAt(sfx.Count - 1);
                i--;
            }
            else sfx[i].volume = _slider2.value;

        // The saved slider values are applied, and then the volume methods run again. Those calls
        // also write the values back to prefs and to the save file.
        _slider2.value = PlayerPrefs.GetFloat("SFXMusic");
        _slider1.value = PlayerPrefs.GetFloat("MainMenuMusic");
        SfxVolume(_slider2);
        MusicVolume(_slider1);

        // Each binding must already be stored under its key as a KeyCode name, because Enum.Parse
        // throws on text that names no KeyCode.
        vp_Input.ChangeButtonKey("Attack", (KeyCode)System.Enum.Parse (typeof(KeyCode), PlayerPrefs.GetString("AttackControlKeyboard")), false);
        vp_Input.ChangeButtonKey("Zoom", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ZoomControlKeyboard")), false);
        vp_Input.ChangeButtonKey("Jump", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("JumpControlKeyboard")), false);
        vp_Input.ChangeButtonKey("Run", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RunControlKeyboard")), false);
        vp_Input.ChangeButtonKey("Pause", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("PauseControlKeyboard")), false);
        vp_Input.ChangeButtonKey("AttrMenu", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("AttrMenuControlKeyboard")), false);
        vp_Input.ChangeButtonKey("CycleBolt", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("CycleBoltControlKeyboard")), false);
        vp_Input.ChangeButtonKey("SwapMainWep", (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SwapMainWepControlKeyboard")), false);
		// Camera sensitivity is applied last, after the preferences have been restored.
		FindObjectOfType<vp_FPCamera>().SetSensitivity();
    }



    /// <summary>
    /// Maps the stored unlock count to a sprite index. A value of 0 or 1 gives index 0, and any n
    /// above 0 gives n - 1, so WepUnlocked 3 shows _sprites[2]. _sprites needs at least that many
    /// entries.
    /// </summary>
    public void WeaponOverride()
    {

        int number = PlayerPrefs.GetInt("WepUnlocked",0);

        if (number != 0)
            number--;

        _weaponHud.sprite = _sprites[number];

    }


	public int ActiveCore;
    /// <summary>
    /// Both texts are written with the same number, so the shadow copy always matches the main
    /// text.
    /// </summary>
    public void IncreaseKillCount(int amount)
    {
        killCount += amount;
        _normText.text = killCount + string.Empty;
        _dropShadowText.text = killCount + string.Empty;
    }

    /// <summary>
    /// No floor is applied, so the shown count can go below zero.
    /// </summary>
    public void DecreaseKillCount(int amount)
    {
        killCount -= amount;
        _normText.text = killCount + string.Empty;
        _dropShadowText.text = killCount + string.Empty;
    }

    /// <summary>
    /// Set while a flash runs. It stops a new flash from starting and stops Update from forcing the
    /// idle sprite in the middle of a flash.
    /// </summary>
    bool FlashIcons = false;
    /// <summary>
    /// Waits 0.1 s, shows the second key sprite for 0.1 s, then shows the first one again.
    /// WaitForSeconds uses scaled time, so the flash stalls while timeScale is 0. StartCoroutine
    /// runs the body up to the first yield at once, and the flag is set before that yield, so
    /// Update cannot start a second flash right away.
    /// </summary>
    IEnumerator FlashIcon()
    {
        if (FlashIcons)
            yield break;
        FlashIcons = true;
        yield return new WaitForSeconds(0.1f);
        _key.sprite = _keysImages[1];
        yield return new WaitForSeconds(0.1f);
        _key.sprite = _keysImages[0];
        FlashIcons = false;
    }

    /// <summary>
    /// Rebuilds _buttons into fixed slots by name so gamepad navigation has a stable order. The
    /// slot map is listed below. A button whose name matches no slot is left out, and so is an
    /// empty slot.
    /// </summary>
    void SortAttrbuteMenu()
    {
        // With fewer than ten buttons, _buttons is left as found and is not sorted.
        if (_buttons.Length < 10)
            return;
        // One entry for each slot in the map below.
        Button[] temp = new Button[24];
          
        //[0] = Exit.
        //[1] = Health1
        //[2] = Health2.
        //[3] = Health3.
        //[4] = RateOfFire1
        //[5] = RateOfFire2.
        //[6] = RateOfFire3.
        //[7] = Standard1
        //[8] = Standard2.
        //[9] = Standard3.
        //[10] = Standard4.
        //[11] = Fire1
        //[12] = Fire2.
        //[13] = Fire3.
        //[14] = Fire4
        //[15] = Thunder
        //[16] = Thunder2.
        //[17] = Thunder3.
        //[18] = Thunder4
        //[19] = Magic1
        //[20] = Magic2.
        //[21] = Magic3.
        //[22] = Magic4
        //[23] = PlayerMax

        if (_buttons != null)
        if (_buttons.Length > 0)
        {
            // The checks run in a fixed order and the first match wins. RateOfFire is tested
            // before Fire because its name also contains Fire. Within a group, 1 is tested before
            // 2, so a name with several digits takes the lowest slot. A later button that matches
            // a filled slot replaces the earlier one, which is dropped. Example: Fire2, Exit and
            // Health1 come out as Exit, Health1, Fire2.
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].name.Contains("Exit"))
                    temp[0] = _buttons[i];
                else if (_buttons[i].name.Contains("Health"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[1] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[2] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[3] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("RateOfFire"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[4] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[5] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[6] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("Standard"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[7] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[8] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[9] = _buttons[i];
                    else if (_buttons[i].name.Contains("4"))
                        temp[10] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("Fire"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[11] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[12] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[13] = _buttons[i];
                    else if (_buttons[i].name.Contains("4"))
                        temp[14] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("Thunder"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[15] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[16] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[17] = _buttons[i];
                    else if (_buttons[i].name.Contains("4"))
                        temp[18] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("Magic"))
                {
                    if (_buttons[i].name.Contains("1"))
                        temp[19] = _buttons[i];
                    else if (_buttons[i].name.Contains("2"))
                        temp[20] = _buttons[i];
                    else if (_buttons[i].name.Contains("3"))
                        temp[21] = _buttons[i];
                    else if (_buttons[i].name.Contains("4"))
                        temp[22] = _buttons[i];
                }
                else if (_buttons[i].name.Contains("PlayerMax"))
                    temp[23] = _buttons[i];
            }
            // FindAll closes the gaps, so the indices shift. For example, with no Health buttons,
            // RateOfFire1 becomes index 1.
            _buttons = System.Array.FindAll(temp, b => b != null);
        }
    }

    /// <summary>
    /// -1 means nothing is selected. Any other value is an index into the sorted _buttons, and the
    /// navigation code wraps it at both ends.
    /// </summary>
    public int SelectedInt = -1;
	// Update is called once per frame

	void Update ()
	{

	    if (IgnoreRequests)
	        return;
        // Gamepad menu navigation runs only while time is stopped and the first listed joystick
        // has a non-empty name.
        if (Time.timeScale == 0.0f)
        {
            if (Input.GetJoystickNames().Length > 0)
                if (Input.GetJoystickNames()[0].Length > 0)
                {
                    if (!SettingsMenu.activeSelf)
                    {
                        // While the settings menu is open, this refresh is skipped, so navigation
                        // keeps the list built before the menu opened.
                        _buttons = (Button[])FindObjectsOfType(typeof(Button));

                        SortAttrbuteMenu();
                    }
                    if (_buttons.Length > 0)
                    {
                        // A stored index that still fits the current list is kept. Otherwise the
                        // selection is reset: SelectedInt 5 with only three buttons found falls
                        // through to the reset.
                        if ((SelectedInt != -1) && (SelectedInt < _buttons.Length))
                        {
                                        _buttons[SelectedInt].Select();
                        }
                        else
                        {
                            // With nothing selected yet, the first button whose name contains
                            // "Primary" becomes the starting selection, else the first button.
                            SelectedInt = 0;
                            for (int i = 0; i < _buttons.Length; i++)
                                if (_buttons[i].name.Contains("Primary"))
                                {
                                    SelectedInt = i;
                                    break;

                                }
                        }
                    }
                    else
                        SelectedInt = -1;

                    if (_buttons.Length > 0)
                    {
                        // The chosen button is pushed to the event system every frame, so the
                        // selection stays on it even if something else takes selection.
                        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(_buttons[SelectedInt].gameObject);
                        // Right arrow or D moves forward, and the last index wraps to 0.
                        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
                        {
                            SelectedInt++;
                            if (SelectedInt > _buttons.Length - 1)
                                SelectedInt = 0;

                }
                        // secondswaited adds 1 per frame, so it counts frames, not seconds. The
                        // stick is read only once more than five frames have passed since the last
                        // stick move, which throttles repeats. A negative MouseHor moves forward
                        // and a positive one moves back, both wrapping.
                        secondswaited++;
                        if (secondswaited>5)
                        {

                            if (Input.GetAxis("MouseHor") < 0)
                            {
                                secondswaited = 0;
                                SelectedInt++;
                                if (SelectedInt > _buttons.Length - 1)
                                    SelectedInt = 0;
                            }
                            if (Input.GetAxis("MouseHor") > 0)
                            {
                                secondswaited = 0;
                                SelectedInt--;
                                if (SelectedInt < 0)
                                    SelectedInt = _buttons.Length - 1;
                            }
                        }
                        {
                            // Left arrow or A moves back, and index 0 wraps to the last index.
                            // These key checks are not throttled.
                            if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
                            {

                                SelectedInt--;
                                if (SelectedInt < 0)
                                    SelectedInt = _buttons.Length - 1;

                            }
                        }
                    }
                }
                    
        }
        // While a key is carried, its sprite wins. Otherwise the idle sprite is restored only when
        // no flash is running, so a flash is not cut short.
        if (CarryingKey)
            _key.sprite = _keysImages[1];

        else if (!CarryingKey && !FlashIcons)
            _key.sprite = _keysImages[0];

        if (KeyChance && !CarryingKey && !FlashIcons)
            StartCoroutine(FlashIcon());

        // Pause and attribute-menu input are ignored after death. Pause reacts on the button press
        // and the attribute menu on the release.
        if (!DudeDead)
        {
            if (vp_Input.GetButtonDown("Pause") || vp_Input.GetButtonDown("PauseJoyStick"))
                TogglePause();
            if (vp_Input.GetButtonUp("AttrMenu") || vp_Input.GetButtonUp("AttrMenuJoyStick"))
                ToggleLevelUpMenu();
        }
 
        // The cursor state is rewritten every frame. It is free while the level-up menu is open or
        // the game is paused, and locked and hidden otherwise, which overrides any cursor change
        // made elsewhere.
        if (!LevelMenuActive)
		{
		    if (gameIsPaused)
		    {
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}
			else
			{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
				
			}
		}
		else 
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}


        // When LevelSystem switches bolt type, the highlight and the count text follow on the next
        // frame.
        if (activeBolt != (int) LevelSystem.BoltTypeActive)
            UpdateBoltBg();

        // Uses scaled deltaTime, so the timer stops while time is stopped. After more than 10 s of
        // play, the live kill count is stored as the KillCount stat and the timer restarts.
        steamstorewaiter += Time.deltaTime;
		if (steamstorewaiter >10.0f)
		{
			SteamUserStats.SetStat("KillCount", killCount);
			SteamUserStats.StoreStats();
            steamstorewaiter = 0;
        }

        // The remaining cores are ActiveCore minus the spawners down, and zero shows as blank
        // text. Example: ActiveCore 5 and SpawnersDown 2 shows 3.
        if (ActiveCore- _keyexit.SpawnersDown == 0)
        {
            _innershadowtotemcount.text = string.Empty;
        }
        else
        {
            _innershadowtotemcount.text = string.Empty+ (ActiveCore - _keyexit.SpawnersDown);
        }

    }







    /// <summary>
    /// With a CheckPointSystem whose id is not 0, the player is moved to its respawn point and the
    /// death state is undone in place. Otherwise the whole scene reloads. Each reload branch resets
    /// timeScale first because it persists across loads.
    /// </summary>
    public void Restart()
    {
       if (FindObjectOfType<CheckPointSystem>())
       { 
        if (FindObjectOfType<CheckPointSystem>().id != 0)
        {
            // This undoes what ToggleDeath and the pause left behind: time, death screen, flags,
            // effects, health, cursor and camera. The health bar is filled directly rather than
            // through UpdateHealthBar.
            Vector3 temppos = FindObjectOfType<CheckPointSystem>().RespawnPosition();
            print(temppos);
            GameObject.FindGameObjectWithTag("Player").transform.position = temppos;
            Time.timeScale = 1.0f;
            deathScreen.SetActive(false);
            gameIsPaused = false;
            DudeDead = false;
            FindObjectOfType<MagicEffect>().StopAllEffects();
            FindObjectOfType<vp_FPPlayerDamageHandler>().ReDoHealth();
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            FindObjectOfType<vp_FPCamera>().enabled = true;
            healthBar.fillAmount = 1;
        }
        else
        {
            Time.timeScale = 1.0f;
            Application.LoadLevel(Application.loadedLevel);
        }
    }
    else
   {
            Time.timeScale = 1.0f;
           Application.LoadLevel(Application.loadedLevel);
        }
    }

    /// <summary>
    /// Time is restarted before leaving, so a stopped timeScale does not carry into the menu scene.
    /// As in the other menu methods, a GameObject named menu_select with an AudioSource must exist.
    /// </summary>
    public void LoadMenu()
    {
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		Time.timeScale = 1.0f;
        Application.LoadLevel("MainMenu_Level_1");
    }

    /// <summary>
    /// Toggles the settings panel. Opening it hides the pause panel, disables the camera and stops
    /// time. Closing it restarts time, relocks the cursor, re-enables the camera and clears
    /// IgnoreRequests.
    /// </summary>
    public void OpenControlSelector()
    {
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		if ( SettingsMenu.activeSelf)
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
			InSettingsPage = false;
			IgnoreRequests = false;
			SettingsMenu.SetActive(false);
			Time.timeScale = 1.0f;
			Cursor.lockState = CursorLockMode.Locked;
	        FindObjectOfType<vp_FPCamera>().enabled = true;
	        // Opening the settings hides the pause panel, so closing normally takes this branch
	        // and resumes play. The paused state is kept only if the panel was shown again while
	        // the settings were open.
	        if (!pause.activeSelf)
	        {
	            pause.SetActive(false);
	            Cursor.visible = false;
	            gameIsPaused = false;
	        }else
	        {
	            pause.SetActive(true); 
				gameIsPaused = true;
			}
		}
	    else
		{
			FindObjectOfType<vp_FPCamera>().enabled = false;
			InSettingsPage = true;
			pause.SetActive(false);
			SettingsMenu.SetActive(true);
			Time.timeScale = 0.0f;
		}
	}

    /// <summary>
    /// The click sound plays even when the call then returns early. The summary, the level-up menu
    /// and death all block toggling.
    /// </summary>
    public void TogglePause()
    {
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
        if (inSummary)
      return;

        if (LevelMenuActive || DudeDead)
            return;

        // The sliders are reloaded from prefs and reapplied on every toggle, so the pause menu
        // opens showing the saved volumes.
        _slider1.value = PlayerPrefs.GetFloat("MainMenuMusic");
        MusicVolume(_slider1);

	    _slider2.value = PlayerPrefs.GetFloat("SFXMusic");
        SfxVolume(_slider2);


		// The settings panel is closed so it does not stay on screen after the pause state flips.
		if (SettingsMenu.activeSelf)
			SettingsMenu.SetActive(false);
        gameIsPaused = !gameIsPaused;
        pause.SetActive(gameIsPaused);

        // Stopping time and disabling the camera happen together, so mouse look stops while
        // paused. Both camera lookups are guarded, so a scene without vp_FPCamera still toggles.
        if (gameIsPaused)
        {
            Time.timeScale = 0.0f;
            if (FindObjectOfType<vp_FPCamera>())
                FindObjectOfType<vp_FPCamera>().enabled = false;
        }
        else
        {
            Time.timeScale = 1.0f;
            if (FindObjectOfType<vp_FPCamera>())
                FindObjectOfType<vp_FPCamera>().enabled = true;
        }
    }

    /// <summary>
    /// A value of exactly 0 counts as off: it shows the off icon on the slider's parent Image and
    /// clears LevelSystem.MusicOn. Any other value counts as on. Every call writes both prefs and
    /// the save file.
    /// </summary>
    public void MusicVolume(Slider sender)
    {
        music.volume = sender.value;
		PlayerPrefs.SetFloat("MainMenuMusic", sender.value);
        sender.transform.parent.GetComponent<Image>().sprite = (sender.value == 0? musicOff : musicOn);
        LevelSystem.MusicOn = sender.value == 0 ? false : true;
        FindObjectOfType<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }
    /// <summary>
    /// The SFX sources, rebuilt on each SfxVolume call.
    /// </summary>
    List<AudioSource> sfx = new List<AudioSource>();
    /// <summary>
    /// The list is rebuilt on every call, so sources created since the last call are included.
    /// Sources created after this call keep their own volume until the next one. The music source
    /// is skipped with the same swap-and-remove loop as in Start.
    /// </summary>
    public void SfxVolume(Slider sender)
    {
        sfx.Clear();
        sfx.AddRange(FindObjectsOfType<AudioSource>());

        for (var i = 0; i < sfx.Count; i++)
            if (sfx[i] == music)
            {
                sfx[i] = sfx[sfx.Count - 1];
                sfx.RemoveAt(sfx.Count - 1);
                i--;
            }
            else sfx[i].volume = sender.value;

        PlayerPrefs.SetFloat("SFXMusic", sender.value);
        sender.transform.parent.GetComponent<Image>().sprite = (sender.value == 0 ? sfxOff : sfxOn);
        LevelSystem.SFXOn = sender.value == 0 ? false : true;
        FindObjectOfType<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }
	/// <summary>
	/// Four slots that match boltCounts. A slot is marked true once its background has been
	/// revealed.
	/// </summary>
	bool[] boltsOn = new bool[4];

	/// <summary>
	/// Ammo per bolt slot, indexed like boltBgs. Slot 0 is shown as unlimited regardless of its
	/// value.
	/// </summary>
	public int[] boltCounts = new int[4];
	/// <summary>
	/// The order matters here. The old slot is reset before activeBolt changes, so only the new
	/// slot keeps the highlight. Example: moving from 1 to 2 resets boltBgs[1] and then highlights
	/// boltBgs[2].
	/// </summary>
	void UpdateBoltBg()
	{
		boltBgs[activeBolt].sprite = boltNormal;
		activeBolt = (int)LevelSystem.BoltTypeActive;
		boltBgs[activeBolt].sprite = boltHighlight;
		UpdateBoltCounts();
	}

	/// <summary>
	/// Bolt 0 shows the infinity sign regardless of its count. A negative count shows as 0, so
	/// decrementing from 0 to -1 still reads 0.
	/// </summary>
	public void UpdateBoltCounts()
	{
       if (activeBolt == 0)
		{
			boltCount.text = "\u221E";
		}
       else if (boltCounts[activeBolt] < 0)
       {
           boltCount.text = 0 + string.Empty;
       }
       else 
			boltCount.text = boltCounts[activeBolt] + "";	
	}



	public float secondswaited;
    public float steamstorewaiter;
    public GameObject SettingsMenu;

    /// <summary>
    /// The first call for a slot reveals its background. Counts add up across calls, so two calls
    /// of 5 give 10. The text is not refreshed here and changes on the next UpdateBoltCounts.
    /// boltNum must be between 0 and 3.
    /// </summary>
    public void EnableBolt(int boltNum, int boltCount)
    {
        if (!boltsOn[boltNum])
        {
            boltBgs[boltNum].gameObject.SetActive(true);
            boltsOn[boltNum] = true;
        }
        boltCounts[boltNum] += boltCount;
    }

    /// <summary>
    /// Decrements the active slot even when it is at 0, or when it is bolt 0. The display then
    /// clamps negatives to 0.
    /// </summary>
    public void DecrementBoltCount()
    {
        boltCounts[activeBolt]--;
        UpdateBoltCounts();
    }


    /// <summary>
    /// Skipped if Start found no damage handler. The fill is current health divided by max health.
    /// </summary>
    public void UpdateHealthBar()
    {
        if (playerDamage)
            healthBar.fillAmount = playerDamage.m_CurrentHealth / playerDamage.MaxHealth;
    }

    /// <summary>
    /// Adds the gain as a fraction of expToLevel. Image.fillAmount is clamped to 0..1, so any gain
    /// that reaches the top lands at exactly 1 and triggers GainLevel, and the overshoot is
    /// dropped. Example: expToLevel 100, fill 0.9 and gain 20 give 1.1, clamped to 1.
    /// </summary>
    public void UpdateExpBar(float expGain)
    {
        expBar.fillAmount += expGain/levelUpMenu.expToLevel;
        if (expBar.fillAmount == 1)
        {
            levelUpMenu.GainLevel();
        }
    }

    /// <summary>
    /// Blocked while the settings panel is open. Opening sets LevelMenuActive, which also blocks
    /// TogglePause and frees the cursor. Closing restarts time and the camera, and if the pause
    /// panel is still showing, it sets gameIsPaused so Update keeps the cursor free.
    /// </summary>
    public void ToggleLevelUpMenu()
    {
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		if (SettingsMenu.activeSelf)
		    return;
		if (levelUpMenu.levelUpMenu.activeSelf)
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;


			LevelMenuActive = false;

			levelUpMenu.Exit();
			Time.timeScale = 1.0f;

            FindObjectOfType<vp_FPCamera>().enabled = true;
            Cursor.lockState = CursorLockMode.Locked;
            if (!pause.activeSelf)
                Cursor.visible = false;
            else
                gameIsPaused = true;
            
		}
		else
		{
			LevelMenuActive = true;

			levelUpMenu.OpenMenu();
			Time.timeScale = 0.0f;
		    FindObjectOfType<vp_FPCamera>().enabled = false;
        }
    }

    /// <summary>
    /// Reads the lifetime totals from prefs and posts each non-zero one. ForceUpdate replaces the
    /// stored score even when the new one is lower. The handles must already have been filled by
    /// the find callbacks registered in OnEnable.
    /// </summary>
    public void UploadLeaderboard()
    {

        int _myTotalKills = PlayerPrefs.GetInt("TotalKills", 0);
        int _myBodyKills = PlayerPrefs.GetInt("BodyKills", 0);
        int _myBodyShots = PlayerPrefs.GetInt("BodyShots", 0);
        int _myCrotchKills = PlayerPrefs.GetInt("CrotchKills", 0);
        int _myCrotchShots = PlayerPrefs.GetInt("CrotchShots", 0);
        int _myHeadShots = PlayerPrefs.GetInt("HeadShots", 0);
        int _myHeadKills = PlayerPrefs.GetInt("HeadKills", 0);
        int _myPigKills = PlayerPrefs.GetInt("PigKills", 0);



        if (_myTotalKills != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_TotalKillsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myTotalKills, null, 0);
           
        }
        if (_myBodyKills != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_BodyKillsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myBodyKills, null, 0);

        }
        if (_myBodyShots != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_BodyShotsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myBodyShots,null, 0);

        }
        if (_myCrotchKills != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_CrotchKillsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myCrotchKills, null, 0);

        }
        if (_myCrotchShots != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_CrotchShotsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myCrotchShots, null, 0);

        }
        if (_myHeadKills != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_HeadKillsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myHeadKills, null, 0);

        }
        if (_myHeadShots != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_HeadShotsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myHeadShots, null, 0);

        }
        if (_myPigKills != 0)
        {
            SteamUserStats.UploadLeaderboardScore(m_PigKillsLB, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, _myPigKills, null, 0);

        }



        // The scene name must have an integer right after its first underscore; for example,
        // Level_3 gives 3.
        int levelnum = int.Parse(Application.loadedLevelName.Split('_')[1]);
        int tempnum = levelnum;
        int currentNum = PlayerPrefs.GetInt("CurrentLevel");
        // The achievement id is built from that level number, so Level_3 sets SurviveLevel3.
        SteamUserStats.SetAchievement("SurviveLevel" + tempnum);
        SteamUserStats.StoreStats();
        // CurrentLevel first takes the build index, unless the stored level is further on. The
        // switch then replaces it with the next level number only when that is higher than the
        // value stored before.
        PlayerPrefs.SetInt("CurrentLevel", Mathf.Max(currentNum, Application.loadedLevel));

        // Each case from 1 to 10 except 8 stores levelnum + 1 when that is higher than the
        // previously stored value, and level 8 stores 1 instead. Example: level 3 with 2 stored
        // stores 4. Any other level number keeps the value set by Max.
        switch (levelnum)
        {
            case 1:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }

                break;
            case 2:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;

            case 3:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
            case 4:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
            case 5:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
            case 6:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
            case 7:
                if (tempnum + 1 > currentNum)
                {
                    tempnum++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
            case 8:
                if (tempnum + 1 > currentNum)
                {
                    PlayerPrefs.SetInt("CurrentLevel", 1);
                }
                break;
            case 9:
                if (tempnum + 1 > currentNum)
                {
                    tempnum ++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
                case 10:
                if (tempnum + 1 > currentNum)
                {
                    tempnum ++;
                    PlayerPrefs.SetInt("CurrentLevel", tempnum);
                }
                break;
        }
        // The save file is written last, so the prefs set above are included.
        GetComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }

    /// <summary>
    /// Set when the summary opens, and it blocks TogglePause and ToggleDeath from then on. Nothing
    /// here clears it.
    /// </summary>
    private bool inSummary;
    /// <summary>
    /// ToggleDeath sets this and the checkpoint path of Restart clears it. While it is set, pause
    /// and attribute-menu input are ignored.
    /// </summary>
    private bool DudeDead;
    /// <summary>
    /// TogglePause runs before inSummary is set, because it returns early once that flag is true.
    /// The pause panel it may show is hidden again. Time is stopped explicitly because TogglePause
    /// resumes time if the game was already paused.
    /// </summary>
    public void ToggleSummary()
    {
        TogglePause();
        pause.SetActive(false);
        inSummary = true;
        // LevelTime adds the time since this scene loaded, so totals build up across loads. It is
        // added before the tally starts, since the tally shows it at once.
        LevelSystem.LevelTime += Time.timeSinceLevelLoad;
       FindObjectOfType<LevelSummaryManager>().ForcefulDraw();
        levelSummary.SetActive(!levelSummary.activeInHierarchy);
        Time.timeScale = 0.0f;
    }

    public void ToggleCredits()
    {
        Credits.SetActive(!Credits.activeInHierarchy);
    }

    /// <summary>
    /// Ignored once the summary is open. TogglePause runs before DudeDead is set, since it returns
    /// early for a dead player. The pause panel is then hidden in favour of the death screen, and
    /// the level time is added as in ToggleSummary.
    /// </summary>
    public void ToggleDeath()
    {
        if (inSummary)
            return;
        TogglePause();
        DudeDead = true;
        pause.SetActive(false);
        deathScreen.SetActive(!deathScreen.activeInHierarchy);
        LevelSystem.LevelTime += Time.timeSinceLevelLoad;

	}

}
