/*
 * Drives the skill tree through the real Level_1 scene: Level reloads it, grants points with
 * UpdateExpBar, and opens the menu with the G key, while Click, On and Points press and read the
 * tier buttons. Each test asserts point spending, prerequisites and refunds, then closes the menu
 * with G and checks the player, crossbow and bolt stats. Every test calls Level first, because it
 * sets m and ui.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : GameTest
{
	LevelUpMenu m; GameplayUI ui;
	void Level(int levels, bool open = true)
	{
		Load("Level_1");
		m = Find<LevelUpMenu>(); ui = Find<GameplayUI>();
		// Each 1e6f call counts as one level and one point, so Level(n) leaves exactly n points to
		// spend.
		for (int i = 0; i < levels; i++) ui.UpdateExpBar(1e6f);
		if (open) Key();
	}
	/// <summary>
	/// Two frames pass after the key press before any test reads the menu.
	/// </summary>
	static void Key() { Host.Press(KeyCode.G); Host.Frame(); Host.Frame(); }
	static void Click(params string[] names) { foreach (string n in names) Obj(n).GetComponent<Button>().onClick.Invoke(); }
	/// <summary>
	/// A tier counts as bought only when its image is nearly opaque; a dimmed tier counts as off.
	/// </summary>
	static bool On(string name) { return Obj(name).GetComponent<Image>().color.a > 0.9f; }
	static float Rate { get { return Find<vp_FPWeaponShooter>().ProjectileFiringRate; } }
	static float MaxHp { get { return Find<vp_FPPlayerDamageHandler>().MaxHealth; } }
	/// <summary>
	/// Checks the stored point count and the on-screen label together.
	/// </summary>
	void Points(int n) { Assert.Equal(n, m.levelPoints); Assert.Equal(n + "", m._textmesh.text); }

	[Fact]
	public void J24_Tier_NeedsPreviousAndPoint_LabelFollows()
	{
		Level(2);
		Click("Health2");
		// Health2 stays off without Health1, and the failed click costs nothing.
		Assert.False(On("Health2")); Points(2);
		Click("Health1", "Health2", "Health3", "Fire1");
		// Health3 and Fire1 fail only because both points are already spent.
		Assert.True(On("Health1") && On("Health2")); Assert.False(On("Health3") || On("Fire1")); Points(0);
	}

	[Fact]
	public void J24_TierOff_RefundsItAndAbove()
	{
		Level(4);
		// Four points buy Magic1 to Magic3 and Standard1; clicking Magic2 again turns off Magic2
		// and Magic3 and refunds both, leaving 2.
		Click("Magic1", "Magic2", "Magic3", "Standard1", "Magic2");
		Assert.True(On("Magic1") && On("Standard1")); Assert.False(On("Magic2") || On("Magic3")); Points(2);
	}

	[Theory, InlineData("Health2"), InlineData("RateOfFire3")]
	public void J24_PlayerMax_NeedsThirdTiers_RefundedWhenChainOff(string off)
	{
		Level(8);
		Click("Health1", "Health2", "Health3", "RateOfFire1", "RateOfFire2", "PlayerMax");
		// PlayerMax needs RateOfFire3, so only five points are spent here: 8 - 5 = 3.
		Assert.False(On("PlayerMax")); Points(3);
		Click("RateOfFire3", "PlayerMax");
		Assert.True(On("PlayerMax")); Points(1);
		Click(off);
		// Health2 off drops Health2, Health3 and PlayerMax, so 1 + 3 = 4. RateOfFire3 off drops
		// itself and PlayerMax, so 1 + 2 = 3.
		Assert.False(On("PlayerMax")); Points(off == "Health2" ? 4 : 3);
	}

	[Fact]
	public void J25_AttrKey_OpensPausedWithCrossbowInHand_CloseApplies()
	{
		Level(2, false);
		Hud_Manager h = Find<Hud_Manager>(); GameObject axe = h._meleeWeapons[0], bow = h._crossbow;
		axe.SetActive(true); bow.SetActive(false);
		ui.OpenControlSelector(); Key();
		// After one OpenControlSelector call, G does not open the menu.
		Assert.False(m.levelUpMenu.activeSelf);
		ui.OpenControlSelector(); Key();
		Assert.True(m.levelUpMenu.activeSelf && ui.LevelMenuActive && bow.activeSelf); Assert.False(axe.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Click("Health1", "RateOfFire1");
		Key();
		Assert.False(m.levelUpMenu.activeSelf || ui.LevelMenuActive); Assert.Equal(1, Time.timeScale);
		Assert.Equal(120, MaxHp); Assert.Equal(0.65f, Rate, 3);
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(Find<SimpleCrossbowHolder>()._crossbowTiers, t => t.activeSelf));
	}

	[Fact]
	public void J25_Close_CountsLevels_PlayerMaxAndFourTierChains_AppliesSkills()
	{
		Level(23);
		Click("Health1", "Health2", "Health3", "RateOfFire1", "RateOfFire2", "RateOfFire3", "PlayerMax");
		foreach (string c in new[] { "Standard", "Fire", "Thunder", "Magic" }) Click(c + 1, c + 2, c + 3, c + 4);
		Key();
		Assert.Equal(new[] { 4, 4, 5, 4, 5, 4 }, new[] { m.playerHealthLevel, m.playerRateOfFire, m.standardBoltLevel, m.fireBoltLevel, m.thunderBoltLevel, m.magicBoltLevel });
		Assert.Equal(180, MaxHp); Assert.Equal(0.2f, Rate, 3); Assert.Equal(15, Find<vp_Shooter>().damage);
		SpecialBoltStats s = m.specStats;
		// 23 points cover 7 Health/RateOfFire/PlayerMax buttons plus 16 tiers in the four bolt
		// chains.
		Assert.Equal(new[] { 9, 10, 10, 7, 12, 9 }, new[] { s.burnDamage, s.lightningDamage, s.lightningRange, s.lightningTargets, s.magicDamage, s.magicRange });
		Assert.True(Find<SimpleCrossbowHolder>()._crossbowTiers[2].activeSelf);
	}

	[Fact]
	public void J26_SaveLoad_RebuildsTreePointsExpAndBolts()
	{
		Level(3);
		Click("Health1", "Thunder1");
		Key();
		ui.expBar.fillAmount = 0.25f; ui.EnableBolt(2, 7);
		m.Save(); Find<OrcSlayerSaveSystem>().WriteDetailsToFile();
		// Level(0) reloads the scene without granting points, so everything checked below comes
		// from the saved file.
		Level(0);
		Assert.True(On("Health1") && On("Thunder1")); Assert.False(On("Health2") || On("Thunder2")); Points(1);
		Assert.Equal(0.25f, ui.expBar.fillAmount, 3); Assert.Equal(7, ui.boltCounts[2]);
		Assert.Equal(120, MaxHp); Assert.Equal(6, m.specStats.lightningDamage);
		Key(); ui.UpdateExpBar(1e6f);
		Assert.Equal(520, m.expToLevel);
	}

	[Fact]
	public void J27_SuperCrossbow_20Seconds_RestartedBySecondPickup()
	{
		Level(1);
		Click("RateOfFire1"); Key();
		GameObject pick = Obj("BoltPickup");
		pick.GetComponent<PickupBolt>().BoltType = "Super";
		// The copy is made before the first pickup is triggered.
		GameObject second = Object.Instantiate(pick);
		Collider player = Obj("Player").GetComponent<Collider>();
		Host.Trigger(pick, player); Host.Frame();
		Assert.Equal(0.01f, Rate);
		// 15 + 10 after the first pickup but only 10 after the second, so the second pickup has
		// restarted the timer.
		Host.Run(15); Host.Trigger(second, player); Host.Run(10);
		Assert.Equal(0.01f, Rate);
		// Now 21 after the second pickup, past the 20 in the test name, so the rate returns to the
		// RateOfFire1 value.
		Host.Run(11);
		Assert.Equal(0.65f, Rate, 3);
	}
}
