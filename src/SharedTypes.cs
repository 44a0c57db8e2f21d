/*
 * Declares effect and spawner-shape enums and a struct of integer stats for burn, lightning and
 * magic bolts.
 */
using UnityEngine;

public enum EffectType
{ none, slow, poison, confusion };
public enum SpawnerType
{ rect, circle };

public struct SpecialBoltStats
{
	//Burn
	public int burnDamage;

	//Lightning
	public int lightningTargets, lightningDamage, lightningRange;

	//Magic
	public int magicDamage, magicRange;
}
