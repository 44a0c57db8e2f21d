/*
 * Checks menus, settings and the encoded save file. Tests load the main menu, break or level
 * scenes, press buttons by object name through onClick, and inspect PlayerPrefs and the decoded
 * save text. SavePath lies in the per-test folder set as the data path, so each test starts
 * without a save file. Bind turns to the keyboard page for slots 0 to 8, or the controller page
 * for slots 9 and up, then clicks the slot and presses a key. Dispose restores vp_Input's static
 * bindings from the defaults table before the base checks run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Attack and Jump both use JoystickButton0 on the pad.
	/// </summary>
	static readonly (string, KeyCode)[] defaults = { ("Attack", KeyCode.Mouse0), ("Zoom", KeyCode.Mouse1), ("Jump", KeyCode.Space), ("Run", KeyCode.LeftShift), ("Pause", KeyCode.Escape), ("AttrMenu", KeyCode.G), ("CycleBolt", KeyCode.F), ("SwapMainWep", KeyCode.E), ("Torch", KeyCode.T), ("AttackJoyStick", KeyCode.JoystickButton0), ("ZoomJoyStick", KeyCode.JoystickButton5), ("JumpJoyStick", KeyCode.JoystickButton0), ("RunJoyStick", KeyCode.JoystickButton8), ("PauseJoyStick", KeyCode.JoystickButton7), ("AttrMenuJoyStick", KeyCode.JoystickButton3), ("CycleBoltJoyStick", KeyCode.JoystickButton1), ("SwapMainWepJoyStick", KeyCode.JoystickButton4), ("TorchJoyStick", KeyCode.JoystickButton2) };

	// vp_Input's bindings are static: put the kit's defaults back for the next test.
	public override void Dispose()
	{
		foreach (var (b, k) in defaults) vp_Input.ChangeButtonKey(b, k, false);
		base.Dispose();
	}

	string SavePath { get { return Path.Combine(dir, "OrcSlayerPrefs.ostf"); } }
	/// <summary>
	/// EncryptDecrypt applied to the raw file text gives the plain XML that the asserts search.
	/// </summary>
	string Decoded() { return EncryptorDecryptor.EncryptDecrypt(File.ReadAllText(SavePath)); }
	static void Click(string name) { Obj(name).GetComponent<Button>().onClick.Invoke(); }
	static string Label(int i) { return Find<HandleSettings>()._middleLabels[i].text; }
	static OrcSlayerSaveSystem NewSave()
	{
		OrcSlayerSaveSystem s = null;
		// The frame after Build runs the component's startup, which creates the file when it is
		// missing.
		Host.Build(() => s = new GameObject("Save").AddComponent<OrcSlayerSaveSystem>());
		Host.Frame();
		return s;
	}
	// The level, paused, with the settings page opened from the pause menu.
	static HandleSettings OpenSettings()
	{
		Load("Level_1");
		// Escape pauses, and Controls on the pause menu opens the settings page.
		Host.Press(KeyCode.Escape); Host.Frame();
		Click("Controls"); Host.Frame();
		return Find<HandleSettings>();
	}
	static void Bind(int slot, KeyCode key)
	{
		// The page button is clicked only when its page object is missing. Examples of slots: 2
		// Jump, 5 AttrMenu, 6 SwapMainWep, 7 CycleBolt, 9 joystick Attack, 15 joystick
		// SwapMainWep.
		if (slot >= 9 && !Obj("ControllerPage")) Click("Controller");
		if (slot < 9 && !Obj("KeyboardPage")) Click("KeyboardPrimary");
		Click("Bind" + slot);
		Host.Press(key); Host.Frame();
	}

	[Fact]
	public void J1_SaveFile_CreatedEncoded_RoundTripsChangedValues()
	{
		OrcSlayerSaveSystem save = NewSave();
		// The raw file must not hold the plain text, while the decoded text shows CurrentLevel 1.
		string first = File.ReadAllText(SavePath);
		Assert.DoesNotContain("OrcSlayer", first);
		Assert.Contains("<CurrentLevel>\r\n1\r\n</CurrentLevel>", Decoded());
		PlayerPrefs.SetInt("TotalKills", 12); PlayerPrefs.SetInt("CurrentLevel", 3); PlayerPrefs.SetFloat("ExpCurrent", 7.5f);
		PlayerPrefs.SetString("JumpControlKeyboard", "K"); PlayerPrefs.SetString("SwampMainWepControlJoystick", "JoystickButton6");
		PlayerPrefs.SetFloat("SensitivitySettings", 3); PlayerPrefs.SetInt("InvertY", 1); PlayerPrefs.SetFloat("SFXMusic", 0.25f); PlayerPrefs.SetInt("DifSettings", 2);
		// A second save object leaves the file unchanged despite the changed prefs. Only
		// WriteDetailsToFile rewrites it.
		NewSave();
		Assert.Equal(first, File.ReadAllText(SavePath));
		save.WriteDetailsToFile();
		Assert.DoesNotContain("OrcSlayer", File.ReadAllText(SavePath));
		// Reading replaces PlayerPrefs: Stray vanishes, and unwritten keys such as
		// AttackControlKeyboard return as defaults (Mouse0).
		PlayerPrefs.DeleteAll(); PlayerPrefs.SetInt("Stray", 1);
		save.GrabDetailsFromFile();
		Assert.Equal(12, PlayerPrefs.GetInt("TotalKills")); Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel")); Assert.Equal(7.5f, PlayerPrefs.GetFloat("ExpCurrent"));
		Assert.Equal("K", PlayerPrefs.GetString("JumpControlKeyboard")); Assert.Equal("JoystickButton6", PlayerPrefs.GetString("SwampMainWepControlJoystick"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("SensitivitySettings")); Assert.Equal(1, PlayerPrefs.GetInt("InvertY"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SFXMusic")); Assert.Equal(2, PlayerPrefs.GetInt("DifSettings"));
		Assert.Equal("Mouse0", PlayerPrefs.GetString("AttackControlKeyboard"));
		Assert.False(PlayerPrefs.HasKey("Stray"));
	}

	[Fact]
	public void J1_SaveFile_PlainXmlRead_ZeroNeedBecomes20_MissingTagFails()
	{
		OrcSlayerSaveSystem save = NewSave();
		// A plain, unencoded file is also read. A need of 0 comes back as 20.
		string plain = Decoded().Replace("<TotalKills>\r\n0", "<TotalKills>\r\n9").Replace("<ExpReqNext>\r\n20", "<ExpReqNext>\r\n0");
		File.WriteAllText(SavePath, plain);
		save.GrabDetailsFromFile();
		Assert.Equal(9, PlayerPrefs.GetInt("TotalKills"));
		Assert.Equal(20f, PlayerPrefs.GetFloat("ExpReqNext"));
		// Without the InvertY tag the read throws, and TotalKills is not left in PlayerPrefs.
		File.WriteAllText(SavePath, plain.Replace("<InvertY>0</InvertY>", ""));
		Assert.ThrowsAny<Exception>(() => save.GrabDetailsFromFile());
		Assert.False(PlayerPrefs.HasKey("TotalKills"));
	}

	[Fact]
	public void J2_MainMenu_LoadsFile_ContinueOnlyPastLevel1()
	{
		Load("MainMenu_Level_1");
		Assert.True(File.Exists(SavePath));
		// The first menu load creates the file, and Continue stays hidden at level 1.
		Assert.False(Find<MainGameMenuHandler>()._cntbutn.activeSelf);
		PlayerPrefs.SetInt("CurrentLevel", 4);
		Find<OrcSlayerSaveSystem>().WriteDetailsToFile();
		// The next menu load rereads the file, so the saved 4 wins over the 1 set here.
		PlayerPrefs.SetInt("CurrentLevel", 1);
		Load("MainMenu_Level_1");
		Assert.True(Obj("Continue").activeSelf);
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void J3_NewGame_KeepsStatsAndSettings_DropsRest_LoadsBreak()
	{
		Load("MainMenu_Level_1");
		// Stats and settings survive a new game. Level, upgrades, experience, bolts and difficulty
		// are dropped, and the file is written with level 1 and difficulty 1.
		PlayerPrefs.SetInt("TotalKills", 30); PlayerPrefs.SetInt("PigKills", 2); PlayerPrefs.SetString("JumpControlKeyboard", "K");
		PlayerPrefs.SetString("CycleBoltontrolJoystick", "JoystickButton9"); PlayerPrefs.SetFloat("SensitivitySettings", 7); PlayerPrefs.SetInt("InvertY", 1); PlayerPrefs.SetFloat("MainMenuMusic", 0.5f);
		PlayerPrefs.SetInt("CurrentLevel", 5); PlayerPrefs.SetInt("PlayerHealthLevel", 2); PlayerPrefs.SetFloat("ExpCurrent", 9); PlayerPrefs.SetInt("FireBoltCount", 4); PlayerPrefs.SetInt("DifSettings", 3);
		Click("NewGame"); Host.Frame();
		Assert.Equal("BreakBetweenLevels", Application.loadedLevelName);
		Assert.NotNull(Obj("NewGame")); Assert.NotNull(Obj("MenuMusic"));
		Assert.Equal(30, PlayerPrefs.GetInt("TotalKills")); Assert.Equal(2, PlayerPrefs.GetInt("PigKills")); Assert.Equal("K", PlayerPrefs.GetString("JumpControlKeyboard"));
		Assert.Equal("JoystickButton9", PlayerPrefs.GetString("CycleBoltontrolJoystick")); Assert.Equal(7f, PlayerPrefs.GetFloat("SensitivitySettings"));
		Assert.Equal(1, PlayerPrefs.GetInt("InvertY")); Assert.Equal(0.5f, PlayerPrefs.GetFloat("MainMenuMusic"));
		foreach (string k in new[] { "CurrentLevel", "PlayerHealthLevel", "ExpCurrent", "FireBoltCount", "DifSettings" }) Assert.False(PlayerPrefs.HasKey(k), k);
		string file = Decoded();
		Assert.Contains("<TotalKills>\r\n30\r\n", file); Assert.Contains("<CurrentLevel>\r\n1\r\n", file); Assert.Contains("<PlayerHealthLevel>\r\n0\r\n", file);
		Assert.Contains("<CycleBoltontrolJoystick>JoystickButton9<", file); Assert.Contains("<DifSettings>1<", file);
	}

	/// <summary>
	/// Level 1 goes to the break and level 2 to Level_2. Out-of-range 14 goes to the break and
	/// resets to 1, and a missing level stays on the menu with 0. Run(1) shows that no later load
	/// follows.
	/// </summary>
	[Theory]
	[InlineData(1, "BreakBetweenLevels", 1)]
	[InlineData(2, "Level_2", 2)]
	[InlineData(14, "BreakBetweenLevels", 1)]
	[InlineData(0, "MainMenu_Level_1", 0)]
	public void J4_ContinueGame_LevelToScene(int level, string scene, int after)
	{
		Load("MainMenu_Level_1");
		if (level == 0) PlayerPrefs.DeleteKey("CurrentLevel"); else PlayerPrefs.SetInt("CurrentLevel", level);
		Find<MainGameMenuHandler>()._cntbutn.GetComponent<Button>().onClick.Invoke(); Host.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(after, PlayerPrefs.GetInt("CurrentLevel"));
		Host.Run(1);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void J5_ExitAndEndScreen()
	{
		Load("MainMenu_Level_1");
		Click("Exit");
		Assert.True(Application.quitRequested);
		// Reset clears the quit flag before the level checks.
		Host.Reset();
		Load("Level_1");
		Find<GameplayUI>().ToggleCredits();
		Click("CreditsRoll");
		Assert.True(Obj("CreditPage").activeSelf);
		Click("CloseCreditPage");
		Assert.Null(Obj("CreditPage"));
		Assert.False(Application.quitRequested);
		Click("CreditsQuit");
		Assert.True(Application.quitRequested);
		Click("CreditsMenuPrimary"); Host.Frame();
		Assert.Equal("MainMenu_Level_1", Application.loadedLevelName);
	}

	[Fact]
	public void J6_BreakBetweenLevels_TypesStory_AttackShowsWhole_ThenLevelComesIn()
	{
		Load("BreakBetweenLevels");
		Text story = Obj("Story").GetComponent<Text>();
		const string whole = "The orcs came down from the hills at night, and the valley burned.\n You're the last crossbowman: The totems must fall.";
		// Half a second in, the story is only partly typed. The first attack press shows all of it
		// plus the continue prompt.
		Host.Run(0.5f);
		Assert.StartsWith("The orcs", story.text);
		Assert.True(story.text.Length < whole.Length);
		Assert.Null(Obj("ClickToContinue"));
		Host.Press(KeyCode.Mouse0); Host.Frame(); Host.Frame();
		Assert.Equal(whole, story.text);
		Assert.NotNull(Obj("ClickToContinue"));
		LoadLevelCSharp loader = Find<LoadLevelCSharp>();
		UnityEngine.Object.DontDestroyOnLoad(loader); // kept past the load, to see its music dropped
		// A second of waiting does not advance the scene. The second press loads Level_1 and
		// removes the loader's audio source.
		Host.Run(1);
		Assert.Equal("BreakBetweenLevels", Application.loadedLevelName);
		Host.Press(KeyCode.Mouse0); Host.Frame(); Host.Frame();
		Assert.True(loader._audioso == null);
		Assert.Equal("Level_1", Application.loadedLevelName);
	}

	[Fact]
	public void J7_RebindKeyboardKey_SavedAndLabelled()
	{
		OpenSettings();
		// A PressKey prompt stays up during capture. The captured key updates the label,
		// PlayerPrefs and the file, and then fires Jump.
		Click("Bind2");
		Assert.NotNull(Obj("PressKey"));
		Host.Press(KeyCode.K); Host.Frame();
		Assert.Equal("[K]", Label(2));
		Assert.Null(Obj("PressKey"));
		Assert.Equal("K", PlayerPrefs.GetString("JumpControlKeyboard"));
		Assert.Contains("<JumpControlKeyboard>K<", Decoded());
		Host.Press(KeyCode.K); Host.Frame();
		Assert.True(vp_Input.GetButton("Jump"));
	}

	[Theory]
	[InlineData(3, KeyCode.RightShift, "RunControlKeyboard")]
	[InlineData(1, KeyCode.Mouse2, "ZoomControlKeyboard")]
	[InlineData(12, KeyCode.JoystickButton9, "RunControlJoystick")]
	public void J7_Capture_ShiftMouseJoystick(int slot, KeyCode key, string pref)
	{
		OpenSettings();
		Bind(slot, key);
		Assert.Equal("[" + key + "]", Label(slot));
		Assert.Equal(key.ToString(), PlayerPrefs.GetString(pref));
	}

	[Fact]
	public void J7_LeftMouseOnAnotherSlot_LeavesAttackBound()
	{
		OpenSettings();
		Bind(0, KeyCode.K);
		// Mouse0 moves to Zoom, and Attack, now on K, no longer fires from the left mouse button.
		Bind(1, KeyCode.Mouse0);
		Host.Hold(KeyCode.Mouse0); Host.Frame();
		Assert.True(vp_Input.GetButton("Zoom"));
		Assert.False(vp_Input.GetButton("Attack"));
	}

	[Fact]
	public void J7_DuplicateBinding_Refused_CaptureEnds()
	{
		OpenSettings();
		// Escape already pauses, so the bind is refused. The label stays Space, and capture ends,
		// so the later K press changes nothing. JoystickButton7 is refused on slot 9 the same way.
		Bind(2, KeyCode.Escape);
		Assert.Equal("[Space]", Label(2));
		Assert.Null(Obj("PressKey"));
		Host.Press(KeyCode.K); Host.Frame();
		Assert.Equal("[Space]", Label(2));
		Bind(9, KeyCode.JoystickButton7);
		Assert.Equal("[JoystickButton0]", Label(9));
		Assert.Equal("Space", PlayerPrefs.GetString("JumpControlKeyboard"));
		Assert.Equal("JoystickButton0", PlayerPrefs.GetString("AttackControlJoystick"));
	}

	[Fact]
	public void J7_LabelsAfterReload_SwapAndCycleSlots()
	{
		OpenSettings();
		Bind(15, KeyCode.JoystickButton6);
		Bind(6, KeyCode.Q);
		// Reopening the settings rebuilds the labels from the saved prefs. Slots 6/7 and 15/16
		// must not swap.
		OpenSettings();
		Assert.Equal("[JoystickButton6]", Label(15)); Assert.Equal("[JoystickButton1]", Label(16));
		Assert.Equal("[Q]", Label(6)); Assert.Equal("[F]", Label(7));
		Host.Hold(KeyCode.JoystickButton6); Host.Frame();
		Assert.True(vp_Input.GetButton("SwapMainWepJoyStick"));
	}

	[Fact]
	public void J8_LookSettings_SensitivitySaved_InvertYFlipsVerticalOnly()
	{
		HandleSettings s = OpenSettings();
		vp_FPCamera cam = Find<vp_FPCamera>();
		// The slider sets both axes. InvertY negates only the vertical axis and turns its button
		// green, and each click toggles it.
		s._slider.value = 6.8f;
		Assert.Equal(new Vector2(6.8f, 6.8f), cam.MouseSensitivity);
		Assert.Equal(6.8f, PlayerPrefs.GetFloat("SensitivitySettings"));
		Assert.Contains("<SensitivitySettings>6.8<", Decoded());
		Click("InvertY");
		Assert.Equal(new Vector2(6.8f, -6.8f), cam.MouseSensitivity);
		Assert.Equal(Color.green, s.InvertYButton.image.color);
		Assert.Contains("<InvertY>1<", Decoded());
		Click("InvertY");
		Assert.Equal(new Vector2(6.8f, 6.8f), cam.MouseSensitivity);
		Assert.Equal(Color.white, s.InvertYButton.image.color);
		Click("InvertY");
		// Inversion survives a slider change, a rebind and reopening the page.
		s._slider.value = 4.5f;
		Assert.Equal(new Vector2(4.5f, -4.5f), cam.MouseSensitivity);
		Bind(2, KeyCode.K);
		Assert.Equal(new Vector2(4.5f, -4.5f), cam.MouseSensitivity);
		s = OpenSettings();
		Assert.Equal(4.5f, s._slider.value);
		Assert.Equal(new Vector2(4.5f, -4.5f), Find<vp_FPCamera>().MouseSensitivity);
		Assert.Equal(Color.green, s.InvertYButton.image.color);
	}

	[Fact]
	public void J9_SettingsPage_OpensOverPause_Pages_PauseReenablesAfterDelay_ExitResumes()
	{
		Load("Level_1");
		GameplayUI ui = Find<GameplayUI>();
		Host.Press(KeyCode.Escape); Host.Frame();
		Assert.True(Obj("PauseMenu").activeSelf);
		Click("Controls");
		Assert.NotNull(Obj("SettingsMenu")); Assert.Null(Obj("PauseMenu"));
		Assert.Equal(0f, Time.timeScale); Assert.False(Find<vp_FPCamera>().enabled);
		Click("Controller");
		Assert.NotNull(Obj("ControllerPage")); Assert.Null(Obj("KeyboardPage"));
		Click("KeyboardPrimary");
		Assert.NotNull(Obj("KeyboardPage")); Assert.Null(Obj("ControllerPage"));
		Bind(2, KeyCode.K);
		// After a rebind, IgnoreRequests holds through an Escape press and 0.7 seconds. The next
		// Escape clears it without leaving the settings page.
		Assert.True(ui.IgnoreRequests);
		Host.Press(KeyCode.Escape); Host.Frame();
		Assert.True(ui.IgnoreRequests);
		Host.Run(0.7f);
		Assert.True(ui.IgnoreRequests);
		Host.Press(KeyCode.Escape); Host.Frame();
		Assert.False(ui.IgnoreRequests);
		Assert.NotNull(Obj("SettingsMenu"));
		// Resume and Back both close the settings page and unpause, and Escape afterwards pauses
		// again.
		Click("SettingsResume");
		Assert.Null(Obj("SettingsMenu")); Assert.Null(Obj("PauseMenu"));
		Assert.False(ui.gameIsPaused); Assert.Equal(1f, Time.timeScale); Assert.True(Find<vp_FPCamera>().enabled);
		Host.Frame(); Host.Press(KeyCode.Escape); Host.Frame();
		Click("Controls"); Bind(0, KeyCode.L); Click("SettingsBack");
		Assert.Null(Obj("SettingsMenu")); Assert.False(ui.gameIsPaused); Assert.Equal(1f, Time.timeScale);
		Host.Frame(); Host.Press(KeyCode.Escape); Host.Frame();
		Assert.NotNull(Obj("PauseMenu")); Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void J10_KeyLetter_ShowsBoundKey_FollowsRebind()
	{
		OpenSettings();
		Text attr = Obj("AttrMenuLetter").GetComponent<Text>(), swap = Obj("SwapWeaponLetter").GetComponent<Text>();
		Assert.Equal("G", attr.text); Assert.Equal("E", swap.text);
		// The letters follow the bindings: slot 6 drives the swap letter and slot 5 the attribute
		// letter.
		Bind(6, KeyCode.Q);
		Bind(5, KeyCode.H);
		Host.Frame();
		Assert.Equal("H", attr.text); Assert.Equal("Q", swap.text);
	}
}
