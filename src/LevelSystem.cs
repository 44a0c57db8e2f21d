using UnityEngine;

/// <summary>
/// Game-wide state that outlives a scene: the sound switches set by the volume sliders, the time
/// spent in the level, the special bolts carried and the bolt type in use.
/// </summary>
public static class LevelSystem
{
	// Both start on; GameplayUI turns them off when a volume slider reaches 0.
	public static bool SFXOn = true;
	public static bool MusicOn = true;

	// Seconds; GameplayUI adds Time.timeSinceLevelLoad at the summary or at death, and
	// SceneManager.LoadLevel clears it for the next level.
	public static float LevelTime;

	// Special bolts picked up (PickupBolt adds each pickup's scaled value).
	public static int ThunderBoltCount;
	public static int FlameBoltCount;
	public static int MagicBoltCount;

	// The bolt in the crossbow; its value is the HUD slot GameplayUI highlights.
	public static BoltSpecial.BoltTypes BoltTypeActive = BoltSpecial.BoltTypes.Standard;
}
