using UnityEngine;

namespace AlneRio.Spawn
{
	//Enums used by the CSS spawn
	public enum SpawnModes { Normal, Once, Wave, TimedWave,TimeSplitWave, NecroMancerSpawnPortal }
	/// <summary>
	/// Values follow declaration order from Worker = 0, so reordering changes them.
	/// </summary>
	public enum UnitLevels
	{ Worker, Guard, Mage, Tank, Pig, Dragon, Skele };
}
