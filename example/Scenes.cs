/*
 * Builds every scene of the game out of code when it is loaded: Register gives the host one
 * builder per scene name, and each builder creates the scene's objects, adds their components and
 * fills in the fields and button listeners those components read. MainMenu and BreakBetweenLevels
 * are built directly, while Level1 and Level2 both go through Level, which differs between them
 * only in where its exit leads. Level puts together the player, the HUD with every menu it opens,
 * the exit, the key gate, an orc spawner with its totem, a pig and the pickups. The small builders
 * at the end create one object or component each and return it, so callers can wire it in one
 * line.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scenes as the engine would load them: their objects, fields and button wiring, built
/// by name (scenes are not written). Build order: MainMenu_Level_1 (0), Level_1 (1), Level_2 (2),
/// BreakBetweenLevels (3). As the game's order has it, a new game (level 1) comes through the break,
/// Level_1's exit goes on to Level_2 (an even level, which Continue loads by index), and Level_2's
/// exit, the last one, shows the credits.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Scenes are listed in the build order the class summary gives, MainMenu_Level_1 first and
		// BreakBetweenLevels last.
		Host.SetScenes(("MainMenu_Level_1", (Action)MainMenu), ("Level_1", (Action)Level1), ("Level_2", (Action)Level2), ("BreakBetweenLevels", (Action)BreakBetweenLevels));
	}

	public static void MainMenu()
	{
		// The returned source is needed below, because its object becomes the handler's
		// _musictoNotdestroy.
		AudioSource music = Essentials("MenuMusic");
		// The menu's settings page reads the look settings off a vp_FPCamera.
		Cam("Main Camera").AddComponent<vp_FPCamera>();
		GameObject handlerObject = Obj("MenuHandler");
		handlerObject.AddComponent<OrcSlayerSaveSystem>();
		MainGameMenuHandler handler = handlerObject.AddComponent<MainGameMenuHandler>();
		handler._musictoNotdestroy = music.gameObject;
		Transform canvas = Ui<Canvas>("MenuCanvas", null).transform;
		Btn("NewGame", canvas, handler.NewGame);
		// The Continue button is kept in the handler and starts hidden; nothing in this builder
		// shows it again.
		handler._cntbutn = Btn("Continue", canvas, handler.ContinueGame).gameObject;
		handler._cntbutn.SetActive(false);
		Btn("Options", canvas, handler.OptionsMenu);
		Btn("Exit", canvas, handler.ExitGame);
		// With no GameplayUI, the settings page gets no SettingsBack or SettingsResume button.
		Settings(canvas, null);
	}

	public static void BreakBetweenLevels()
	{
		// With no music name, no music object is made and the null result is dropped.
		Essentials(null);
		Cam("Main Camera");
		GameObject loader = Obj("LevelLoader");
		// Passing true also sets playOnAwake, so the break music starts with the scene.
		loader.AddComponent<LoadLevelCSharp>()._audioso = Sound(loader, "BreakMusic", true);
		Transform canvas = Ui<Canvas>("StoryCanvas", null).transform;
		GameObject next = Label("ClickToContinue", canvas, "Click to continue").gameObject;
		// The prompt stays hidden; TypeOThing holds it as the object it activates.
		next.SetActive(false);
		TypeOThing story = Label("Story", canvas, "the orcs came down from the hills at night^ and the valley burned.## you@re the last crossbowman: the totems must fall.").gameObject.AddComponent<TypeOThing>();
		story._objectToActivate = next;
		story.ClickToContinue = true;
	}

	/// <summary>
	/// Level_1's exit gets levelToLoad 2, and its summary goes on to Level_2.
	/// </summary>
	public static void Level1() { Level(2, "Level_2"); }

	/// <summary>
	/// -1 marks the last level (credits), and the summary's next scene is the main menu.
	/// </summary>
	public static void Level2() { Level(-1, "MainMenu_Level_1"); }

	/// <summary>A level: its exit's levelToLoad (-1: the last, credits) and the scene its summary goes on to.</summary>
	static void Level(int levelToLoad, string nextLevel)
	{
		// The layout runs along +z from the player at the origin: spawner at 30, gate at 45, exit
		// at 50.
		AudioSource music = Essentials("LevelMusic");
		GameObject player = Player();
		GameplayUI ui = Hud(music);

		GameObject exitObject = Obj("LevelExit", null, 0, 0, 50);
		exitObject.AddComponent<BoxCollider>().isTrigger = true;
		SceneManager exit = exitObject.AddComponent<SceneManager>();
		exit.levelToLoad = levelToLoad;
		// The exit asks for 3 kills, the same number as the spawner's _maxAlive and the totem's
		// maxKillCount below.
		exit.MaxToKill = 3;
		// An empty array rather than null, so nothing is carried into the next scene.
		exit.preserveOnLoad = new GameObject[0];
		exit.nextLevelByString = nextLevel;
		Summary(ui, exit);

		GameObject gate = Obj("KeyStoneExit", null, 0, 0, 45);
		// The gate's box is solid, not a trigger: 6 along x, 4 high and 1 deep, standing 5 short
		// of the exit.
		gate.AddComponent<BoxCollider>().size = new Vector3(6, 4, 1);
		// The GateOpen source is already on the gate when KeyStoneExitHandler is added.
		Sound(gate, "GateOpen");
		KeyStoneExitHandler keyStone = gate.AddComponent<KeyStoneExitHandler>();
		keyStone._anim = gate.AddComponent<Animator>();
		keyStone.MaxSpawners = 1;
		keyStone.Effects = new[] { Obj("GateBarrier", gate.transform) };
		keyStone.KeyStoneInUse = Obj("KeyStone", gate.transform);
		keyStone.KeyStoneInUse.SetActive(false);
		// Host.Prefab builds the prefab through the callback, so each key dropped carries a
		// trigger box and KeyCollectoable.
		Obj("KeyDrop").AddComponent<KeyDrop>().key = Host.Prefab("Key", k => { k.AddComponent<BoxCollider>().isTrigger = true; k.AddComponent<KeyCollectoable>(); });

		GameObject spawnerObject = Obj("OrcSpawner", null, 0, 0, 30);
		OrcSpawner area = spawnerObject.AddComponent<OrcSpawner>();
		area.type = SpawnerType.rect;
		// A rect area reaching 3 along x and z around the spawner's spot at z 30.
		area.xRange = area.zRange = 3;
		Spawner spawner = spawnerObject.AddComponent<Spawner>();
		spawner._units = new[] { Host.Prefab("Orc", Orc) };
		spawner._spawnRate = 5;
		spawner._maxAlive = 3;
		// The totem is a child of the spawner, 4 along x, so it stands at (4, 0, 30).
		GameObject totem = Obj("Totem", spawnerObject.transform, 4, 0, 0);
		totem.AddComponent<MeshCollider>();
		MeshRenderer totemRenderer = totem.AddComponent<MeshRenderer>();
		DisableSpawner disable = totem.AddComponent<DisableSpawner>();
		disable.SpawnerstoMonitor = new[] { spawnerObject };
		disable.maxKillCount = 3;
		disable._bottomvalue = -2;
		disable._Effect = Obj("TotemEffect", totem.transform);
		// The core sits 2 above the totem and has its own renderer, kept as _ChildMeshRend.
		disable._SpawnCore = Obj("TotemCore", totem.transform, 0, 2, 0);
		disable._ChildMeshRend = disable._SpawnCore.AddComponent<MeshRenderer>();
		// The damage handler fades the colours only beside its own particle system.
		GameObject particles = Obj("TotemParticles", totem.transform);
		particles.AddComponent<ParticleSystem>();
		disable._dmg = particles.AddComponent<Totem_DamageHandler>();
		// The damage handler lives on the particle child but tints the totem's own renderer.
		disable._dmg._mRend = totemRenderer;

		Pig(Obj("Pig", null, 25, 0, -25));
		GameObject health = Obj("HealthPickup", null, 4, 0, 6);
		health.AddComponent<MeshRenderer>();
		Pickup_Health heal = health.AddComponent<Pickup_Health>();
		// Trigger adds a trigger box and returns a clip named after the object, here HealthPickup.
		heal.audioClip = Trigger(health);
		heal.HEALTH_VALUE = 25;
		ExpOrb(Obj("ExpPickup", null, -4, 0, 6));
		GameObject boltObject = Obj("BoltPickup", null, 0, 0, 10);
		PickupBolt bolts = boltObject.AddComponent<PickupBolt>();
		bolts.audioClip = Trigger(boltObject);
		// The bolt type is given as a string.
		bolts.BoltType = "Flame";
		bolts._objects = new GameObject[0];
		GameObject axe = Obj("AxePickup", null, 8, 0, 10);
		WeaponPickupManager weapon = axe.AddComponent<WeaponPickupManager>();
		weapon._clip = Trigger(axe);
		weapon._wepType = WeaponPickupManager.WeaponTypes.Axe;
		// Sound returns the AudioSource, so AudioVolumeAdjustment goes on the same Ambience object
		// as the looping Wind.
		Sound(Obj("Ambience", null, -10, 0, 0), "Wind", true).gameObject.AddComponent<AudioVolumeAdjustment>();
	}

	// ---- Level_1's parts -------------------------------------------------------------------------

	/// <summary>The player: the kit's components, the magic effects and their camera filters, the weapons.</summary>
	static GameObject Player()
	{
		GameObject player = Obj("Player");
		player.tag = "Player";
		// Program.Walk reads this collider; as it is not a trigger, walking onto solid colliders
		// sends collision messages and onto triggers sends trigger messages.
		CapsuleCollider body = player.AddComponent<CapsuleCollider>();
		body.center = new Vector3(0, 1, 0);
		// With its centre 1 up and height 3, the capsule spans from 0.5 below the player's origin
		// to 2.5 above it.
		body.height = 3;
		player.AddComponent<vp_FPPlayerDamageHandler>();
		player.AddComponent<vp_PlayerEventHandler>();
		player.AddComponent<vp_FPController>();
		player.AddComponent<vp_FPInput>();
		player.AddComponent<vp_SimpleHUD>();
		Sound(player, "PlayerSounds");
		// Cam tags this camera MainCamera too, as in the menu.
		GameObject camera = Cam("FPSCamera");
		camera.transform.SetParent(player.transform, false);
		// SetParent with false keeps local values, so the camera ends up 1.7 above the player's
		// origin.
		camera.transform.localPosition = new Vector3(0, 1.7f, 0);
		camera.AddComponent<vp_FPCamera>();
		MagicEffect magic = player.AddComponent<MagicEffect>();
		// Each filter is added switched off; Off returns the same component, so it can be assigned
		// in one line.
		magic.slowFilter = Off(camera.AddComponent<CameraFilterPack_Distortion_ShockWave>());
		magic.poisonFilter1 = Off(camera.AddComponent<CameraFilterPack_Distortion_Dream2>());
		magic.poisonFilter2 = Off(camera.AddComponent<CameraFilterPack_Vision_Psycho>());
		magic.confusedFilter = Off(camera.AddComponent<CameraFilterPack_FX_Drunk>());
		GameObject crossbow = Obj("Crossbow", camera.transform);
		crossbow.AddComponent<vp_FPWeapon>();
		crossbow.AddComponent<vp_FPWeaponShooter>();
		SimpleCrossbowHolder tiers = crossbow.AddComponent<SimpleCrossbowHolder>();
		tiers._crossbowTiers = new[] { Obj("CrossbowTier0", crossbow.transform), Obj("CrossbowTier1", crossbow.transform), Obj("CrossbowTier2", crossbow.transform) };
		GameObject axe = Obj("Axe", camera.transform);
		axe.AddComponent<vp_FPWeapon>();
		axe.AddComponent<vp_FPWeaponMeleeAttack>();
		// Only the crossbow starts in hand; the axe is switched off.
		axe.SetActive(false);
		Hud_Manager hands = Obj("HudManager", player.transform).AddComponent<Hud_Manager>();
		hands._crossbow = crossbow;
		hands._meleeWeapons = new[] { axe };
		return player;
	}

	/// <summary>The HUD canvas: GameplayUI with its save system, and the menus it opens.</summary>
	static GameplayUI Hud(AudioSource music)
	{
		Transform hud = Ui<Canvas>("HUD", null).transform;
		hud.gameObject.AddComponent<OrcSlayerSaveSystem>();
		// The level music from Essentials is handed to GameplayUI.
		GameplayUI ui = hud.gameObject.AddComponent<GameplayUI>();
		ui.music = music;
		// Both kill count texts start at 0.
		ui._normText = Label("KillCount", hud, "0");
		ui._dropShadowText = Label("KillCountShadow", hud, "0");
		ui._CoreText = Label("CoreText", hud);
		ui._ActiveTotem = Label("TotemCount", hud);
		ui._key = Ui<Image>("KeyIcon", hud);
		ui._keysImages = new[] { Spr("NoKey"), Spr("Key") };
		ui.musicOn = Spr("MusicOn");
		ui.musicOff = Spr("MusicOff");
		ui.sfxOn = Spr("SfxOn");
		ui.sfxOff = Spr("SfxOff");
		ui.boltHighlight = Spr("BoltHighlight");
		ui.boltNormal = Spr("BoltNormal");
		// Slot order follows BoltSpecial.BoltTypes: standard, fire, thunder, magic.
		string[] slots = { "BoltStandard", "BoltFire", "BoltThunder", "BoltMagic" };
		ui.boltBgs = new Image[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			ui.boltBgs[i] = Ui<Image>(slots[i], hud);
			// Only the standard bolt's background starts shown (i == 0).
			ui.boltBgs[i].gameObject.SetActive(i == 0);
		}
		ui.boltCount = Label("BoltCount", hud);
		ui._weaponHud = Ui<Image>("WeaponHud", hud);
		ui._sprites = new[] { Spr("AxeHud"), Spr("OrcSwordHud"), Spr("SwordHud") };
		ui.healthBar = Ui<Image>("HealthBar", hud);
		// Filled type is what makes fillAmount show on the bar.
		ui.healthBar.type = Image.Type.Filled;
		ui.expBar = Ui<Image>("ExpBar", hud);
		ui.expBar.type = Image.Type.Filled;
		// Experience starts empty; Program's status line prints this fillAmount.
		ui.expBar.fillAmount = 0;
		ui._buttons = new Button[0];
		Label("AttrMenuLetter", hud).gameObject.AddComponent<ControllerLetter>();
		Label("SwapWeaponLetter", hud).gameObject.AddComponent<ControllerLetter>().WeaponKey = true;

		ui.pause = Panel("PauseMenu", hud, false);
		Transform pause = ui.pause.transform;
		Btn("ResumePrimary", pause, ui.TogglePause);
		Btn("Controls", pause, ui.OpenControlSelector);
		Btn("QuitToMenu", pause, ui.LoadMenu);
		ui._slider1 = Volume("Music", pause, ui.MusicVolume);
		ui._slider2 = Volume("Sfx", pause, ui.SfxVolume);
		// Passing ui gives this settings page its SettingsBack and SettingsResume buttons.
		ui.SettingsMenu = Settings(hud, ui).gameObject;

		// The LevelUp holder stays active, while its menu panel child starts hidden.
		LevelUpMenu levels = Ui<RectTransform>("LevelUp", hud).gameObject.AddComponent<LevelUpMenu>();
		levels.gameplayUI = ui;
		ui.levelUpMenu = levels;
		levels._textmesh = Label("LevelPoints", hud, "0");
		levels._quickFix = Ui<Image>("PointsAvailable", hud);
		levels.levelUpMenu = Panel("LevelUpMenu", levels.transform, false);
		Transform menu = levels.levelUpMenu.transform;
		Btn("ExitPrimary", menu, ui.ToggleLevelUpMenu);
		// Health and rate of fire have 3 tiers each; the four bolt chains below have 4.
		levels.health = Tiers("Health", 3, menu, levels.ToggleHealth);
		levels.fireRate = Tiers("RateOfFire", 3, menu, levels.ToggleRateOfFire);
		levels.standardBolt = Tiers("Standard", 4, menu, levels.ToggleStandardBolt);
		levels.fireBolt = Tiers("Fire", 4, menu, levels.ToggleFireBolt);
		levels.thunderBolt = Tiers("Thunder", 4, menu, levels.ToggleThunderBolt);
		levels.magicBolt = Tiers("Magic", 4, menu, levels.ToggleMagicBolt);
		levels.playerMax = Btn("PlayerMax", menu, levels.TogglePlayerMax);
		// PlayerMax starts faded with the same alpha 100 that Tiers gives its buttons.
		levels.playerMax.image.color = new Color32(255, 255, 255, 100);

		ui.deathScreen = Panel("DeathScreen", hud, false);
		Btn("RestartPrimary", ui.deathScreen.transform, ui.Restart);
		Btn("DeathToMenu", ui.deathScreen.transform, ui.LoadMenu);
		ui.levelSummary = Panel("LevelSummary", hud, false);
		ui.Credits = Panel("Credits", hud, false);
		EndHandler end = ui.Credits.AddComponent<EndHandler>();
		end._CreditPage = Panel("CreditPage", ui.Credits.transform, false);
		Btn("CreditsMenuPrimary", ui.Credits.transform, end.MenuClick);
		Btn("CreditsRoll", ui.Credits.transform, end.CreditClick);
		Btn("CreditsQuit", ui.Credits.transform, end.EndClick);
		// The lambda captures end, so closing passes its credit page.
		Btn("CloseCreditPage", end._CreditPage.transform, () => end.CloseCanvas(end._CreditPage));
		return ui;
	}

	/// <summary>The level summary's tally (on the HUD, always active) and its labels and buttons (in the summary panel).</summary>
	static void Summary(GameplayUI ui, SceneManager exit)
	{
		Transform panel = ui.levelSummary.transform;
		// The manager sits directly on the HUD, not in the hidden summary panel, so it stays
		// active.
		LevelSummaryManager summary = Ui<RectTransform>("LevelSummaryManager", ui.transform).gameObject.AddComponent<LevelSummaryManager>();
		Sound(summary.gameObject, "Tick");
		// Every public field whose type is exactly Text gets a new label in the panel, named
		// Summary followed by the field's name.
		foreach (FieldInfo f in typeof(LevelSummaryManager).GetFields())
			if (f.FieldType == typeof(Text))
				f.SetValue(summary, Label("Summary" + f.Name, panel));
		summary.expBar = ui.expBar;
		// Continue calls the exit's LoadLevel; both buttons start hidden.
		summary._continueButton = Btn("NextLevelPrimary", panel, exit.LoadLevel).gameObject;
		summary._exitButton = Btn("SummaryToMenu", panel, ui.LoadMenu).gameObject;
		summary._continueButton.SetActive(false);
		summary._exitButton.SetActive(false);
	}

	/// <summary>The settings page: key rebinding (keyboard page, controller page), sensitivity, InvertY.</summary>
	static HandleSettings Settings(Transform parent, GameplayUI ui)
	{
		GameObject panel = Panel("SettingsMenu", parent, false);
		Transform page = panel.transform;
		HandleSettings settings = panel.AddComponent<HandleSettings>();
		settings._PressKey = Label("PressKey", page, "Press a key").gameObject;
		settings._PressKey.SetActive(false);
		settings.InvertYButton = Btn("InvertY", page, settings.InvertY);
		settings._slider = Ui<Slider>("Sensitivity", page);
		settings._slider.minValue = 1;
		settings._slider.maxValue = 10;
		// The slider's value is not passed on; the handler is called with no argument.
		settings._slider.onValueChanged.AddListener(v => settings.OnValueChangedSelector());
		settings._keyboard = Panel("KeyboardPage", page, true);
		settings._controller = Panel("ControllerPage", page, false);
		// 18 binding slots, each with a label and a Bind button.
		settings._keys = new KeyCode[18];
		settings._middleLabels = new Text[18];
		for (int i = 0; i < 18; i++)
		{
			// A for loop shares one variable across passes, so without this copy every lambda
			// would see 18 and call AssignKey(18), past the end of both arrays.
			int slot = i;
			// Slots 0 to 8 go on the keyboard page and 9 to 17 on the controller page.
			Transform keys = (i < 9 ? settings._keyboard : settings._controller).transform;
			settings._middleLabels[i] = Label("Label" + i, keys);
			Btn("Bind" + i, keys, () => settings.AssignKey(slot));
		}
		Btn("KeyboardPrimary", page, () => settings.ChangePage(0));
		Btn("Controller", page, () => settings.ChangePage(1));
		// ui is null when the main menu builds this page.
		if (ui)
		{
			Btn("SettingsBack", page, ui.OpenControlSelector);
			Btn("SettingsResume", page, settings.ExitThisMenu);
		}
		return settings;
	}

	static void Orc(GameObject orc)
	{
		orc.tag = "Enemy";
		orc.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		Sound(orc, "OrcSounds");
		orc.AddComponent<ParentCollisionHandler>();
		WorkerHandler worker = orc.AddComponent<WorkerHandler>();
		// The NavMeshAgent is added and stored on the worker in one step.
		worker._agent = orc.AddComponent<NavMeshAgent>();
		worker.intialwait = 0;
		worker._thisObject = Obj("OrcModel", orc.transform);
		worker._thisObject.AddComponent<Animator>();
		GameObject part = Obj("OrcBody", worker._thisObject.transform, 0, 1, 0);
		part.AddComponent<BoxCollider>();
		// The hit box sits 1 up on the model and is marked as the Body area.
		part.AddComponent<GlobalColliderController>()._damageType = ParentCollisionHandler.DamageArea.Body;
		worker._ragDolledObject = Obj("OrcRagdoll", orc.transform);
		worker._ragDolledObject.AddComponent<Rigidbody>();
		// The ragdoll is marked as Body as well and starts switched off.
		worker._ragDolledObject.AddComponent<GlobalColliderController>()._damageType = ParentCollisionHandler.DamageArea.Body;
		worker._ragDolledObject.SetActive(false);
		worker._attackAnims = new[] { "Attack1", "Attack2", "Attack3" };
		worker.animationStrings = new[] { "HitBody", "HitHead", "HitCrotch", "HitLeg", "HitElectro" };
		// Empty arrays rather than null for the clips, sounds, forces and waypoints the worker
		// reads.
		worker._hits = new AnimationClip[0];
		worker.damaged = new AudioClip[0];
		worker.attack = new AudioClip[0];
		worker.generalSounds = new AudioClip[0];
		worker.die = new AudioClip[0];
		worker.ForceRec = new Vector3[0];
		worker._waypoints = new GameObject[0];
		worker.XP_Val = 5;
		// Each spawned orc refers to an ExpOrb prefab built by ExpOrb.
		worker.expOrb = Host.Prefab("ExpOrb", ExpOrb);
	}

	/// <summary>An experience orb: the pickup sits on a child, which destroys its parent.</summary>
	static void ExpOrb(GameObject root)
	{
		GameObject orb = Obj("Orb", root.transform);
		orb.AddComponent<SphereCollider>().isTrigger = true;
		orb.AddComponent<MeshRenderer>();
		// Sound adds the source to the orb itself, and its clip goes to the pickup.
		orb.AddComponent<PickupExp>().audioClip = Sound(orb, "ExpPickup").clip;
	}

	static void Pig(GameObject pig)
	{
		pig.tag = "Enemy";
		pig.AddComponent<SphereCollider>();
		pig.AddComponent<NavMeshAgent>();
		Sound(pig, "PigCharge");
		Obj("PigModel", pig.transform).AddComponent<SkinnedMeshRenderer>();
		PigHandler handler = pig.AddComponent<PigHandler>();
		handler._death = new AudioClip[0];
		// The explosion and the bacon and sausage pieces are prefabs built through Host.Prefab
		// callbacks.
		handler._explosion = Host.Prefab("PigExplosion", e => e.AddComponent<ParticleSystem>());
		GameObject pieces = Obj("PigSplosion", pig.transform);
		PigSplosion splosion = pieces.AddComponent<PigSplosion>();
		splosion._death = Sound(pieces, "PigDeath").clip;
		splosion.bacon = Host.Prefab("Bacon", b => b.AddComponent<Rigidbody>());
		splosion.sausage = Host.Prefab("Sausage", s => s.AddComponent<Rigidbody>());
	}

	// ---- building blocks --------------------------------------------------------------------------

	/// <summary>What every scene has: the click sound "menu_select", its music (if any) and the UI's event system.</summary>
	static AudioSource Essentials(string music)
	{
		// The click sound's object is named menu_select exactly.
		Sound(Obj("menu_select"), "MenuSelect");
		Obj("EventSystem").AddComponent<EventSystem>();
		// A named music source loops and starts on awake; with no name, null is returned.
		return music == null ? null : Sound(Obj(music), music, true);
	}

	static GameObject Cam(string name)
	{
		GameObject camera = Obj(name);
		// Every camera built here is tagged MainCamera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		return camera;
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// SetParent with false keeps local values, so the position set next is relative to the
		// parent, or the world position when there is none.
		if (parent)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Ui<T>(string name, Transform parent) where T : Component
	{
		// The object is created with a RectTransform, as UI objects need.
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent)
			go.transform.SetParent(parent, false);
		// For T RectTransform the existing component is returned; any other type is added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Ui<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Btn(string name, Transform parent, UnityAction click)
	{
		Image image = Ui<Image>(name, parent);
		Button button = image.gameObject.AddComponent<Button>();
		// The button's Image is its target graphic.
		button.targetGraphic = image;
		button.onClick.AddListener(click);
		return button;
	}

	/// <summary>A skill chain's buttons, Name1 to NameN, each toggling its tier; off looks faded.</summary>
	static Button[] Tiers(string name, int count, Transform parent, Action<int> toggle)
	{
		Button[] buttons = new Button[count];
		for (int i = 0; i < count; i++)
		{
			int tier = i;
			// tier is a per-pass copy for the same reason as in Settings, so Health1 calls
			// toggle(0) and Health3 calls toggle(2).
			buttons[i] = Btn(name + (i + 1), parent, () => toggle(tier));
			buttons[i].image.color = new Color32(255, 255, 255, 100);
		}
		return buttons;
	}

	static GameObject Panel(string name, Transform parent, bool active)
	{
		GameObject panel = Ui<Image>(name, parent).gameObject;
		panel.SetActive(active);
		return panel;
	}

	/// <summary>A volume slider inside its icon (the Image whose sprite shows on or off).</summary>
	static Slider Volume(string name, Transform parent, Action<Slider> changed)
	{
		// The slider is a child of an Image named after it, such as MusicSlider inside MusicIcon
		// for "Music".
		Slider slider = Ui<Slider>(name + "Slider", Ui<Image>(name + "Icon", parent).transform);
		// Volume starts full at 1.
		slider.value = 1;
		// The listener passes the slider itself, not the new value.
		slider.onValueChanged.AddListener(v => changed(slider));
		return slider;
	}

	static AudioSource Sound(GameObject go, string clip, bool loop = false)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// Each clip is new, named after the sound, and 1 second long.
		source.clip = new AudioClip { name = clip, length = 1 };
		// A looping sound also plays on awake; a one-shot sound does neither.
		source.loop = source.playOnAwake = loop;
		return source;
	}

	/// <summary>A pickup's trigger volume and sound; returns the sound's clip.</summary>
	static AudioClip Trigger(GameObject go)
	{
		go.AddComponent<BoxCollider>().isTrigger = true;
		// The clip is named after the object it belongs to.
		return Sound(go, go.name).clip;
	}

	static Sprite Spr(string name)
	{
		return new Sprite { name = name };
	}

	static T Off<T>(T behaviour) where T : Behaviour
	{
		// The same instance is returned, now disabled.
		behaviour.enabled = false;
		return behaviour;
	}
}
