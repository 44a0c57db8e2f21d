/*
 * Runs pickups, trigger volumes, randomisers, motion helpers, ragdoll and mesh tools, spawner
 * markers, cursor input and demo scripts through a scripted Unity host. Most tests load Level_1
 * through Level, which also runs one frame and caches the player and the GameplayUI. Others build
 * objects inside Host.Build and then advance time with Host.Frame or Host.Run. Many tests fire a
 * trigger first from an enemy-tagged collider and then from the player, often twice. This checks
 * that only the player counts and that a repeated touch adds nothing. Assertions read component
 * fields, PlayerPrefs, Debug.log and play counts after enough frames for destruction to take
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using O = UnityEngine.Object;
using DA = ParentCollisionHandler.DamageArea;

public class PickupTests : GameTest
{
	static GameObject Go(string n, params Type[] t) => new GameObject(n, t);
	static T Add<T>(string n) where T : Component => Go(n).AddComponent<T>();
	/// <summary>
	/// Returns the value the builder stored inside Host.Build, so callers rely on the lambda having
	/// run before Host.Build returns; otherwise the result stays default, which is null for
	/// components.
	/// </summary>
	static T Built<T>(Func<T> make) { T t = default(T); Host.Build(() => t = make()); return t; }
	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
	/// <summary>
	/// Calls Host.Trigger on g once per collider, in order. Hit(g, Orc(), P, P) therefore sends an
	/// enemy touch and then two player touches, which checks both the tag filter and that a second
	/// player touch has no extra effect.
	/// </summary>
	static void Hit(GameObject g, params Collider[] cs) { foreach (var c in cs) Host.Trigger(g, c); }
	/// <summary>
	/// Builds a new Enemy-tagged box collider on every call. Tests send it first, so any reaction
	/// to an enemy shows up in the state the player is later expected to change.
	/// </summary>
	static Collider Orc() { var g = Go("Orc", typeof(BoxCollider)); g.tag = "Enemy"; return g.GetComponent<Collider>(); }

	GameObject player; GameplayUI ui;
	/// <summary>
	/// Looks up the collider on the cached player each time, so Begin must have run first.
	/// </summary>
	Collider P => player.GetComponent<Collider>();
	/// <summary>
	/// Passing false lets a test change scene objects, such as SceneManager.preserveOnLoad, before
	/// Begin runs the level's first frame.
	/// </summary>
	void Level(bool start = true) { Host.LoadScene("Level_1"); if (start) Begin(); }
	/// <summary>
	/// Runs one frame before the lookups, then caches Player and the GameplayUI for the test's
	/// assertions.
	/// </summary>
	void Begin() { Host.Frame(); player = Obj("Player"); ui = Find<GameplayUI>(); }
	/// <summary>
	/// Reads and writes m_CurrentHealth on the player's vp_FPPlayerDamageHandler directly, without
	/// going through any damage or heal call.
	/// </summary>
	float Health { get => player.GetComponent<vp_FPPlayerDamageHandler>().m_CurrentHealth; set => player.GetComponent<vp_FPPlayerDamageHandler>().m_CurrentHealth = value; }

	/// <summary>
	/// An orb left alone stays at (-4,0,6). With the player moved to z 3, one frame pulls it 50/60
	/// along z, from 6 to about 5.167. After an enemy touch and two player touches, the orb plus
	/// the first 10-XP drop leave the bar at 0.75. The orb then hides its collider and renderer,
	/// and the player's AudioSource has played once.
	/// </summary>
	[Fact]
	public void J41_ExpOrb_DriftsWhenNear_FeedsBarOnce_ExpDropToo()
	{
		Level();
		var orb = Obj("ExpPickup").transform.Find("Orb").gameObject;
		GameObject drop = null;
		Host.Build(() =>
		{
			// Each drop is a Glow sphere parented to its own Drop object. drop keeps only the
			// first Glow, so Drop2 is never collected and must remove itself through
			// TimeTillDestroy 3.
			foreach (var n in new[] { "Drop", "Drop2" })
			{ var c = Go("Glow", typeof(SphereCollider)); c.transform.parent = Go(n).transform; var e = c.AddComponent<ExpDrop>(); e.XpAmount = 10; e.TimeTillDestroy = 3; drop = drop ?? c; }
		});
		Host.Run(0.5f);
		Assert.Equal(V(-4, 0, 6), orb.transform.position);
		player.transform.position = V(-4, 0, 3);
		Host.Frame();
		Assert.Equal(V(-4, 0, 6 - 50f / 60), orb.transform.position);
		Hit(orb, Orc(), P, P);
		Hit(drop, Orc(), P, P);
		Assert.Equal(0.75f, ui.expBar.fillAmount, 4);
		Assert.False(orb.GetComponent<Collider>().enabled || orb.GetComponent<Renderer>().enabled);
		Host.Frame();
		// Collecting the first drop removes its parent Drop, while the untouched Drop2 stays until
		// its timer runs out.
		Assert.Null(Obj("Drop"));
		Assert.NotNull(Obj("Drop2"));
		Assert.Equal(1, player.GetComponent<AudioSource>().playCount);
		// Four seconds passes the 3-second drop timer; by then the collected orb's ExpPickup is
		// also gone.
		Host.Run(4f);
		Assert.Null(Obj("ExpPickup"));
		Assert.Null(Obj("Drop2"));
	}

	/// <summary>
	/// Builds a pickup named type + "Bolt" with a box collider and an AudioSource. BoltType selects
	/// the bolt kind, and _objects lists extra objects tied to the pickup; here Glow, which is
	/// later seen destroyed.
	/// </summary>
	GameObject BoltPickup(string type, params GameObject[] objects) => Built(() =>
	{ var b = Go(type + "Bolt", typeof(BoxCollider), typeof(AudioSource)); var p = b.AddComponent<PickupBolt>(); p.BoltType = type; p._objects = objects; return b; });

	/// <summary>
	/// The level sets thunderBoltLevel 2 and magicBoltLevel 1. The three pickups together then give
	/// flame 5, thunder 15 and magic 10. These counts appear in LevelSystem and in ui.boltCounts,
	/// where slot 0 stays 0. Every bolt background is shown, and the thunder count is saved to
	/// PlayerPrefs.
	/// </summary>
	[Fact]
	public void J42_Bolts_ScaledCountPerType_SlotShown_Saved_SuperBow()
	{
		Level();
		var lm = Find<LevelUpMenu>(); lm.thunderBoltLevel = 2; lm.magicBoltLevel = 1;
		// Thunder uses BoltType "Bolt", so its object is named BoltBolt; the scene's own flame
		// object is BoltPickup.
		GameObject thunder = BoltPickup("Bolt", Go("Glow")), magic = BoltPickup("Magic"), super = BoltPickup("Super");
		Host.Frame();
		Hit(Obj("BoltPickup"), Orc(), P, P); Hit(thunder, P); Hit(magic, P);
		Assert.Equal(new[] { 0, 5, 15, 10 }, ui.boltCounts);
		Assert.Equal(new[] { 5, 15, 10 }, new[] { LevelSystem.FlameBoltCount, LevelSystem.ThunderBoltCount, LevelSystem.MagicBoltCount });
		Assert.All(ui.boltBgs, b => Assert.True(b.gameObject.activeSelf));
		Assert.Equal(15, PlayerPrefs.GetInt("ThunderBoltCount"));
		Assert.Equal("\u221E", ui.boltCount.text);
		Host.Frame();
		Assert.Null(Obj("Glow"));
		// The Super pickup drops the bow's ProjectileFiringRate to 0.01; after a further 21
		// seconds of run time it is back at 0.8.
		Hit(super, P);
		Host.Frame();
		var bow = Find<vp_FPWeaponShooter>();
		Assert.Equal(0.01f, bow.ProjectileFiringRate);
		Host.Run(4f);
		// Collected pickups are destroyed within 4 seconds of collection.
		Assert.Null(Obj("BoltPickup")); Assert.Null(Obj("MagicBolt"));
		Host.Run(17f);
		Assert.Equal(0.8f, bow.ProjectileFiringRate, 4);
	}

	/// <summary>
	/// At playerHealthLevel 1, the pickup ignores a player at full health and stays visible. At 40
	/// health it heals the player to 90. A fill of 0.9 at 90 health means the bar measures against
	/// 100. The enemy touch and the second player touch add nothing.
	/// </summary>
	[Fact]
	public void J43_Health_HealsScaledBelowMax_NotAtMax_BarFollows()
	{
		Level();
		Find<LevelUpMenu>().playerHealthLevel = 1;
		var pick = Obj("HealthPickup");
		Hit(pick, P);
		Host.Run(5f);
		Assert.True(pick && pick.GetComponent<Renderer>().enabled);
		Health = 40;
		Hit(pick, Orc(), P, P);
		Assert.Equal(90f, Health);
		Assert.Equal(0.9f, ui.healthBar.fillAmount, 4);
		Assert.False(pick.GetComponent<Renderer>().enabled);
		Host.Run(4f);
		Assert.Null(Obj("HealthPickup"));
	}

	/// <summary>
	/// Neither the dropped key (a copy of KeyDrop.key) nor the gate's KeyPickup reacts to an enemy.
	/// After player touches on both, the player carries the key and the HUD shows _keysImages[1].
	/// The key, the pickup and the Lock-tagged padlock are gone, and the Gate-tagged animator has
	/// Open set.
	/// </summary>
	[Fact]
	public void J44_Keys_PlayerCarriesKey_KeyPickupOpensGate()
	{
		Level();
		var key = O.Instantiate(Find<KeyDrop>().key);
		GameObject lk = null, gate = null, pick = null;
		// The padlock and gate get only tags, with no references wired to the pickup, yet both
		// respond, so the reaction depends on the Lock and Gate tags.
		Host.Build(() => { lk = Go("Padlock"); lk.tag = "Lock"; gate = Go("Gate", typeof(Animator)); gate.tag = "Gate"; pick = Go("GateKey", typeof(BoxCollider), typeof(KeyPickup)); });
		Host.Frame();
		Hit(key, Orc()); Hit(pick, Orc());
		Host.Frame();
		var open = gate.GetComponent<Animator>();
		Assert.True(key && pick && lk && !ui.CarryingKey && !open.GetBool("Open"));
		Hit(key, P); Hit(pick, P);
		Host.Frame();
		Assert.True(ui.CarryingKey);
		Assert.Same(ui._keysImages[1], ui._key.sprite);
		Assert.True(key == null && pick == null && lk == null && open.GetBool("Open"));
	}

	/// <summary>
	/// Collecting Orc_Sword saves WepUnlocked 2, shows _sprites[1] and plays the player's sound
	/// once. It also removes the scene's AxePickup while the Sword pickup stays. Collecting Sword
	/// then shows _sprites[2] and removes that pickup.
	/// </summary>
	[Fact]
	public void J45_Weapons_TierUnlocked_HudSprite_LowerPickupsVanish()
	{
		Level();
		var w = new List<GameObject>();
		Host.Build(() => { foreach (var t in new[] { WeaponPickupManager.WeaponTypes.Orc_Sword, WeaponPickupManager.WeaponTypes.Sword }) { var p = Go(t + "", typeof(BoxCollider)); p.AddComponent<WeaponPickupManager>()._wepType = t; w.Add(p); } });
		Host.Run(0.5f);
		Hit(w[0], Orc());
		Host.Frame();
		Assert.True(Obj("AxePickup") && w[0] && w[1]);
		Hit(w[0], P);
		Host.Frame(); Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("WepUnlocked"));
		Assert.Same(ui._sprites[1], ui._weaponHud.sprite);
		Assert.Equal(1, player.GetComponent<AudioSource>().playCount);
		Assert.Null(Obj("AxePickup")); Assert.NotNull(w[1]);
		Hit(w[1], P);
		Host.Frame();
		Assert.Same(ui._sprites[2], ui._weaponHud.sprite);
		Assert.True(w[1] == null);
	}

	/// <summary>
	/// With a save holding WepUnlocked 1, a reload shows AxePickup present right after load but
	/// gone within 0.1 seconds, with the HUD on _sprites[0].
	/// </summary>
	[Fact]
	public void J45_Weapons_UnlockedInSave_PickupGoneAtLevelStart()
	{
		Level();
		PlayerPrefs.SetInt("WepUnlocked", 1);
		// WriteDetailsToFile is called so that the unlock survives the reload.
		Find<OrcSlayerSaveSystem>().WriteDetailsToFile();
		Level();
		Assert.NotNull(Obj("AxePickup"));
		Host.Run(0.1f);
		Assert.Null(Obj("AxePickup"));
		Assert.Same(ui._sprites[0], ui._weaponHud.sprite);
	}

	/// <summary>
	/// Three kills set KeyDropBossReady; two do not. An enemy at the exit is ignored. The player
	/// opens the level summary, not the credits, and time pauses at scale 0. LoadLevel restores
	/// scale 1 and plays the menu_select click once. A frame later Level_2 is loaded, LevelTime is
	/// reset and Keep is carried over.
	/// </summary>
	[Fact]
	public void J46_Exit_KillTargetReadiesBoss_PlayerGetsSummary_LoadLevelGoesOn()
	{
		Level(false);
		// preserveOnLoad is set before Begin runs the level's first frame.
		var exit = Find<SceneManager>(); exit.preserveOnLoad = new[] { Go("Keep") };
		Begin();
		ui.IncreaseKillCount(2); Host.Frame();
		Assert.False(ui.KeyDropBossReady);
		ui.IncreaseKillCount(1); Host.Frame();
		Assert.True(ui.KeyDropBossReady);
		Hit(exit.gameObject, Orc());
		Assert.False(ui.levelSummary.activeSelf);
		Hit(exit.gameObject, P);
		Assert.True(ui.levelSummary.activeSelf && !ui.Credits.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		var click = Obj("menu_select").GetComponent<AudioSource>(); int n = click.playCount;
		exit.LoadLevel();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(n + 1, click.playCount);
		Host.Frame();
		Assert.Equal("Level_2", Application.loadedLevelName);
		Assert.Equal(0f, LevelSystem.LevelTime);
		Assert.NotNull(Obj("Keep"));
	}

	/// <summary>
	/// With ignore set, the exit shows nothing. With levelToLoad -1 it shows Credits instead of the
	/// summary and leaves Time.timeScale at 1.
	/// </summary>
	[Fact]
	public void J46_Exit_FinalShowsCredits_IgnoredDoesNothing()
	{
		Level();
		var exit = Find<SceneManager>();
		exit.ignore = true;
		Hit(exit.gameObject, P);
		Assert.False(ui.levelSummary.activeSelf || ui.Credits.activeSelf);
		exit.ignore = false; exit.levelToLoad = -1;
		Hit(exit.gameObject, P);
		Assert.True(ui.Credits.activeSelf && !ui.levelSummary.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// At start, Counter and Necro hide their renderers, the switch's collider becomes a trigger
	/// and the unlinked LevelTrigger logs a warning. Enemy touches change nothing. Player touches
	/// have these effects: Counter, touched twice, shows "2". Necro destroys off, activates on and
	/// plays its clip on Choir. The arena destroys the old spawner and activates the new one and
	/// the lock; it also starts lerping and switches MainMusic to its clip. The switch activates
	/// the bridge and removes itself.
	/// </summary>
	[Fact]
	public void J47_TriggerVolumes_ActForPlayerAlone()
	{
		Level();
		Text count = null; LevelTrigger counter = null, unlinked = null; NecroArea necro = null; Level_5_ArenaHandler arena = null; SwitchObjectOn sw = null;
		GameObject old = Go("OldSpawner"), fresh = Go("NewSpawner"), off = Go("DoorOff"), on = Go("DoorOn"), bridge = Go("Bridge"), lk = Go("ArenaLock");
		AudioSource src = Add<AudioSource>("Choir"), main = Add<AudioSource>("MainMusic"); AudioClip necroClip = new AudioClip(), arenaClip = new AudioClip(), calm = main.clip = new AudioClip();
		foreach (var g in new[] { fresh, on, lk }) g.SetActive(false);
		Host.Build(() =>
		{
			count = Go("Count", typeof(RectTransform)).AddComponent<Text>();
			counter = Go("Counter", typeof(BoxCollider), typeof(MeshRenderer)).AddComponent<LevelTrigger>(); counter._linkToText = count;
			unlinked = Go("Unlinked", typeof(BoxCollider)).AddComponent<LevelTrigger>();
			necro = Go("Necro", typeof(BoxCollider), typeof(MeshRenderer)).AddComponent<NecroArea>();
			// Null entries must be tolerated, since the non-null objects in both arrays are still
			// switched.
			necro._source = src; necro._clip = necroClip; necro.GamEObjectsToSwitchOff = new[] { off, null }; necro.GameObjectsToSwitchOn = new[] { on, null };
			arena = Go("Arena", typeof(BoxCollider)).AddComponent<Level_5_ArenaHandler>();
			arena._clip = arenaClip; arena._ArenaLock = lk; arena.SpwanersToDestroy = new[] { old }; arena.SpawnersToActivate = new[] { fresh, null };
			sw = Go("Switch", typeof(BoxCollider)).AddComponent<SwitchObjectOn>(); sw.Object_To_Switch_On = bridge;
		});
		Host.Frame();
		Assert.Equal("0", count.text);
		Assert.False(counter.GetComponent<Renderer>().enabled || necro.GetComponent<Renderer>().enabled || bridge.activeSelf);
		Assert.True(sw.GetComponent<Collider>().isTrigger);
		Assert.Contains("Counter link not setup", Debug.log);
		var orc = Orc();
		foreach (var g in new Component[] { counter, unlinked, necro, arena, sw }) Hit(g.gameObject, orc);
		Host.Frame();
		Assert.Equal("0", count.text);
		Assert.True(off && !on.activeSelf && !src.isPlaying && old && !fresh.activeSelf && !lk.activeSelf && !bridge.activeSelf && sw);
		Assert.True(main.clip == calm && !main.isPlaying);
		foreach (var g in new Component[] { counter, counter, unlinked, necro, arena, sw }) Hit(g.gameObject, P);
		Host.Frame();
		Assert.Equal("2", count.text);
		Assert.True(off == null && on.activeSelf && src.isPlaying && src.clip == necroClip);
		Assert.True(old == null && fresh.activeSelf && lk.activeSelf && arena.LerpingIsGo && main.clip == arenaClip && main.isPlaying);
		Assert.True(bridge.activeSelf && sw == null);
	}

	/// <summary>
	/// The net at y -20 records the player's start point (1,0,2). At y -119 the player is left
	/// alone, while at -121 they are sent back, so the return threshold lies between 99 and 101
	/// units below the net.
	/// </summary>
	[Fact]
	public void J47_SafetyNet_ReturnsPlayerOnlyFarBelowNet()
	{
		Level();
		player.transform.position = V(1, 0, 2);
		Host.Build(() => Add<SafetyNet>("Net").transform.position = V(0, -20, 0));
		Host.Frame();
		player.transform.position = V(5, -119, 5); Host.Frame();
		Assert.Equal(V(5, -119, 5), player.transform.position);
		player.transform.position = V(5, -121, 5); Host.Frame();
		Assert.Equal(V(1, 0, 2), player.transform.position);
	}

	/// <summary>
	/// Terms use ## for a line break, ^ for a comma and @ for an apostrophe, and the starting text
	/// is converted too. Entering twice still shows the term once. Another tooltip's Exit leaves it
	/// in place, while the hovered tooltip's Exit restores the Upgrade.Description default. An
	/// unknown term such as Upgrade.Ice is shown as its key.
	/// </summary>
	[Fact]
	public void J48_Tooltip_HoverShowsTerm_MarkersReplaced_LeaveShowsDefault()
	{
		ToolTipGen fire = null, ice = null; Text text = null;
		Host.Build(() =>
		{
			var box = Go("Description", typeof(RectTransform)); text = box.AddComponent<Text>(); text.text = "Pick a skill##then press^ok";
			var loc = box.AddComponent<I2.Loc.Localize>();
			loc.Terms.Add(new I2.Loc.Localize.TermText("Upgrade.Description", "Hover@s over a skill##to learn"));
			loc.Terms.Add(new I2.Loc.Localize.TermText("Upgrade.Fire", "Burns^ slows##Orc@s hate it"));
			fire = Add<ToolTipGen>("Fire"); fire._loc = loc; fire.Term = "Upgrade.Fire";
			ice = Add<ToolTipGen>("Ice"); ice._loc = loc; ice.Term = "Upgrade.Ice";
		});
		Host.Frame();
		Assert.Equal("Pick a skill\nthen press,ok", text.text);
		fire.Enter(); fire.Enter();
		Assert.Equal("Burns, slows\nOrc's hate it", text.text);
		ice.Exit();
		Assert.Equal("Burns, slows\nOrc's hate it", text.text);
		fire.Exit();
		Assert.Equal("Hover's over a skill\nto learn", text.text);
		ice.Enter();
		Assert.Equal("Upgrade.Ice", text.text);
	}

	/// <summary>
	/// Every name appears exactly once in the '|'-joined text, which ends with a trailing '|'. With
	/// one choice per list, the body and clothes materials fill the renderer's two slots in that
	/// order.
	/// </summary>
	[Fact]
	public void J49_Randomisers_ShuffleNames_PickMaterials()
	{
		string[] names = { "Grug", "Snarl", "Mok", "Ugg" };
		Material body = new Material(), cloth = new Material();
		RandomiseName rn = null; RandomiseMaterials rm = null;
		Host.Build(() =>
		{
			rn = Add<RandomiseName>("Names"); rn._array = (string[])names.Clone(); rn._text = Go("T", typeof(RectTransform)).AddComponent<Text>();
			rm = Add<RandomiseMaterials>("Orc"); rm.RandomMatBody = new[] { body }; rm.RandomMatClothes = new[] { cloth }; rm.MainRend = rm.gameObject.AddComponent<SkinnedMeshRenderer>();
		});
		Host.Frame();
		Assert.Equal(names.OrderBy(n => n), rn._text.text.TrimEnd('|').Split('|').OrderBy(n => n));
		Assert.EndsWith("|", rn._text.text);
		Assert.Equal(new[] { body, cloth }, rm.MainRend.materials);
	}

	/// <summary>
	/// With no clothes materials, the second slot stays null and the body slot gets one of the two
	/// body materials. RagDolRend is filled even though MainRend is never set.
	/// </summary>
	[Fact]
	public void J49_RandomiseMaterials_NoClothes_LeavesSlotEmpty_NoMainRenderer_Skipped()
	{
		Material a = new Material(), b = new Material();
		var rm = Built(() => { var r = Add<RandomiseMaterials>("Orc"); r.RandomMatBody = new[] { a, b }; r.RandomMatClothes = new Material[0]; r.RagDolRend = r.gameObject.AddComponent<MeshRenderer>(); return r; });
		Host.Frame();
		var m = rm.RagDolRend.materials;
		Assert.True(m.Length == 2 && (m[0] == a || m[0] == b) && m[1] == null);
	}

	/// <summary>
	/// There are fifteen scenes, L0 to L14, with index 7 named Trans_7, and each spawns 300 orcs.
	/// In L5 and Trans_7 no orc swaps its sword for a torch. L6 must have between 1 and 60 torch
	/// bearers, a random share of the 300.
	/// </summary>
	[Fact]
	public void J49_RandomiseWeapons_OnlyPastLevel5_TransPast13()
	{
		Action orcs = () => { for (int i = 0; i < 300; i++) { var w = Add<RandomiseWeapons>("Orc"); w._sword = Go("Sword"); w._torch = Go("Torch"); w._torch.SetActive(false); } };
		Host.SetScenes(Enumerable.Range(0, 15).Select(i => ((i == 7 ? "Trans_" : "L") + i, orcs)).ToArray());
		Func<string, int> torches = n => { Load(n); return O.FindObjectsOfType<RandomiseWeapons>().Count(w => w._torch.activeSelf && !w._sword.activeSelf); };
		Assert.Equal(0, torches("L5"));
		Assert.Equal(0, torches("Trans_7"));
		Assert.InRange(torches("L6"), 1, 60);
	}

	/// <summary>
	/// With speed 10, the spinner reaches 30 degrees after three frames, so it turns 10 degrees per
	/// frame. A lighting control with its player at (0,0,-5) ends up facing back toward it, while
	/// one without a player keeps the identity rotation. CubeGen yields 220 MeshFilters, including
	/// a 10-by-10 grid where i 37 gives (3,0,7).
	/// </summary>
	[Fact]
	public void J50_MotionHelpers_Rotate_Lock_Look_Grid()
	{
		MK_RotateObject rot = null; LockToZero lk = null; DemoLightingControls light = null, idle = null;
		Host.Build(() =>
		{
			rot = Add<MK_RotateObject>("Spin"); rot.speed = 10;
			lk = Add<LockToZero>("Pinned"); lk.transform.position = V(1, 2, 3);
			light = Add<DemoLightingControls>("Light"); light.player = Go("P").transform; light.player.position = V(0, 0, -5);
			idle = Add<DemoLightingControls>("Idle");
			Add<CubeGen>("Gen");
		});
		Host.Frame();
		// Zeroing the position after the first frame checks that the lock restores the position
		// recorded at start.
		lk.transform.position = Vector3.zero;
		Host.Frame(); Host.Frame();
		Assert.Equal(30f, rot.transform.eulerAngles.y, 2);
		Assert.Equal(V(1, 2, 3), lk.transform.position);
		Assert.True(Vector3.Distance(Vector3.back, light.transform.forward) < 1e-3f);
		Assert.Equal(Quaternion.identity, idle.transform.rotation);
		var cubes = O.FindObjectsOfType<MeshFilter>().Select(m => m.transform.position).ToList();
		Assert.Equal(220, cubes.Count);
		for (int i = 0; i < 100; i++) Assert.Contains(V(i / 10, 0, i % 10), cubes);
	}

	/// <summary>
	/// A four-vertex mesh with six indices forms two triangles, so ExplodePart makes Triangle 0 and
	/// Triangle 1. Each piece is a three-vertex mesh with a Rigidbody, the original material and
	/// the part's position. The skinned renderer is hidden at once. The part is destroyed within 1
	/// second, and the pieces within a further 10.
	/// </summary>
	[Fact]
	public void J51_ExplodePart_OnePiecePerTriangle_PartGone()
	{
		Material skin = new Material();
		var part = Built(() =>
		{
			var s = Add<SplitMeshIntoTriangles>("Leg"); s.transform.position = V(2, 0, 0);
			s.gameObject.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[4], normals = new Vector3[4], uv = new Vector2[4], triangles = new[] { 0, 1, 2, 2, 1, 3 } };
			s.gameObject.AddComponent<SkinnedMeshRenderer>().materials = new[] { skin };
			return s;
		});
		Host.Frame();
		part.ExplodePart();
		var pieces = O.FindObjectsOfType<MeshRenderer>();
		Assert.Equal(new[] { "Triangle 0", "Triangle 1" }, pieces.Select(p => p.name).OrderBy(n => n));
		Assert.All(pieces, p => Assert.True(p.material == skin && p.transform.position == V(2, 0, 0) && p.GetComponent<MeshFilter>().mesh.vertices.Length == 3 && p.GetComponent<Rigidbody>()));
		Assert.False(part.GetComponent<SkinnedMeshRenderer>().enabled);
		Host.Run(1f);
		Assert.True(part == null);
		Assert.Equal(2, O.FindObjectsOfType<MeshRenderer>().Length);
		Host.Run(10f);
		Assert.Empty(O.FindObjectsOfType<MeshRenderer>());
	}

	/// <summary>
	/// RagdollScript starts with every body kinematic; Space frees both the root and Arm and
	/// disables the Animator. RemoveRigidsAndJoints strips bodies and joints from itself and its
	/// children, logs a message and removes itself. DemoRemovePhysics on a resting body removes its
	/// Rigidbody and Collider, while a moving one keeps them. Within 3 seconds the resting one's
	/// root is gone.
	/// </summary>
	[Fact]
	public void J51_Ragdolls_SpaceFreesBody_StripAndSleepRemovePhysics()
	{
		RagdollScript rag = null; RemoveRigidsAndJoints strip = null; DemoRemovePhysics still = null, moving = null;
		Host.Build(() =>
		{
			rag = Add<RagdollScript>("Rag"); rag.gameObject.AddComponent<Animator>(); rag.gameObject.AddComponent<Rigidbody>();
			Go("Arm", typeof(Rigidbody)).transform.parent = rag.transform;
			strip = Add<RemoveRigidsAndJoints>("Strip"); strip.gameObject.AddComponent<Rigidbody>();
			Go("Limb", typeof(Rigidbody), typeof(CharacterJoint)).transform.parent = strip.transform;
			foreach (var n in new[] { "Still", "Moving" })
			{
				var p = Go(n, typeof(Rigidbody), typeof(BoxCollider)); p.transform.parent = Go(n + "Root").transform;
				var d = p.AddComponent<DemoRemovePhysics>(); if (n == "Still") still = d; else { moving = d; p.GetComponent<Rigidbody>().velocity = Vector3.up; }
			}
		});
		Host.Frame();
		Assert.All(rag.GetComponentsInChildren<Rigidbody>(), r => Assert.True(r.isKinematic));
		Assert.Empty(strip.gameObject.GetComponentsInChildren<Rigidbody>());
		Assert.Empty(strip.gameObject.GetComponentsInChildren<CharacterJoint>());
		Assert.True(strip == null);
		Assert.Contains("Rigidbodies and Character Joints deleted!", Debug.log);
		Assert.True(still == null && still.gameObject.GetComponent<Rigidbody>() == null && still.gameObject.GetComponent<Collider>() == null);
		Assert.True(moving && moving.GetComponent<Rigidbody>());
		Host.Press(KeyCode.Space); Host.Frame();
		Assert.Equal(2, rag.GetComponentsInChildren<Rigidbody>().Count(r => !r.isKinematic));
		Assert.False(rag.GetComponent<Animator>().enabled);
		Host.Run(3f);
		Assert.Null(Obj("StillRoot"));
		Assert.NotNull(Obj("MovingRoot"));
	}

	/// <summary>
	/// The bones form one nested chain from Hips to Tail under the orc. Each named bone ends with
	/// exactly one collider and one GlobalColliderController holding the area from the table.
	/// RightFoot's existing sphere is replaced by a 0.2 box. Head gets a 0.5 sphere and Spine1 a
	/// 0.6 box. The arms get x-axis capsules of height 1, offset by ±0.5 along x, and LeftLeg a
	/// y-axis capsule of height 0.6. Tail is skipped, and the root's collider, controller and the
	/// component itself are removed.
	/// </summary>
	[Fact]
	public void J52_OrcDefaultColliders_AreaPerNamedBone_RemovesItself()
	{
		var A = new Dictionary<string, DA> { ["Hips"] = DA.Crotch, ["Spine1"] = DA.Body, ["Head"] = DA.Head, ["LeftArm"] = DA.ArmLeft, ["RightArm"] = DA.ArmRight,
			["LeftLeg"] = DA.FootLeft, ["RightFoot"] = DA.FootRight };
		var orc = Built(() =>
		{
			var o = Add<OrcDefaultColliders>("Orc"); o.gameObject.AddComponent<BoxCollider>(); o.gameObject.AddComponent<GlobalColliderController>();
			Transform t = o.transform;
			// Each bone becomes the parent of the next, so the named bones are found at any depth
			// rather than only as direct children.
			foreach (var b in A.Keys.Append("Tail")) { var g = Go("Character1_" + b); g.transform.parent = t; t = g.transform; }
			Obj("Character1_RightFoot").AddComponent<SphereCollider>();
			return o;
		});
		Host.Frame();
		Func<string, Collider> col = b => Obj("Character1_" + b).GetComponents<Collider>().Single();
		Assert.True(orc == null && Obj("Orc").GetComponent<Collider>() == null && Obj("Orc").GetComponent<GlobalColliderController>() == null);
		Assert.Null(Obj("Character1_Tail").GetComponent<Collider>());
		foreach (var a in A) Assert.Equal(a.Value, Obj("Character1_" + a.Key).GetComponents<GlobalColliderController>().Single()._damageType);
		Assert.Equal(0.5f, ((SphereCollider)col("Head")).radius, 4);
		Assert.Equal(V(.6f, .6f, .6f), ((BoxCollider)col("Spine1")).size);
		Assert.Equal(V(.2f, .2f, .2f), ((BoxCollider)col("RightFoot")).size);
		CapsuleCollider la = (CapsuleCollider)col("LeftArm"), ra = (CapsuleCollider)col("RightArm"), ll = (CapsuleCollider)col("LeftLeg");
		Assert.True(la.direction == 0 && la.height == 1f && la.center.x == -.5f && ra.center.x == .5f);
		Assert.True(ll.direction == 1 && ll.height == .6f && ll.center == Vector3.zero);
		Assert.Contains("Default Orc Collider Setup Complete!", Debug.log);
	}

	/// <summary>
	/// Builds a spawner at (10,0,20) with xRange 3, zRange 5 and radius 4, and puts a Hud_Manager
	/// under a Player object. It optionally adds an empty Markers child and a Port model. The cube
	/// and sphere prefabs serve as marker templates.
	/// </summary>
	static SpawnerDisplay Spawner(SpawnerType type, bool model = true, bool markers = true)
	{
		GameObject cube = Host.Prefab("Cube"), sphere = Host.Prefab("Sphere");
		return Built(() =>
		{
			Add<Hud_Manager>("Hud").transform.parent = Go("Player").transform;
			var go = Go("Spawner"); go.transform.position = V(10, 0, 20);
			var os = go.AddComponent<OrcSpawner>(); os.type = type; os.xRange = 3; os.zRange = 5; os.radius = 4;
			var d = go.AddComponent<SpawnerDisplay>(); d.cubeMarker = cube; d.sphereMarker = sphere;
			if (markers) Go("Markers").transform.parent = go.transform;
			if (model) (d._spawnerModel = Go("Port")).transform.parent = go.transform;
			return d;
		});
	}
	/// <summary>
	/// Finds the single direct child named Markers; Single throws if a rebuild left none or two.
	/// </summary>
	static Transform Markers(SpawnerDisplay d) => d.transform.Cast<Transform>().Single(t => t.name == "Markers");

	/// <summary>
	/// Rect markers sit at x 10±3 and z 20±5: (7,0,20), (13,0,20), (10,0,15), (10,0,25). Their
	/// lengths span the other axis, 10 = 2×5 and 6 = 2×3. The model is scaled to the radius 4 and
	/// lowered to y -1.8. An unchanged spawner keeps the same Markers object, while zRange 2
	/// replaces it and moves the third marker to z 18.
	/// </summary>
	[Fact]
	public void J52_SpawnerDisplay_RectMarkers_RebuiltOnlyOnChange()
	{
		var d = Spawner(SpawnerType.rect);
		Host.Frame();
		var m = Markers(d);
		Assert.Equal(new[] { V(7, 0, 20), V(13, 0, 20), V(10, 0, 15), V(10, 0, 25) }, m.Cast<Transform>().Select(t => t.position));
		Assert.Equal(V(.1f, .1f, 10), m.GetChild(0).localScale);
		Assert.Equal(V(6, .1f, .1f), m.GetChild(3).localScale);
		Assert.Equal(V(4, 4, 4), d._spawnerModel.transform.localScale);
		Assert.Equal(V(10, -1.8f, 20), d._spawnerModel.transform.position);
		Host.Frame();
		Assert.Same(m, Markers(d));
		d.GetComponent<OrcSpawner>().zRange = 2;
		Host.Frame();
		Assert.True(m == null);
		Assert.Equal(V(10, 0, 18), Markers(d).GetChild(2).position);
	}

	/// <summary>
	/// With no model set, an OrcPort clone is loaded and parented to the spawner. The circle uses
	/// 90 markers at distance 4, the first at +z, (10,0,24). Radius 2 rebuilds them, with the first
	/// at (10,0,22), and rescales the model to 2.
	/// </summary>
	[Fact]
	public void J52_SpawnerDisplay_CircleMarkers_NoModel_LoadsPort_RebuiltOnRadius()
	{
		var d = Spawner(SpawnerType.circle, false);
		Host.Frame();
		var m = Markers(d);
		Assert.Equal("OrcPort(Clone)", d._spawnerModel.name);
		Assert.Same(d.transform, d._spawnerModel.transform.parent);
		Assert.Equal(90, m.childCount);
		Assert.All(m.Cast<Transform>(), t => Assert.Equal(4f, Vector3.Distance(t.position, V(10, 0, 20)), 3));
		Assert.Equal(V(10, 0, 24), m.GetChild(0).position);
		Host.Frame();
		Assert.Same(m, Markers(d));
		d.GetComponent<OrcSpawner>().radius = 2;
		Host.Frame();
		Assert.True(m == null);
		Assert.Equal(V(10, 0, 22), Markers(d).GetChild(0).position);
		Assert.Equal(V(2, 2, 2), d._spawnerModel.transform.localScale);
	}

	/// <summary>
	/// Without a preset Markers child or model, the display still parents the loaded model and
	/// builds four rect markers.
	/// </summary>
	[Fact]
	public void J52_SpawnerDisplay_FreshSpawner_KeepsLoadedModel()
	{
		var d = Spawner(SpawnerType.rect, false, false);
		Host.Frame();
		Assert.Same(d.transform, d._spawnerModel.transform.parent);
		Assert.Equal(4, Markers(d).childCount);
	}

	/// <summary>
	/// Switching the type to circle and back rebuilds the markers each time, giving 90 and then 4.
	/// </summary>
	[Fact]
	public void J52_SpawnerDisplay_ShapeSwitchedBack_RebuildsMarkers()
	{
		var d = Spawner(SpawnerType.rect);
		var os = d.GetComponent<OrcSpawner>();
		Host.Frame();
		os.type = SpawnerType.circle; Host.Frame();
		Assert.Equal(90, Markers(d).childCount);
		os.type = SpawnerType.rect; Host.Frame();
		Assert.Equal(4, Markers(d).childCount);
	}

	/// <summary>
	/// Places a button at a screen point, with an Image to be hit, and a click handler that
	/// increments clicks[i].
	/// </summary>
	static void UiButton(string name, Vector3 screen, int[] clicks, int i)
	{
		var go = Go(name, typeof(RectTransform), typeof(Image)); go.transform.position = screen;
		go.AddComponent<Button>().onClick.AddListener(() => clicks[i]++);
	}

	/// <summary>
	/// Buttons sit at 960 + x, 540 + y of the hands' positions, so HandA at x 100 is over Play
	/// (1060) and HandB at x -300 is over Quit (660). The third cursor, at the origin, is over
	/// nothing. Holding Fire1 for two frames clicks each button once, and Quit's Text child does
	/// not block its click. After release, HandA moves to (-860,-440), over Far at (100,100), and
	/// one press clicks Far and Quit.
	/// </summary>
	[Fact]
	public void J53_Cursors_Fire1Down_SubmitsUnderEachCursor_Once()
	{
		int[] clicks = new int[3];
		GameObject a = null, b = null;
		Host.Build(() =>
		{
			Go("Cam", typeof(Camera)).tag = "MainCamera";
			UiButton("Play", V(1060, 540, 0), clicks, 0);
			UiButton("Quit", V(660, 540, 0), clicks, 1);
			Go("Label", typeof(RectTransform), typeof(Text)).transform.SetParent(Obj("Quit").transform, false);
			UiButton("Far", V(100, 100, 0), clicks, 2);
			(a = Go("HandA")).transform.position = V(100, 0, 5);
			(b = Go("HandB")).transform.position = V(-300, 0, 5);
			var es = Add<UnityEngine.EventSystems.EventSystem>("Events");
			var m = es.gameObject.AddComponent<CursorInputModule>(); m.eventSystem = es; m.cursorObjects = new List<GameObject> { a, b, Go("Nowhere") };
		});
		Host.Frame();
		Assert.Equal(new[] { 0, 0, 0 }, clicks);
		Host.HoldButtons("Fire1"); Host.Frame(); Host.Frame();
		Assert.Equal(new[] { 1, 1, 0 }, clicks);
		Host.HoldButtons(); Host.Frame();
		a.transform.position = V(-860, -440, 5);
		Host.PressButton("Fire1"); Host.Frame();
		Assert.Equal(new[] { 1, 2, 1 }, clicks);
	}

	/// <summary>
	/// With no cursor objects set, the module logs one error, and by the next frame the Events
	/// object is gone.
	/// </summary>
	[Fact]
	public void J53_Cursors_Unset_LogsError_RemovesItself()
	{
		Host.Build(() => Add<UnityEngine.EventSystems.EventSystem>("Events").gameObject.AddComponent<CursorInputModule>());
		Host.Frame();
		Assert.Equal(new[] { "Set the game objects in the cursor module." }, Debug.errors);
		Host.Frame();
		Assert.Null(Obj("Events"));
		Debug.errors.Clear();
	}

	/// <summary>
	/// The mouse is placed 735 pixels from the top of a 1080-high screen, since Input.mousePosition
	/// counts from the bottom. A click at 2.8 seconds does not reload. After 3.1 seconds a click
	/// reloads Arena, which runs its builder a second time.
	/// </summary>
	[Fact]
	public void J54_DemoGameOver_ReplayAfter3s_ReloadsLevel()
	{
		int built = 0;
		Host.SetScenes(("Menu", () => { }), ("Arena", () => { built++; Add<DemoGameOver>("Over"); }));
		Load("Arena");
		Input.mousePosition = V(960, 1080 - 735, 0);
		Host.Press(KeyCode.Mouse0); Host.Frame();
		Host.Run(2.8f);
		Assert.Equal(1, built);
		Host.Run(0.3f);
		Host.Press(KeyCode.Mouse0); Host.Frame();
		Assert.Equal(2, built);
		Assert.Equal("Arena", Application.loadedLevelName);
	}

	/// <summary>
	/// The first 10 scores 10. At 1.5 s, inside the window, the next 10 counts double as 20. At 3
	/// s, 5 counts double as 10, because the second point restarted the window, for a total of 40.
	/// After 2.1 s with no score the window closes, so the next 5 adds only 5, giving 45.
	/// </summary>
	[Fact]
	public void J54_DemoScore_DoubleInsideWindow_WindowRestartsAndCloses()
	{
		var s = Built(() => Add<DemoScore>("Score"));
		Host.Frame();
		s.ScorePoint(10);
		Host.Run(1.5f); s.ScorePoint(10);
		Host.Run(1.5f); s.ScorePoint(5);
		Assert.Equal(40, s.currentScore);
		Host.Run(2.1f);
		Assert.False(s.multiplier);
		s.ScorePoint(5);
		Assert.Equal(45, s.currentScore);
	}

	/// <summary>
	/// Bullets that hit the wall and the orc both vanish, but only one spark results. Spit hurts
	/// the player by 15, down to 85, and also vanishes on the wall. Untouched bullets and the spark
	/// are gone after about 1.1 s, and untouched spit after about 2.1 s.
	/// </summary>
	[Fact]
	public void J54_DemoTidy_BulletSparksOffEnemies_SpitHurtsOnlyPlayer()
	{
		GameObject spark = Host.Prefab("Spark");
		var bullets = new List<DemoTidyBullets>(); var spits = new List<DemoTidySpit>();
		GameObject pl = null; Collider wall = null, orc = null;
		Host.Build(() =>
		{
			pl = Go("Player", typeof(BoxCollider), typeof(vp_PlayerDamageHandler)); pl.tag = "Player";
			wall = Go("Wall", typeof(BoxCollider)).GetComponent<Collider>(); orc = Orc();
			for (int i = 0; i < 3; i++) { var bt = Add<DemoTidyBullets>("B" + i); bt.sparkPrefab = spark; bullets.Add(bt); var sp = Add<DemoTidySpit>("S" + i); sp.damage = 15; spits.Add(sp); }
		});
		Host.Frame();
		Host.Collide(bullets[0].gameObject, wall); Host.Collide(bullets[1].gameObject, orc);
		Host.Collide(spits[0].gameObject, pl.GetComponent<Collider>()); Host.Collide(spits[1].gameObject, wall);
		Host.Frame();
		Assert.True(bullets[0] == null && bullets[1] == null && spits[0] == null && spits[1] == null && bullets[2] && spits[2]);
		Assert.Equal(85f, pl.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth);
		Assert.Single(O.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)");
		Host.Run(1.1f);
		Assert.True(bullets[2] == null);
		Assert.Null(Obj("Spark(Clone)"));
		Host.Run(1f);
		Assert.True(spits[2] == null);
	}
}
