/*
 * Checks the in-level HUD end to end. Each test loads Level_1 through the host, then drives it
 * with simulated frames, key presses, trigger contacts and timed runs, and reads the result off
 * GameplayUI, the camera, PlayerPrefs and the Steamworks stats. Settings reach a level only
 * through the save file: Level writes the given prefs with a throwaway save component before
 * loading, and Saved or SavedInt clear PlayerPrefs and reread the file. That way an assert sees
 * what was written, not what stayed in memory. The ui field is set by Level and is read by the
 * Paused check.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using Xunit;

public class HudTests : GameTest
{
	GameplayUI ui;
	/// <summary>
	/// Key presses and then runs three frames, so each assert after it sees the press already
	/// handled.
	/// </summary>
	static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }
	static void Key(KeyCode k) { Host.Press(k); Frames(3); }
	GameplayUI Level(params (string key, object value)[] prefs)
	{
		// Each value is stored by its boxed type: int, then float, otherwise string. A value of
		// any other type fails on the string cast.
		foreach (var (k, v) in prefs)
			if (v is int i) PlayerPrefs.SetInt(k, i); else if (v is float f) PlayerPrefs.SetFloat(k, f); else PlayerPrefs.SetString(k, (string)v);
		// The file is written only when prefs are given, so Level() with no arguments leaves the
		// save file as the test found it.
		if (prefs.Length > 0) new GameObject("Writer").AddComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
		Load("Level_1");
		return ui = Find<GameplayUI>();
	}
	/// <summary>
	/// Clearing PlayerPrefs first means a key the file lacks reads back as the default, so the
	/// value returned comes from the file alone.
	/// </summary>
	static float Saved(string key) { PlayerPrefs.DeleteAll(); Find<OrcSlayerSaveSystem>().GrabDetailsFromFile(); return PlayerPrefs.GetFloat(key); }
	static int SavedInt(string key) { PlayerPrefs.DeleteAll(); Find<OrcSlayerSaveSystem>().GrabDetailsFromFile(); return PlayerPrefs.GetInt(key); }
	/// <summary>
	/// Pause counts only when all four agree: the menu is shown, the flag is set, time is stopped
	/// and camera look is off.
	/// </summary>
	bool Paused => ui.pause.activeSelf && ui.gameIsPaused && Time.timeScale == 0 && !Find<vp_FPCamera>().enabled;
	static Collider PlayerCol => Obj("Player").GetComponent<Collider>();

	// ---- J11 Level start
	[Theory]
	[InlineData(3, "SwordHud")]
	[InlineData(0, "AxeHud")]
	public void J11_LevelStart_AppliesTheSaveFile(int wep, string sprite)
	{
		// This key is set before Level writes the file, yet the assert below expects it gone once
		// the level loads, so loading replaces PlayerPrefs instead of merging into them.
		PlayerPrefs.SetInt("Junk", 9);
		// Worked values: ExpCurrent 35 of ExpReqNext 70 gives a fill of 0.5, and InvertY 1 negates
		// only the vertical sensitivity, giving (7, -7). Binding pause to "P" means Escape no
		// longer pauses but P does. FireBoltCount 6 fills bolt slot 1.
		Level(("WepUnlocked", wep), ("DifSettings", 3), ("SFXMusic", 0.5f), ("MainMenuMusic", 0.25f), ("PauseControlKeyboard", "P"),
			("SensitivitySettings", 7f), ("InvertY", 1), ("ExpReqNext", 70f), ("ExpCurrent", 35f), ("FireBoltCount", 6));
		Assert.False(PlayerPrefs.HasKey("Junk"));
		Assert.Equal(sprite, ui._weaponHud.sprite.name);
		Assert.Equal(3, GameplayUI.DifSettings);
		Assert.Equal(0.25f, ui.music.volume);
		// menu_select follows the SFX volume (0.5), while music follows MainMenuMusic (0.25).
		Assert.Equal(0.5f, Obj("menu_select").GetComponent<AudioSource>().volume);
		Assert.Equal(new Vector2(7, -7), Find<vp_FPCamera>().MouseSensitivity);
		Assert.Equal(70f, ui.levelUpMenu.expToLevel);
		Assert.Equal(1, ui.levelUpMenu.levelPoints);
		Assert.Equal(0.5f, ui.expBar.fillAmount);
		Assert.True(ui.boltBgs[1].gameObject.activeSelf);
		Assert.Equal(6, ui.boltCounts[1]);
		Key(KeyCode.Escape);
		Assert.False(ui.gameIsPaused);
		Key(KeyCode.P);
		Assert.True(Paused);
	}

	// ---- J12 Pause
	[Fact]
	public void J12_Pause_StopsTimeAndCamera_AgainResumes()
	{
		Level();
		Key(KeyCode.Escape);
		Assert.True(Paused);
		Assert.True(Cursor.visible);
		Key(KeyCode.Escape);
		Assert.False(ui.pause.activeSelf || ui.gameIsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<vp_FPCamera>().enabled);
		Assert.False(Cursor.visible);
	}

	/// <summary>
	/// Each screen has already stopped time. Escape is pressed twice to show that neither press
	/// opens the pause menu or restarts time.
	/// </summary>
	[Theory]
	[InlineData("summary")]
	[InlineData("levelup")]
	[InlineData("death")]
	public void J12_Pause_RefusedDuringSummaryLevelUpAndDeath(string screen)
	{
		Level();
		// The summary comes from the player touching the exit trigger. G is the default
		// attribute-menu key, which opens the level-up screen.
		if (screen == "summary") Host.Trigger(Obj("LevelExit"), PlayerCol);
		else if (screen == "death") ui.ToggleDeath();
		else Key(KeyCode.G);
		Host.Frame();
		Key(KeyCode.Escape);
		Assert.False(ui.pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Key(KeyCode.Escape);
		Assert.False(ui.pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	// ---- J13 Volumes
	[Fact]
	public void J13_Volumes_SlidersSetSourcesIconsFlagsAndSave()
	{
		Level();
		// One second of play lets workers appear, so their audio sources are part of the
		// all-sources check below.
		Host.Run(1);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<WorkerHandler>());
		ui._slider2.value = 0;
		// The SFX slider sets every source except the music source, which keeps its own volume of
		// 1.
		Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a != ui.music), a => Assert.Equal(0f, a.volume));
		Assert.Equal(1f, ui.music.volume);
		Assert.Equal("SfxOff", ui._slider2.transform.parent.GetComponent<Image>().sprite.name);
		Assert.False(LevelSystem.SFXOn);
		ui._slider1.value = 0.4f;
		Assert.Equal(0.4f, ui.music.volume);
		Assert.Equal("MusicOn", ui._slider1.transform.parent.GetComponent<Image>().sprite.name);
		Assert.True(LevelSystem.MusicOn);
		ui._slider1.value = 0;
		Assert.Equal("MusicOff", ui._slider1.transform.parent.GetComponent<Image>().sprite.name);
		Assert.False(LevelSystem.MusicOn);
		// Both sliders end at 0, and the reread file must hold both zeros.
		Assert.Equal(0f, Saved("MainMenuMusic"));
		Assert.Equal(0f, Saved("SFXMusic"));
	}

	/// <summary>
	/// Worked rows: slider 0.5 gives 0.2 and slider 0.1 gives 0.1, so the ambience source plays at
	/// the lower of its cap and the slider.
	/// </summary>
	[Theory]
	[InlineData(0.5f, 0.2f)]
	[InlineData(0.1f, 0.1f)]
	public void J13_CappedSource_NeverLouderThanCapOrSlider(float slider, float expected)
	{
		Level();
		ui._slider2.value = slider;
		Host.Frame();
		Assert.Equal(expected, Obj("Ambience").GetComponent<AudioSource>().volume);
	}

	// ---- J14 Kill counter
	[Fact]
	public void J14_KillCounter_BothLabelsFollow()
	{
		Level();
		// 3 + 2 - 1 = 4, and the pig explosion adds one more, so the total is 5. Both the plain
		// and the shadow label must show it.
		ui.IncreaseKillCount(3);
		ui.IncreaseKillCount(2);
		ui.DecreaseKillCount(1);
		Find<PigHandler>().GoBoomLittlePiggy(true);
		Assert.Equal(5, ui.killCount);
		Assert.Equal("5", ui._normText.text);
		Assert.Equal("5", ui._dropShadowText.text);
	}

	// ---- J15 Experience
	[Fact]
	public void J15_ExpBar_FillsByNeed_FullGivesLevelPoint()
	{
		Level();
		// Starting need is 20. Adding 5 gives 5/20 = 0.25, and adding 10 more gives 15/20 = 0.75.
		// Adding 30 reaches the need, so the test expects one level point, an empty bar and a new
		// need of 70. After that, 35 gives 35/70 = 0.5.
		ui.UpdateExpBar(5);
		Assert.Equal(0.25f, ui.expBar.fillAmount, 4);
		ui.UpdateExpBar(10);
		Assert.Equal(0.75f, ui.expBar.fillAmount, 4);
		Assert.Equal(0, ui.levelUpMenu.levelPoints);
		ui.UpdateExpBar(30);
		Assert.Equal(1, ui.levelUpMenu.levelPoints);
		Assert.Equal(0f, ui.expBar.fillAmount);
		Assert.Equal(70f, ui.levelUpMenu.expToLevel);
		ui.UpdateExpBar(35);
		Assert.Equal(0.5f, ui.expBar.fillAmount, 4);
	}

	// ---- J16 Bolts
	[Fact]
	public void J16_Bolts_SlotCountHighlightInfinityAndNegative()
	{
		Level();
		// The standard bolt has no count and shows the infinity sign.
		Assert.Equal("\u221E", ui.boltCount.text);
		Assert.False(ui.boltBgs[1].gameObject.activeSelf);
		// Two grants to slot 1 add up, 3 + 2 = 5, and the first grant shows its slot.
		ui.EnableBolt(1, 3);
		ui.EnableBolt(1, 2);
		Assert.True(ui.boltBgs[1].gameObject.activeSelf);
		// The label and highlight follow the active type only after a frame.
		LevelSystem.BoltTypeActive = BoltSpecial.BoltTypes.Flame;
		Host.Frame();
		Assert.Equal("5", ui.boltCount.text);
		Assert.Equal(new[] { "BoltNormal", "BoltHighlight", "BoltNormal", "BoltNormal" }, ui.boltBgs.Select(b => b.sprite?.name ?? "BoltNormal"));
		ui.DecrementBoltCount();
		Assert.Equal("4", ui.boltCount.text);
		// With the count already at 0, a decrement must show "0", not a negative number.
		ui.boltCounts[1] = 0;
		ui.DecrementBoltCount();
		Assert.Equal("0", ui.boltCount.text);
		// Going back to standard restores infinity and moves the highlight to slot 0.
		LevelSystem.BoltTypeActive = BoltSpecial.BoltTypes.Standard;
		Host.Frame();
		Assert.Equal("\u221E", ui.boltCount.text);
		Assert.Equal("BoltHighlight", ui.boltBgs[0].sprite.name);
		Assert.Equal("BoltNormal", ui.boltBgs[1].sprite.name);
	}

	// ---- J17 Key icon
	[Fact]
	public void J17_KeyIcon_FlashesWhileKeyMayDrop_CarriedShowsKey()
	{
		Level();
		ui.KeyChance = true;
		Host.Frame();
		Assert.Equal("NoKey", ui._key.sprite.name);
		// Thirty frames are sampled. Flashing means both the Key and NoKey sprites appear while a
		// drop is possible.
		var seen = Enumerable.Range(0, 30).Select(_ => { Host.Frame(); return ui._key.sprite.name; }).ToList();
		Assert.True(seen.Count(s => s == "Key") > 0 && seen.Count(s => s == "NoKey") > 0);
		ui.KeyChance = false;
		// A copy of the drop's key object is collected by the player touching its trigger.
		var key = UnityEngine.Object.Instantiate(Find<KeyDrop>().key);
		Host.Trigger(key, PlayerCol);
		Frames(30);
		Assert.True(ui.CarryingKey);
		Assert.Equal("Key", ui._key.sprite.name);
	}

	// ---- J18 Totem counter
	[Fact]
	public void J18_TotemCounter_CoresLeft_BlankAtNone()
	{
		Level();
		Host.Frame();
		Assert.Equal(1, ui.ActiveCore);
		Assert.Equal("1", ui._ActiveTotem.GetComponentInChildren<Text>().text);
		// One more spawner down leaves no active cores, and the label goes blank instead of
		// showing 0.
		Find<KeyStoneExitHandler>().SpawnersDown++;
		Host.Frame();
		Assert.Equal("", ui._ActiveTotem.GetComponentInChildren<Text>().text);
	}

	// ---- J19 Death and restart
	GameObject Checkpoints()
	{
		GameObject cp = null;
		// Build defers the components' startup to the next frame. Checkpoint id 2 leads to Spawn2,
		// the second entry at (9, 0, 20).
		Host.Build(() =>
		{
			var sys = new GameObject("CheckPoints").AddComponent<CheckPointSystem>();
			sys.checkPointLocations = new[] { new GameObject("Spawn1"), new GameObject("Spawn2") };
			sys.checkPointLocations[0].transform.localPosition = new Vector3(5, 0, 5);
			sys.checkPointLocations[1].transform.localPosition = new Vector3(9, 0, 20);
			cp = new GameObject("Checkpoint2");
			cp.AddComponent<MeshRenderer>();
			cp.AddComponent<BoxCollider>().isTrigger = true;
			cp.AddComponent<Checkpointchild>().id = 2;
		});
		Host.Frame();
		return cp;
	}

	[Fact]
	public void J19_Death_RestartAtLastCheckpointWithFullHealth()
	{
		Level();
		var cp = Checkpoints();
		// Touching the checkpoint trigger records it as the restart point.
		Host.Trigger(cp, PlayerCol);
		var hurt = Find<vp_FPPlayerDamageHandler>();
		// The two hits together must kill. The test then expects the death screen shown, pause
		// hidden and time stopped.
		hurt.Damage(150);
		hurt.Damage(5);
		Assert.True(ui.deathScreen.activeSelf);
		Assert.False(ui.pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		ui.Restart();
		Host.Frame();
		// Restarting at a checkpoint keeps the same GameplayUI, so the scene is not reloaded.
		// Position, health, bar, time and camera are reset in place.
		Assert.Same(ui, Find<GameplayUI>());
		Assert.Equal(new Vector3(9, 0, 20), Obj("Player").transform.position);
		Assert.Equal(hurt.MaxHealth, hurt.m_CurrentHealth);
		Assert.Equal(1f, ui.healthBar.fillAmount);
		Assert.False(ui.deathScreen.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<vp_FPCamera>().enabled);
		Key(KeyCode.Escape);
		Assert.True(Paused);
		Key(KeyCode.Escape);
		// Pause still works after a restart, and a later death still brings back the death screen.
		hurt.Damage(100);
		Assert.True(ui.deathScreen.activeSelf);
	}

	/// <summary>
	/// With no checkpoint system, or with one whose checkpoint was never touched, restart reloads
	/// Level_1. The reload gives a new UI with a kill count of 0.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J19_Restart_NoCheckpointReached_ReloadsLevel(bool withSystem)
	{
		Level();
		if (withSystem) Checkpoints();
		ui.IncreaseKillCount(2);
		ui.ToggleDeath();
		ui.Restart();
		Host.Frame();
		var fresh = Find<GameplayUI>();
		Assert.NotSame(ui, fresh);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Assert.Equal(0, fresh.killCount);
		Assert.Equal(1f, Time.timeScale);
	}

	// ---- J20 Level summary
	LevelSummaryManager Tally(int kills)
	{
		// The save starts with TotalKills 10 and HeadShots 1. The 5.5 seconds of play make the
		// level time read 00:05.
		Level(("TotalKills", 10), ("HeadShots", 1));
		Host.Run(5.5f);
		ui.IncreaseKillCount(kills);
		var m = Find<LevelSummaryManager>();
		// Headshots 2 (1 kill), torso 3 (2 kills), crotch 1, arm 1.
		m._headshotCount = 2; m._headshotCountKill = 1; m._torsoShotCount = 3; m._torsoShotCountKill = 2; m._crotchShotCount = 1; m._armshotCount = 1;
		return m;
	}
	/// <summary>
	/// Joins the text of every public Text field of LevelSummaryManager in reflection order, so all
	/// labels are compared in one string.
	/// </summary>
	static string Labels(LevelSummaryManager m) => string.Join(",", typeof(LevelSummaryManager).GetFields().Where(f => f.FieldType == typeof(Text)).Select(f => ((Text)f.GetValue(m)).text));

	[Fact]
	public void J20_Summary_ClearsEnemies_TalliesInRealTime_Saves()
	{
		var m = Tally(3);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
		Host.Trigger(Obj("LevelExit"), PlayerCol);
		Host.Frame();
		Assert.True(ui.levelSummary.activeSelf);
		Assert.False(ui.pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		// Kills show at once, while the other labels count up in real time. Half a second in,
		// headshots read 1 of 2, and totals are not yet saved (still 10).
		Assert.Equal("3", m._kills.text);
		Host.Run(0.5f);
		Assert.Equal("1", m._headshots.text);
		Assert.False(m._continueButton.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("TotalKills"));
		Host.Run(9.5f);
		Assert.Equal("2", m._headshots.text);
		Assert.Equal("3", m._torsoshots.text);
		Assert.Equal("2", m._torsoKills.text);
		Assert.True(m._continueButton.activeSelf && m._exitButton.activeSelf);
		Assert.Equal("00:05", m._time.text);
		// After the tally, totals are 10 + 3 = 13 and 1 + 2 = 3, and the current level moves from
		// 1 to 2.
		Assert.Equal(13, PlayerPrefs.GetInt("TotalKills"));
		Assert.Equal(3, PlayerPrefs.GetInt("HeadShots"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(SteamUserStats.GetLeaderboardScore("Total_Kills", out int lb) && lb == 13);
		Assert.Equal(13, SavedInt("TotalKills"));
		Assert.Equal(2, SavedInt("BodyKills"));
	}

	/// <summary>
	/// Routes: a full tally, a skip with Fire1, JustDoIt called directly without the exit, and
	/// JustDoIt after a partial tally. The final labels match apart from the time, and totals of 13
	/// (not 16) show that saving happens once.
	/// </summary>
	[Theory]
	[InlineData("tally")]
	[InlineData("fire1")]
	[InlineData("justdoit")]
	[InlineData("tally+justdoit")]
	public void J20_Summary_SkipAndJustDoIt_SameFinalLabels_SaveOnce(string route)
	{
		var m = Tally(3);
		PlayerPrefs.SetInt("CurrentLevel", 5);
		// 3720 seconds format as 62:00, since 3720 / 60 = 62 minutes.
		LevelSystem.LevelTime = 3720;
		if (route == "justdoit") { m.PopulateFromStruct(m.ReturnValsForMe()); m._killsCount = 3; m.JustDoIt(); Assert.Equal("62:00", m._time.text); }
		else
		{
			Host.Trigger(Obj("LevelExit"), PlayerCol);
			Host.Run(1);
			if (route == "fire1") { Host.PressButton("Fire1"); Host.Frame(); Assert.Equal("62:05", m._time.text); }
			if (route == "tally+justdoit") m.JustDoIt();
		}
		Host.Run(10);
		Host.PressButton("Fire1");
		Host.Run(1);
		Assert.Equal((route == "justdoit" ? "62:00,62:00," : "62:05,62:05,") + "3,3,2,2,3,3,1,1,0,0,1,1,1,1,2,2,0,0,0,0,0,0,,", Labels(m));
		Assert.Equal(13, PlayerPrefs.GetInt("TotalKills"));
		Assert.Equal(3, PlayerPrefs.GetInt("HeadShots"));
		Assert.Equal(13, SavedInt("TotalKills"));
		// The stored level 5 is above the next level 2, so it stays 5.
		Assert.Equal(5, SavedInt("CurrentLevel"));
		Assert.Equal(0f, Time.timeScale);
	}

	/// <summary>
	/// The row with only kills gives 90. Each other row adds one kind of kill, so its effect on the
	/// bonus shows apart from the rest.
	/// </summary>
	[Theory]
	[InlineData(10, 4, 3, 2, 101)]
	[InlineData(10, 0, 0, 0, 90)]
	[InlineData(10, 5, 0, 0, 98)]
	[InlineData(10, 0, 4, 0, 91)]
	[InlineData(10, 0, 0, 2, 92)]
	public void J20_CalcBonusXp_WithAndWithoutEachKindOfKill(int kills, int torso, int crotch, int head, int xp)
	{
		var m = new GameObject("S").AddComponent<LevelSummaryManager>();
		m._killsCount = kills; m._torsoShotCountKill = torso; m._crotchShotCountKill = crotch; m._headshotCountKill = head;
		Assert.Equal(xp, m.CalcBonusXp());
	}

	[Theory]
	[InlineData(1, 1, 2)]
	[InlineData(1, 5, 5)]
	[InlineData(8, 3, 1)]
	public void J20_UploadLeaderboard_CurrentLevel_NextWhenHigher_Level8GoesTo1(int level, int stored, int expected)
	{
		// The scene list holds three menu entries and then the level. Worked rows: level 1 with
		// stored 1 gives 2, a stored 5 above the next level is kept, and level 8 goes back to 1.
		Host.SetScenes(("MainMenu_Level_1", Scenes.MainMenu), ("A", Scenes.MainMenu), ("B", Scenes.MainMenu), ("Level_" + level, Scenes.Level1));
		PlayerPrefs.SetInt("CurrentLevel", stored);
		new GameObject("Writer").AddComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
		Load("Level_" + level);
		Find<GameplayUI>().UploadLeaderboard();
		Assert.Equal(expected, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(expected, SavedInt("CurrentLevel"));
		Assert.True(SteamUserStats.GetAchievement("SurviveLevel" + level, out bool got) && got);
	}

	// ---- J21 Credits and menu
	[Fact]
	public void J21_LastExit_ShowsCredits_MenuButtonLoadsMenu()
	{
		// Leaving Level_2 shows the credits instead of the summary.
		Load("Level_2");
		ui = Find<GameplayUI>();
		Host.Trigger(Obj("LevelExit"), PlayerCol);
		Assert.True(ui.Credits.activeSelf);
		Assert.False(ui.levelSummary.activeSelf);
		Key(KeyCode.Escape);
		Obj("QuitToMenu").GetComponent<Button>().onClick.Invoke();
		Host.Frame();
		Assert.Equal("MainMenu_Level_1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(Find<MainGameMenuHandler>());
	}

	// ---- J22 Gamepad menus
	static string Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name;

	[Fact]
	public void J22_Gamepad_LevelUpMenuSorted_ArrowsWrapBothWays()
	{
		Level();
		Host.SetJoysticks("Pad");
		Key(KeyCode.JoystickButton3);
		Assert.Equal(0f, Time.timeScale);
		Host.Frame();
		// The level-up menu lists 24 buttons in a fixed order. The sampled indices check that
		// order.
		Assert.Equal(24, ui._buttons.Length);
		Assert.Equal(new[] { "ExitPrimary", "Health1", "RateOfFire1", "Standard1", "Fire1", "Thunder1", "Magic1", "PlayerMax" },
			new[] { 0, 1, 4, 7, 11, 15, 19, 23 }.Select(i => ui._buttons[i].name));
		// The Primary button starts selected. Left from the first button wraps to the last, D acts
		// as right, and right from the last wraps to the first.
		Assert.Equal("ExitPrimary", Selected);
		Key(KeyCode.LeftArrow);
		Assert.Equal("PlayerMax", Selected);
		Key(KeyCode.D);
		Assert.Equal("ExitPrimary", Selected);
		Key(KeyCode.RightArrow);
		Assert.Equal("Health1", Selected);
		Key(KeyCode.LeftArrow); Key(KeyCode.LeftArrow);
		Assert.Equal("PlayerMax", Selected);
		// JoystickButton3 closes the level-up menu, and JoystickButton7 then pauses with
		// ResumePrimary selected.
		Key(KeyCode.JoystickButton3);
		Key(KeyCode.JoystickButton7);
		Assert.True(Paused);
		Assert.Equal("ResumePrimary", Selected);
	}

	[Fact]
	public void J22_Gamepad_NoPrimary_UnslottedButtons_SelectionStaysInList()
	{
		Level();
		Host.SetJoysticks("Pad");
		// With no Primary name left, the pause menu selects the first listed button.
		ui.pause.transform.Cast<Transform>().Single(t => t.name == "ResumePrimary").name = "Resume";
		Key(KeyCode.JoystickButton7);
		Assert.Equal(ui._buttons[0].name, Selected);
		// These buttons are added after the menu opens. After the arrow, Magic4 is the only listed
		// button and is selected, while the Extra buttons are left out.
		for (int i = 0; i < 7; i++) new GameObject("Extra" + i).AddComponent<Button>();
		new GameObject("Magic4").AddComponent<Button>();
		Key(KeyCode.RightArrow);
		Assert.Equal("Magic4", Selected);
		Assert.Single(ui._buttons);
	}

	[Fact]
	public void J22_Gamepad_PauseMenu_StickMovesAfterDelay()
	{
		Level();
		Host.SetJoysticks("Pad");
		Key(KeyCode.JoystickButton7);
		Assert.True(Paused);
		Frames(8);
		Assert.Equal("ResumePrimary", Selected);
		var names = ui._buttons.Select(b => b.name).ToList();
		// Stick left for one frame, then right for four frames, moves one step right. After two
		// more frames and a release, the test expects ResumePrimary selected.
		Host.SetAxis("MouseHor", -1);
		Host.Frame();
		Host.SetAxis("MouseHor", 1);
		Frames(4);
		Assert.Equal(names[(names.IndexOf("ResumePrimary") + 1) % names.Count], Selected);
		Frames(2);
		Host.SetAxis("MouseHor", 0);
		Host.Frame();
		Assert.Equal("ResumePrimary", Selected);
	}

	// ---- J23 Game platform
	[Fact]
	public void J23_Steam_KillCountPushedEveryTenGameSeconds_OverlayPauses()
	{
		Level();
		ui.IncreaseKillCount(4);
		// Nine seconds push nothing. Passing ten game seconds pushes the count of 4.
		Host.Run(9);
		SteamUserStats.GetStat("KillCount", out int stat);
		Assert.Equal(0, stat);
		Host.Run(1.5f);
		SteamUserStats.GetStat("KillCount", out stat);
		Assert.Equal(4, stat);
		// Opening the overlay pauses the game, and twelve seconds with time stopped push nothing.
		Callback<GameOverlayActivated_t>.Dispatch(new GameOverlayActivated_t { m_bActive = 1 });
		Assert.True(Paused);
		ui.IncreaseKillCount(3);
		Host.Run(12);
		SteamUserStats.GetStat("KillCount", out stat);
		Assert.Equal(4, stat);
		// Closing the overlay resumes play. The next ten game seconds push 4 + 3 = 7.
		Callback<GameOverlayActivated_t>.Dispatch(new GameOverlayActivated_t { m_bActive = 0 });
		Assert.False(ui.gameIsPaused);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(10.5f);
		SteamUserStats.GetStat("KillCount", out stat);
		Assert.Equal(7, stat);
	}
}
