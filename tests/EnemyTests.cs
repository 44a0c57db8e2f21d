/*
 * Tests of the game's enemies and hazards (orcs, pigs, chickens, a spider, spells, spawners, a
 * totem, a barricade and the intro flight), run against the Level_1 scene through the GameTest
 * host. Every test first calls World, which loads the level, places the player and fills the
 * shared fields. It then builds its own enemies in code with Orc, Chicken or Built, moves time
 * with Host.Frame, Host.Run or Until, and asserts on health, counters and scene objects. Expected
 * health values assume the player starts at 100.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Area = ParentCollisionHandler.DamageArea;

public class EnemyTests : GameTest
{
	/// <summary>
	/// Set by World for the running test and read through Hp; they are valid only after World has
	/// run, and player can read as null once the player object is destroyed, as in the necro
	/// ending.
	/// </summary>
	GameplayUI ui; LevelSummaryManager sum; GameObject player; vp_FPPlayerDamageHandler hp; MagicEffect fx;
	/// <summary>
	/// Fixes the random sequence so values the game draws from UnityEngine.Random come out the same
	/// on each run, keeping checks such as the roam range and the debris count repeatable.
	/// </summary>
	public EnemyTests() { UnityEngine.Random.InitState(7); }
	/// <summary>
	/// The parent is set with worldPositionStays false and localPosition is written afterwards, so
	/// p is an offset from the parent when one is given and a world position otherwise; Go("Hand",
	/// (0, 1, 0), orc) puts the hand one unit above the orc.
	/// </summary>
	static GameObject Go(string n, Vector3 p = default, GameObject parent = null) { var g = new GameObject(n); if (parent) g.transform.SetParent(parent.transform, false); g.transform.localPosition = p; return g; }
	static T C<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	/// <summary>
	/// Returns the stat's value as the Steamworks layer reports it, for per-enemy counters such as
	/// SkeleCount.
	/// </summary>
	static int Stat(string n) { Steamworks.SteamUserStats.GetStat(n, out int v); return v; }
	/// <summary>
	/// 10000 is far above any health these tests give an enemy, so one call is expected to kill;
	/// calling it again on a dead enemy is how tests check that death is handled once.
	/// </summary>
	static void Kill(params WorkerHandler[] ws) { foreach (var w in ws) w.DamageMe(10000); }
	/// <summary>
	/// The local t is captured by the lambda, so it holds make's result only if Host.Build has run
	/// the lambda by the time it returns.
	/// </summary>
	static T Built<T>(Func<T> make) { T t = default(T); Host.Build(() => t = make()); return t; }
	/// <summary>
	/// Matches names exactly, so instantiated prefabs must be counted with their suffix, as in
	/// Count("Key(Clone)").
	/// </summary>
	static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
	/// <summary>
	/// Runs one frame per 1/60 s of the budget until cond holds, then tests cond once more so a
	/// condition met on the last frame still counts; with max 10 that is about 600 frames at most.
	/// </summary>
	static bool Until(Func<bool> cond, float max = 10) { for (float t = 0; t < max && !cond(); t += 1f / 60) Host.Frame(); return cond(); }
	float Hp { get { return hp.m_CurrentHealth; } }

	Spawner spawner;
	/// <summary>
	/// With spawn false the spawner is disabled, the Pig hidden and each WorkerHandler already in
	/// the scene removed with _unitCount set to 0, so the only orcs left are those the test builds;
	/// with spawn true the level's spawner and pig keep running.
	/// </summary>
	void World(Vector3 at, bool spawn = false)
	{
		Load("Level_1");
		player = Obj("Player"); player.transform.position = at; hp = player.GetComponent<vp_FPPlayerDamageHandler>(); fx = player.GetComponent<MagicEffect>();
		ui = Find<GameplayUI>(); sum = Find<LevelSummaryManager>(); spawner = Find<Spawner>(); spawner.enabled = spawn; Obj("Pig").SetActive(spawn);
		// DestroyImmediate, not Destroy, so the removed orcs are gone at once and later
		// FindObjectsOfType calls no longer return them.
		if (!spawn) { foreach (var w in UnityEngine.Object.FindObjectsOfType<WorkerHandler>()) UnityEngine.Object.DestroyImmediate(w.gameObject); spawner._unitCount = 0; }
	}
	/// <summary>
	/// Assembles a minimal orc on g: a WorkerHandler with agent, collision handler and audio, an
	/// animated Model child and an inactive Ragdoll child with a Rigidbody. The array fields get
	/// empty arrays or two attack names, intialwait is 0, and set runs last so a test can override
	/// any of these.
	/// </summary>
	static WorkerHandler MakeOrc(GameObject g, Action<WorkerHandler> set)
	{
		var w = C<WorkerHandler>(g); C<NavMeshAgent>(g); C<ParentCollisionHandler>(g); C<AudioSource>(g);
		w._thisObject = Go("Model", default, g); C<Animator>(w._thisObject);
		w._ragDolledObject = Go("Ragdoll", default, g); C<Rigidbody>(w._ragDolledObject); w._ragDolledObject.SetActive(false);
		w._hits = new AnimationClip[0]; w.animationStrings = new string[0]; w.damaged = w.attack = w.generalSounds = w.die = new AudioClip[0];
		w.ForceRec = new Vector3[0]; w._waypoints = new GameObject[0]; w._attackAnims = new[] { "Attack1", "Attack2" }; w.intialwait = 0;
		set?.Invoke(w); return w;
	}
	static WorkerHandler Orc(string name, Vector3 p, Action<WorkerHandler> set = null) { return Built(() => MakeOrc(Go(name, p), set)); }
	/// <summary>
	/// The orc's Animator sits on its Model child, not on the orc itself.
	/// </summary>
	static Animator Anim(WorkerHandler w) { return w._thisObject.GetComponent<Animator>(); }

	// ---- J28 Orc AI
	[Fact]
	public void J28_Orc_WalksWaypoints_SeesPlayer_MeleeOncePerRate()
	{
		// The player starts 60 units away, so neither orc notices it until it is moved next to the
		// walker.
		World(new Vector3(0, 0, 60));
		GameObject a = null, b = null;
		Host.Build(() => { a = Go("WpA", new Vector3(4, 0, 0)); b = Go("WpB", new Vector3(4, 0, 6)); });
		var walker = Orc("Grunt", Vector3.zero, w => w._waypoints = new[] { a, b });
		// The roamer has no waypoints and a roam range of 5, so it must pick its own targets
		// around its spawn 40 units off.
		var roamer = Orc("Grunt", new Vector3(-40, 0, 0), w => w._roamRange = 5);
		Host.Frame();
		// After one frame the walker heads for its first waypoint and the roamer for a point
		// within 5 of its spawn at ground height; 5.01 allows for float error.
		Assert.Equal(a.transform.position, walker._agent.destination);
		Assert.True(Vector3.Distance(roamer._agent.destination, new Vector3(-40, 0, 0)) <= 5.01f);
		Assert.Equal(0f, roamer._agent.destination.y);
		// The walker switches to B only when standing within 0.1 of A, and later loops back to A.
		Assert.True(Until(() => walker._agent.destination == b.transform.position));
		Assert.True(Vector3.Distance(walker.transform.position, a.transform.position) < 0.1f);
		Assert.True(Until(() => walker._agent.destination == a.transform.position));
		Assert.False(walker._targetAqquired);
		// Two units in front of the walker is melee reach, which should make it acquire the player
		// and strike.
		player.transform.position = walker.transform.position + new Vector3(0, 0, 2);
		Assert.True(Until(() => Hp < 100, 3));
		Assert.True(walker._targetAqquired);
		// One hit takes 100 to 95; no second hit comes within 0.9 s, and one more lands by 2.1 s
		// (90), so hits are spaced by more than 0.9 s.
		Assert.Equal(95f, Hp);
		Host.Run(0.9f);
		Assert.Equal(95f, Hp);
		Host.Run(1.2f);
		Assert.Equal(90f, Hp);
	}

	[Theory]
	[InlineData(0, 50, 2)]
	[InlineData(1, 101, 5)]
	[InlineData(2, 202, 10)]
	public void J28_Difficulty_HalvesOrDoubles(int dif, int health, int damage)
	{
		// The orc is built with 101 health and 5 damage; after its first frame difficulty 0 halves
		// both, rounding down (50 and 2), 1 leaves them and 2 doubles them (202 and 10).
		World(new Vector3(0, 0, 60));
		GameplayUI.DifSettings = dif;
		var w = Orc("Grunt", Vector3.zero, o => { o._health = 101; o._damage = 5; });
		Host.Frame();
		Assert.Equal(health, w._health);
		Assert.Equal(damage, w._damage);
	}

	[Fact]
	public void J28_RangedOrc_CastsSpell_ThatHitsPlayer()
	{
		// Eight units off is inside the shaman's attack distance of 12, so it should cast from
		// where it stands.
		World(new Vector3(0, 0, 8));
		// The spell does 7 damage, so a hit leaves the player at 93.
		var shot = Host.Prefab("Spell", g => { C<SphereCollider>(g).isTrigger = true; C<Projectile>(g).damage = 7; });
		var w = Orc("Shaman", Vector3.zero, o => { o.isRangedEnemy = true; o._attackDistance = 12; var s = C<ShootMagicProjectile>(Go("Hand", new Vector3(0, 1, 0), o.gameObject)); s._projectile = shot; });
		Host.Run(0.7f);
		var spell = Obj("Spell(Clone)");
		Assert.NotNull(spell);
		float d = Vector3.Distance(spell.transform.position, player.transform.position);
		Host.Run(0.2f);
		// The distance shrinking over 0.2 s shows the spell flies at the player; the trigger is
		// then fired by hand, and the spell should be destroyed on hitting.
		Assert.True(Vector3.Distance(spell.transform.position, player.transform.position) < d);
		Host.Trigger(spell, player.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal(93f, Hp);
		Assert.Null(Obj("Spell(Clone)"));
	}

	[Fact]
	public void J28_Necro_SummonsFromPortal_StopsAfter5s()
	{
		World(new Vector3(0, 0, 3));
		GameObject portal = null, shield = null;
		var w = Orc("Necro", Vector3.zero, o => {
			o._attackDistance = 2; C<ShootMagicProjectile>(o.gameObject);
			var ns = C<NecroSpawner>(o.gameObject); portal = Go("Portal", new Vector3(5, 0, 0)); portal.SetActive(false); shield = Go("Shield", default, o.gameObject); shield.SetActive(false);
			ns._listOfSpawners = new[] { portal }; ns._Shield = shield; });
		// Summoning may take up to 120 simulated seconds to start; once Summon is set, portal and
		// shield are on and the necro is held with agent speed 0.
		Assert.True(Until(() => Anim(w).GetBool("Summon"), 120));
		Assert.True(portal.activeSelf && shield.activeSelf);
		Assert.Equal(0f, w._agent.speed);
		// The summon lasts about 5 s: still on at 4.9 s, and by 5.1 s shield, portal and Summon
		// are off and the agent is back at _speed.
		Host.Run(4.9f);
		Assert.True(Anim(w).GetBool("Summon"));
		Host.Run(0.2f);
		Assert.False(shield.activeSelf || portal.activeSelf);
		Assert.False(Anim(w).GetBool("Summon"));
		Assert.Equal(w._speed, w._agent.speed);
	}

	// ---- J29 Orc hit and death
	[Theory]
	[InlineData(Area.Head, 2, 10, 40, "_headshotCount", 0, "_headshotCountKill")]
	[InlineData(Area.Crotch, 1, 10, 20, "_crotchShotCount", 0, "_crotchShotCountKill")]
	[InlineData(Area.LegLeft, 2, 20, 17, "_limbshotCount", 2, "_limbshotCountKill")]
	[InlineData(Area.HandRight, 1, 20, 18, "_armshotCount", 1, "_armshotCountKill")]
	[InlineData(Area.ArmLeft, 1, 20, 18, "_armshotCount", 1, "_armshotCountKill")]
	[InlineData(Area.ShoulderLeft, 2, 20, 20, "_armshotCount", 0, "_armshotCountKill")]
	[InlineData(Area.Body, 1, 20, 20, "_torsoShotCount", 0, "_torsoShotCountKill")]
	public void J29_SendDamage_AreaMultiplier_Counts(Area area, int hits, int dmg, int dealt, string shots, int limb, string kills)
	{
		World(new Vector3(0, 0, -40));
		var w = Orc("Grunt", Vector3.zero);
		Host.Frame();
		var pch = w.GetComponent<ParentCollisionHandler>();
		// One call with the row's hit count and base damage; health, the LevelSummaryManager
		// counter named by shots (read by reflection) and limbHits are checked. The head row, two
		// hits of 10, should take 40 from 100; the crotch row, one hit of 10, 20.
		pch.SendDamage(area, hits, null, dmg);
		Assert.Equal(100 - dealt, w._health);
		Assert.Equal(hits, (int)typeof(LevelSummaryManager).GetField(shots).GetValue(sum));
		Assert.Equal(limb, pch.limbHits);
		Host.Run(2.1f);
		// A 1000-damage shot to the same area kills, which should add one to that area's kill
		// counter and one to the total kills.
		pch.SendDamage(area, 1, null, 1000);
		Assert.Equal(1, (int)typeof(LevelSummaryManager).GetField(kills).GetValue(sum));
		Assert.Equal(1, sum._killsCount);
	}

	[Fact]
	public void J29_OrcDeath_HandledOnce()
	{
		World(new Vector3(0, 0, -40));
		// Two units stand for live spawner slots, so one death should bring _unitCount to 1.
		spawner._unitCount = 2;
		var w = Orc("Skeleton", new Vector3(3, 0, 3), o => {
			// The skeleton carries each death reward: an orb worth 4 XP, a loot drop, a boss key
			// and a standard bolt stuck in it as a child.
			o.XP_Val = 4; o.expOrb = Host.Prefab("Orb", g => C<PickupExp>(Go("O", default, g))); o.mOwner = spawner;
			C<DroppedItemsOnDeath>(o.gameObject)._items = new[] { Host.Prefab("Loot") }; o.KeyDropBoss = true; o.Key = Host.Prefab("BossKey");
			C<BoltSpecial>(Go("Bolt", default, o.gameObject))._boltType = BoltSpecial.BoltTypes.Standard; });
		Host.Frame();
		w.GetComponent<ParentCollisionHandler>().SendDamage(Area.Head, 1, null, 500);
		// The orc is hit again right after the lethal headshot and a second later; every tally
		// below must still be 1. Its ragdoll should be on, the stuck bolt gone and the orb holding
		// the orc's 4 XP.
		Kill(w);
		Host.Run(1);
		Kill(w);
		Assert.True(w._ragDolledObject.activeSelf);
		Assert.Null(Obj("Bolt"));
		Assert.Equal(4, Obj("Orb(Clone)").GetComponentInChildren<PickupExp>().EXP_VALUE);
		Host.Run(3.5f);
		Assert.True(w == null);
		// One orb, loot, boss key and Key(Clone), one SkeleCount, one kill in each tally,
		// _unitCount down from 2 to 1, and the kill count shown as text.
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { Count("Orb(Clone)"), Count("Loot(Clone)"), Count("BossKey(Clone)"), Count("Key(Clone)"), Stat("SkeleCount") });
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { sum._killsCount, sum._headshotCountKill, ui.killCount, spawner._unitCount });
		Assert.Equal("1", ui._normText.text);
	}

	[Fact]
	public void J29_DisableKillCount_NoTally_ButDies()
	{
		World(new Vector3(0, 0, -40));
		var w = Orc("Grunt", Vector3.zero);
		Host.Frame();
		// After DisableKillCountForObject the orc still dies and the crotch shot is still counted,
		// but no kill tally (area, total or Steam stat) is added.
		w.DisableKillCountForObject();
		w.GetComponent<ParentCollisionHandler>().SendDamage(Area.Crotch, 1, null, 500);
		Host.Frame();
		Assert.True(w.isDead);
		Assert.Equal(1, sum._crotchShotCount);
		Assert.Equal(0, sum._crotchShotCountKill + sum._killsCount + Stat("CrotchShotKillCount"));
	}

	[Theory]
	[InlineData(3, 97)]
	[InlineData(0, 90)]
	public void J29_Defence_DividesDamage(int defence, int left)
	{
		World(new Vector3(0, 0, -40));
		var w = Orc("General", Vector3.zero, o => C<GeneralController>(o.gameObject)._defence = defence);
		Host.Frame();
		// Defence divides incoming damage: 10 at defence 3 removes 3 (10 / 3 rounded down),
		// leaving 97; at defence 0 the full 10 comes off, leaving 90.
		w.DamageMe(10);
		Assert.Equal(left, w._health);
	}

	[Fact]
	public void J29_Bolts_Burn_SpeedUpUndoneAfterHurt()
	{
		World(new Vector3(0, 0, -40));
		var w = Orc("Grunt", Vector3.zero);
		Host.Frame();
		// A Flame bolt added as a child sets Burning by the next frame, and a plain bolt added
		// after it clears Burning.
		Host.Build(() => C<BoltSpecial>(Go("Flame", default, w.gameObject))._boltType = BoltSpecial.BoltTypes.Flame);
		Host.Frame();
		Assert.True(w.Burning);
		Host.Build(() => C<BoltSpecial>(Go("Plain", default, w.gameObject)));
		Host.Frame();
		Assert.False(w.Burning);
		// SlightlySpeedUp(0.4) raises the agent speed by 0.4 and the animator speed to 1.2; once
		// the orc is hurt, 2.1 s later the agent is back at _speed.
		w.SlightlySpeedUp(0.4f);
		Assert.Equal(w._speed + 0.4f, w._agent.speed, 3);
		Assert.Equal(1.2f, Anim(w).speed, 3);
		w.DamageMe(1);
		Host.Run(2.1f);
		Assert.Equal(w._speed, w._agent.speed);
	}

	[Fact]
	public void J29_BossDeath_CallsGeneralWatcher_Once()
	{
		World(new Vector3(0, 0, -40));
		GameObject door = null, gate = null;
		// The boss's GeneralWatcher holds a door to switch on and an arena lock to remove.
		var w = Orc("General", Vector3.zero, o => { o.isboss = true; var gw = C<GeneralWatcher>(o.gameObject); door = Go("Door"); door.SetActive(false); gate = Go("ArenaLock"); gw._toActivate = new[] { door }; gw._toRemove = new[] { gate }; });
		var anim = Anim(w);
		Host.Frame();
		Kill(w);
		Host.Run(1);
		// A second after the kill the door is on, the lock and the general are gone, Death is set
		// on the animator read before the kill, and GeneralCount and the kill count are 1.
		Assert.True(door.activeSelf && gate == null && w == null);
		Assert.True(anim.GetBool("Death"));
		Assert.Equal(1, Stat("GeneralCount"));
		Assert.Equal(1, sum._killsCount);
	}

	[Fact]
	public void J29_DancingOrc_AgentLookedUp_DeathSpawnsThreeSkullers()
	{
		World(new Vector3(0, 0, 40));
		var skuller = Host.Prefab("Skuller");
		// The ragdoll gets its own Animator; the dancer shows Dancing on its first frame, and its
		// death should bring three Skuller clones within 9.5 s and remove the Dancer by 10.5 s.
		var w = Orc("Dancer", Vector3.zero, o => { o.DancingOrc = true; o.DancingSkullerPrefab = skuller; C<Animator>(o._ragDolledObject); });
		Host.Frame();
		Assert.True(Anim(w).GetBool("Dancing"));
		Kill(w);
		Host.Run(9.5f);
		Assert.Equal(3, Count("Skuller(Clone)"));
		Host.Run(1);
		Assert.Null(Obj("Dancer"));
	}

	// ---- J30 Pig
	[Fact]
	public void J30_Pig_ExplodesNearPlayer_HurtsOnce_NoKill()
	{
		World(new Vector3(25, 0, -18), true);
		// The spawner is switched off again right away so the kept pig is the only hazard and no
		// new orcs appear.
		spawner.enabled = false;
		// Gives the player an extra collider tagged Player, one unit up, so two colliders of the
		// player can be in the blast.
		Host.Build(() => { var arm = Go("Arm", new Vector3(0, 1, 0), player); arm.tag = "Player"; C<BoxCollider>(arm); });
		var pig = Obj("Pig").GetComponent<PigHandler>(); pig.mSpawner = spawner; spawner._unitCount = 1;
		var orc = Orc("Grunt", new Vector3(27, 0, -25), o => { o.intialwait = 1; C<CapsuleCollider>(o.gameObject); });
		Assert.True(Until(() => pig._targetAqquired, 2));
		Assert.True(Until(() => pig == null, 8));
		// The pig acquires the player within 2 s and is gone within 8 s. The blast should hurt the
		// player once (95, despite two colliders) and the grunt once (95), throw 20 to 40 bacon
		// and sausage pieces upward, add no pig kill or kill count as nobody shot it, raise
		// PigBoomCount and free its spawner slot.
		Assert.Equal(95f, Hp);
		Assert.Equal(95, orc._health);
		Assert.InRange(Count("Bacon(Clone)") + Count("Sausage(Clone)"), 20, 40);
		Assert.All(UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.name != "Ragdoll"), r => Assert.True(r.velocity.y > 0));
		Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { PlayerPrefs.GetInt("PigKills"), ui.killCount, Stat("PigBoomCount"), spawner._unitCount });
	}

	[Fact]
	public void J30_ShotPig_ChainsOthersOnce_CountsKills()
	{
		World(new Vector3(0, 0, 0), true);
		spawner.enabled = false;
		var a = Obj("Pig").GetComponent<PigHandler>();
		// A second pig is cloned from the first at (29, 0, -25).
		var b = ((GameObject)UnityEngine.Object.Instantiate(a.gameObject, new Vector3(29, 0, -25), Quaternion.identity)).GetComponent<PigHandler>();
		Host.Frame();
		// Shooting a should already set off b (its once flag); shooting b afterwards must not
		// count it twice: both pigs gone, two kills and two explosions, and the player at the
		// origin untouched.
		a.GoBoomLittlePiggy(true);
		Assert.True(b.once);
		b.GoBoomLittlePiggy(true);
		Host.Frame();
		Assert.True(a == null && b == null);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { PlayerPrefs.GetInt("PigKills"), ui.killCount, Count("PigExplosion(Clone)") });
		Assert.Equal(100f, Hp);
	}

	// ---- J31 Chicken
	ChickenHandler Chicken(Vector3 at, Action<ChickenHandler> set = null)
	{
		// The chicken dies after ChickenHits (2) hits, drops the Food prefab and has a one-second
		// clip; its Wing child's ChickenCallToParent is what tests hit.
		return Built(() => { var g = Go("Chicken", at); C<NavMeshAgent>(g); C<Animator>(g); C<AudioSource>(g); var c = C<ChickenHandler>(g);
			c.ChickenFood = Host.Prefab("Food"); c._clip = new AnimationClip { length = 1 }; c.ChickenHits = 2; C<ChickenCallToParent>(Go("Wing", default, g)); set?.Invoke(c); return c; });
	}

	[Fact]
	public void J31_Chicken_HitEngages_Pecks_DiesToFood()
	{
		World(Vector3.zero);
		var c = Chicken(new Vector3(0, 0, 12));
		var anim = c.GetComponent<Animator>();
		Host.Frame();
		// Before being hit the chicken only wanders, showing PeckWalk or Idle.
		Assert.True(anim.GetBool("PeckWalk") || anim.GetBool("Idle"));
		// A wing hit engages it; it should close to within 5.1 of the player and peck, leaving 98
		// after 1.1 s more.
		Obj("Wing").GetComponent<ChickenCallToParent>().HitChicken();
		Assert.True(c.Engaged);
		Assert.True(Until(() => Hp < 100, 8));
		Assert.True(Vector3.Distance(c.transform.position, player.transform.position) <= 5.1f);
		Host.Run(1.1f);
		Assert.Equal(98f, Hp);
		// The second hit kills (Dead), a third adds nothing (ChickenKilled stays 1); the body is
		// gone by 1.7 s with one Food drop, and health stays 98.
		Obj("Wing").GetComponent<ChickenCallToParent>().HitChicken();
		Assert.True(anim.GetBool("Dead"));
		Obj("Wing").GetComponent<ChickenCallToParent>().HitChicken();
		Assert.Equal(1, ui.ChickenKilled);
		Host.Run(1.7f);
		Assert.True(c == null);
		Assert.Equal(1, Count("Food(Clone)"));
		Assert.Equal(98f, Hp);
	}

	[Fact]
	public void J31_BossChicken_UnlocksAchievement_WakesMinions()
	{
		World(Vector3.zero);
		GameObject minions = null;
		var c = Chicken(new Vector3(0, 0, 12), b => { b.isBoss = true; minions = Go("Minions"); minions.SetActive(false); b.BerthaMinions = minions; });
		Host.Frame();
		// One call leaves the minions asleep; after a second the SlayBigBertha achievement should
		// be unlocked and the minions awake.
		c.EngageChickenAttacking();
		Assert.False(minions.activeSelf);
		c.EngageChickenAttacking();
		Steamworks.SteamUserStats.GetAchievement("SlayBigBertha", out bool got);
		Assert.True(got && minions.activeSelf);
	}

	// ---- J32 Spider
	[Fact]
	public void J32_Spider_HitChasesBites_DiesToCorpse()
	{
		World(new Vector3(0, 0, 10));
		GameObject model = null, corpse = null;
		var sp = Built(() => { var g = Go("Spider"); C<NavMeshAgent>(g); var s = C<SpiderHandler>(g); s._roamRange = 4; model = Go("Body", default, g); C<Animation>(model); s._normalSpiderModel = model;
			corpse = Go("Corpse", default, g); corpse.SetActive(false); s._DeadBodyModel = corpse; C<SpiderChildHandler>(Go("Leg", default, model)); return s; });
		Host.Frame();
		// Unhit, the spider roams within 4 of its spawn at the origin and leaves the player alone
		// for 2 s.
		Assert.True(sp.GetComponent<NavMeshAgent>().destination.magnitude <= 4.01f);
		Host.Run(2);
		Assert.Equal(100f, Hp);
		// Hit(4) on the leg makes it chase and bite with Spider_Attack playing; health should be
		// 98 after 1.4 s more.
		Obj("Leg").GetComponent<SpiderChildHandler>().Hit(4);
		Assert.True(Until(() => Hp < 100, 8));
		Assert.Equal("Spider_Attack", model.GetComponent<Animation>().playing);
		Host.Run(1.4f);
		Assert.Equal(98f, Hp);
		// Hit(6) kills: two frames later the model is destroyed, the corpse shown and the agent
		// off, and no bite lands in the next 2 s.
		Obj("Leg").GetComponent<SpiderChildHandler>().Hit(6);
		Host.Frame(); Host.Frame();
		Assert.True(model == null && corpse.activeSelf && !sp.GetComponent<NavMeshAgent>().enabled);
		Host.Run(2);
		Assert.Equal(98f, Hp);
	}

	// ---- J33 Spells
	GameObject Spell(int chance) { var p = Host.Prefab("Spell", g => { C<SphereCollider>(g).isTrigger = true; var pr = C<Projectile>(g); pr.damage = 7; pr.effectChance = chance; }); var s = (GameObject)UnityEngine.Object.Instantiate(p); s.GetComponent<Projectile>().GenerateEffect(); return s; }
	/// <summary>
	/// True while any of the slow, first poison or confusion screen filters is on.
	/// </summary>
	bool Affected { get { return fx.slowFilter.enabled || fx.poisonFilter1.enabled || fx.confusedFilter.enabled; } }

	[Fact]
	public void J33_Spell_DamagesOrBringsOneEffect_StopAllEffects()
	{
		World(Vector3.zero);
		var ctl = player.GetComponent<vp_FPController>();
		var wall = Built(() => C<BoxCollider>(Go("Wall")));
		// Spell builds a 7-damage spell with the given effectChance and generates its effect; one
		// that hits a wall is destroyed and affects nothing, even at 100.
		var miss = Spell(100);
		Host.Trigger(miss, wall); Host.Frame();
		Assert.True(miss == null && !Affected);
		// At chance 0 a hit does the full 7 damage; at 100 the hit brings an effect instead, as
		// health stays 93 to the end.
		var plain = Spell(0);
		Host.Trigger(plain, player.GetComponent<Collider>()); Host.Frame();
		Assert.Equal(93f, Hp);
		Host.Trigger(Spell(100), player.GetComponent<Collider>()); Host.Frame();
		Assert.True(Affected);
		// StopAllEffects clears every filter and confusion. A slow then halves MotorAcceleration
		// from 0.18 to 0.09, confusion asked for during it does not take hold, and the slow ends
		// after about 5 s; a slow stopped early must still read 0.18 when its time would have
		// ended.
		fx.StopAllEffects();
		Assert.False(Affected || ctl.magicEffectConfusion);
		fx.ProcessEffect(EffectType.slow);
		fx.ProcessEffect(EffectType.confusion);
		Assert.Equal(0.09f, ctl.MotorAcceleration, 4);
		Assert.False(ctl.magicEffectConfusion);
		Host.Run(5.1f);
		Assert.Equal(0.18f, ctl.MotorAcceleration, 4);
		fx.ProcessEffect(EffectType.slow);
		fx.StopAllEffects();
		Host.Run(5.1f);
		Assert.Equal(0.18f, ctl.MotorAcceleration, 4);
		Assert.Equal(93f, Hp);
	}

	[Fact]
	public void J33_Poison_TenTicksOfFour()
	{
		World(Vector3.zero);
		// Poison ticks 4: one tick by 2.05 s (96), ten in all (60) within about 32 s, after which
		// no filter is on.
		fx.ProcessEffect(EffectType.poison);
		Assert.True(fx.poisonFilter1.enabled);
		Host.Run(2.05f);
		Assert.Equal(96f, Hp);
		Host.Run(30);
		Assert.Equal(60f, Hp);
		Assert.False(Affected);
	}

	// ---- J34 Animation speeds
	[Fact]
	public void J34_StateBehaviour_HoldsNecro_ResetsSpeedOnExit()
	{
		World(new Vector3(0, 0, -40));
		var necro = Orc("Necro", Vector3.zero, o => o._thisObject.name = "NecroModel");
		// The grunt and tank have their Animator moved to the root; NecroStatue's animator belongs
		// to no orc.
		var grunt = Orc("Grunt", new Vector3(5, 0, 0), o => { UnityEngine.Object.Destroy(o._thisObject.GetComponent<Animator>()); C<Animator>(o.gameObject); });
		var tank = Orc("Tank", new Vector3(-5, 0, 0), o => { UnityEngine.Object.Destroy(o._thisObject.GetComponent<Animator>()); C<Animator>(o.gameObject); });
		var loose = Built(() => C<Animator>(Go("NecroStatue")));
		Host.Frame();
		var sb = new Test();
		// Test's OnStateUpdate on the necro's animator stops its agent and OnStateExit restores
		// _speed; exit gives the grunt 1 to 6.35 or exactly 8, the tank 0.5 to 1.5, and for the
		// statue must simply not throw.
		sb.OnStateUpdate(Anim(necro), default, 0);
		Assert.Equal(0f, necro._agent.speed);
		sb.OnStateExit(Anim(necro), default, 0);
		Assert.Equal(necro._speed, necro._agent.speed);
		sb.OnStateExit(grunt.GetComponent<Animator>(), default, 0);
		Assert.True(grunt._agent.speed >= 1f && grunt._agent.speed <= 6.35f || grunt._agent.speed == 8f);
		sb.OnStateExit(tank.GetComponent<Animator>(), default, 0);
		Assert.InRange(tank._agent.speed, 0.5f, 1.5f);
		sb.OnStateExit(loose, default, 0);
	}

	// ---- J35 Key drop
	[Fact]
	public void J35_KeyDrop_NotAboveThreshold_CertainAtNoneLeft()
	{
		World(new Vector3(0, 0, -40));
		var o = new[] { Orc("Grunt", new Vector3(0, 0, 5)), Orc("Grunt", new Vector3(5, 0, 5)), Orc("Grunt", new Vector3(-5, 0, 5), w => w.intialwait = 1) };
		Host.Frame();
		// Killing two of three grunts drops no key within 5 s; the last one drops exactly one key
		// where it stood.
		Kill(o[0], o[1]);
		Host.Run(5);
		Assert.Equal(0, Count("Key(Clone)"));
		Vector3 at = o[2].transform.position;
		Kill(o[2]);
		Host.Run(5);
		Assert.Equal(at, Obj("Key(Clone)").transform.position);
		Assert.Equal(1, Count("Key(Clone)"));
	}

	// ---- J36 Demo spawner
	[Fact]
	public void J36_DemoSpawner_ClosesOnlyWhenAllSpawnsDead()
	{
		World(Vector3.zero);
		GameObject closed = null, open = null, fxo = null, way = null;
		var orc = spawner._units[0];
		var d = Built(() => {
			var m = C<Level_2_ScenarioManager>(Go("Scenario")); way = Go("WayOn"); way.SetActive(false); m._toActivate = new[] { way };
			// maxEnemyCount 2, 1, 0, 0 means three enemies in all, made from the level's first
			// spawner unit at SP, 40 units behind the player.
			var c = C<DemoSpawnerControl>(Go("Demo")); c.maxEnemyCount = new[] { 2, 1, 0, 0 }; c.spawners = new[] { Go("SP", new Vector3(0, 0, -40)).transform };
			c.peonPrefab = c.gruntPrefab = c.shamanPrefab = orc; closed = c.closed = Go("Closed"); open = c.open = Go("Open"); C<MeshRenderer>(open); fxo = c.PartEffect = Go("Fx"); fxo.SetActive(false); return c; });
		Host.Run(5);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<WorkerHandler>().Length);
		Assert.Equal(3, Level_2_ScenarioManager.instance.enemyCount);
		var ws = UnityEngine.Object.FindObjectsOfType<WorkerHandler>();
		// Two kills leave everything shut; the third turns on the effect and the path within 4.5 s
		// and sets Scenarios[0] to 1, and 5 s later Closed shows and Open hides. Live orcs plus
		// enemyCounts staying 3 means no further wave.
		Kill(ws[0], ws[1]);
		Host.Run(5);
		Assert.False(closed.activeSelf || fxo.activeSelf || way.activeSelf);
		Kill(ws[2]);
		Host.Run(4.5f);
		Assert.True(fxo.activeSelf && way.activeSelf);
		Assert.Equal(1, Level_2_ScenarioManager.instance.Scenarios[0]);
		Host.Run(5);
		Assert.True(closed.activeSelf && !open.activeSelf);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<WorkerHandler>().Length + d.enemyCounts);
	}

	// ---- J37 Spawners and totems
	[Fact]
	public void J37_Totem_CountsDownOnce_SlowsSpawner_OpensExit()
	{
		World(Vector3.zero, true);
		Obj("Pig").SetActive(false);
		var totem = Find<DisableSpawner>(); var core = Obj("TotemCore").transform;
		// Waits up to 12 s for the running spawner to hold three units.
		Assert.True(Until(() => spawner._unitCount == 3, 12));
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<WorkerHandler>().Length);
		var ws = UnityEngine.Object.FindObjectsOfType<WorkerHandler>();
		Kill(ws[0]);
		Host.Run(1);
		// The first kill lowers the totem core below local y 2 within a second; the next two lower
		// it further.
		float y = core.localPosition.y;
		Assert.True(y < 2f);
		Kill(ws[1]); Host.Frame(); Kill(ws[2]);
		Host.Run(1);
		Assert.True(core.localPosition.y < y);
		// Each kill takes 0.014 off the totem's blue channel: after three, 1 - 3 × 0.014 = 0.958.
		Assert.Equal(1f - 3 * 0.014f, Obj("Totem").GetComponent<MeshRenderer>().material.color.b, 3);
		// After three kills the totem count and damage record are 3, one spawner is down, the rate
		// is 15, the totem particles are gone, and the key stone is in use with its first effect
		// and collider off.
		Assert.Equal(new[] { 3, 3, 1 }, new[] { totem.cureentKillCount, totem._dmg.damagerec, Find<KeyStoneExitHandler>().SpawnersDown });
		Assert.Equal(15f, spawner._spawnRate);
		Assert.Null(Obj("TotemParticles"));
		var ks = Find<KeyStoneExitHandler>();
		Assert.True(ks.KeyStoneInUse.activeSelf && !ks.Effects[0].activeSelf && !ks.GetComponent<BoxCollider>().enabled);
		// A fourth unit still spawns; killing it raises the count to 4 while SpawnersDown stays 1
		// and the rate 15, so the totem takes effect once.
		Assert.True(Until(() => spawner._spawnedTotal == 4, 20));
		Host.Frame();
		Kill(UnityEngine.Object.FindObjectsOfType<WorkerHandler>().Where(w => !w.isDead).ToArray());
		Host.Run(1);
		Assert.Equal(new[] { 4, 1 }, new[] { totem.cureentKillCount, ks.SpawnersDown });
		Assert.Equal(15f, spawner._spawnRate);
	}

	// ---- J38 Necro ending
	[Fact]
	public void J38_NecroDeath_EndsWithFlight_AndSummary()
	{
		World(new Vector3(0, 0, -40));
		GameObject portal = null, cam = null, first = null, last = null;
		var w = Orc("Necro", Vector3.zero, o => {
			o.isboss = true; var ns = C<NecroSpawner>(o.gameObject); portal = Go("Portal"); ns._listOfSpawners = new[] { portal }; ns._Shield = Go("Shield");
			var path = C<iTweenPath>(Go("Path")); path.pathName = "StartPath"; path.nodes.Add(new Vector3(0, 5, 0)); path.nodes.Add(new Vector3(0, 5, 20));
			var e = C<NecroEndScenarioHandler>(o.gameObject); cam = Go("NecroCam"); e._NecroCam = C<Camera>(cam); cam.SetActive(false);
			first = e.FirstFlame = Go("Flame1"); last = e.LastFlame = Go("Flame2"); first.SetActive(false); last.SetActive(false); e._canvas = Find<LevelSummaryManager>().gameObject; });
		Host.Frame();
		// Within 1 s of the kill the end camera and first flame are on, portal and player
		// destroyed, the HUD canvas off and the camera past z 1 on its path. At 7.5 s the last
		// flame is lit with time running; by 10.6 s the time scale is 0, the game paused and the
		// summary shows one kill, one torso kill and TotalKills 1.
		w.GetComponent<ParentCollisionHandler>().SendDamage(Area.Body, 1, null, 500);
		Host.Run(1);
		Assert.True(cam.activeSelf && first.activeSelf && !last.activeSelf && portal == null && player == null);
		Assert.False(ui.GetComponent<Canvas>().enabled);
		Assert.True(cam.transform.localPosition.z > 1);
		Host.Run(6.5f);
		Assert.True(last.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(3.1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui.gameIsPaused);
		Assert.Equal("1", sum._kills.text);
		Assert.Equal("1", sum._torsoKills.text);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
	}

	// ---- J39 Barricade
	[Fact]
	public void J39_Barricade_NextStage_LastSwapsColliders()
	{
		World(Vector3.zero);
		var b = Built(() => { var g = Go("Barricade"); C<BoxCollider>(g); C<AudioSource>(g); var l = C<BarricadeLogic>(g);
			// Three stages, only the first active, each with a disabled MeshCollider.
			l.Barricades = Enumerable.Range(0, 3).Select(i => { var s = Go("Stage" + i, default, g); C<MeshCollider>(s).enabled = false; s.SetActive(i == 0); return s; }).ToArray(); return l; });
		Host.Frame();
		// Each hit shows the next stage; the box collider stays until the last, which turns off
		// the box collider and the BarricadeLogic, enables that stage's MeshCollider, and makes
		// two sounds for two hits.
		b.hit();
		Assert.Equal(new[] { false, true, false }, b.Barricades.Select(s => s.activeSelf));
		Assert.True(b.GetComponent<BoxCollider>().enabled);
		b.hit();
		Assert.Equal(new[] { false, false, true }, b.Barricades.Select(s => s.activeSelf));
		Assert.False(b.GetComponent<BoxCollider>().enabled || b.enabled);
		Assert.True(b.Barricades[2].GetComponent<MeshCollider>().enabled);
		Assert.Equal(2, b.GetComponent<AudioSource>().playCount);
	}

	// ---- J40 Intro flight
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J40_IntroFlight_HoldsPlayer_SwitchesSpawnersOnce(bool skip)
	{
		World(Vector3.zero);
		// The OrcSpawner object starts off; the switch is to turn it on _waitTime (1 s) after the
		// flight.
		var sp = Obj("OrcSpawner"); sp.SetActive(false); spawner.enabled = true;
		var cam = Built(() => {
			var path = C<iTweenPath>(Go("Path")); path.pathName = "StartPath"; path.nodes.Add(new Vector3(0, 5, 0)); path.nodes.Add(new Vector3(0, 5, 40));
			var sw = C<SpawnSwitchHandler>(Go("Switch")); sw._spawners = new[] { sp }; sw._waitTime = 1;
			var c = C<CameraController>(Go("IntroCam")); c.animationTime = c.TimeToWait = 4; c._switch = sw; return c; });
		Host.Run(1);
		// During the flight input, player damage, the UI, its canvas and the HUD are off; 1 s into
		// a 4 s flight over 40 units the camera should be near a quarter of the way, z 10, so 8 to
		// 12.
		Assert.False(player.GetComponent<vp_FPInput>().enabled || player.GetComponent<vp_FPPlayerDamageHandler>().enabled || ui.enabled || ui.GetComponent<Canvas>().enabled || Find<Hud_Manager>().enabled);
		Assert.InRange(cam.transform.localPosition.z, 8, 12);
		// Space skips in two frames; otherwise 3.1 s more ends the 4 s flight.
		if (skip) { Host.Press(KeyCode.Space); Host.Frame(); Host.Frame(); }
		else Host.Run(3.1f);
		Host.Frame();
		Assert.True(cam == null);
		Assert.True(player.GetComponent<vp_FPInput>().enabled && player.GetComponent<vp_FPPlayerDamageHandler>().enabled && ui.enabled && ui.GetComponent<Canvas>().enabled && Find<Hud_Manager>().enabled);
		// Once the camera is gone, control is back; the spawner object comes on between 0 and 1.1
		// s later, and after being turned off stays off, so the switch fires once.
		Assert.False(sp.activeSelf);
		Host.Run(1.1f);
		Assert.True(sp.activeSelf);
		sp.SetActive(false);
		Host.Run(5);
		Assert.False(sp.activeSelf);
	}
}
