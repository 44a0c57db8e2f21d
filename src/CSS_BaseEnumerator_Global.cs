/*
 * Declares listener-requirement modes and bit-flag event options that can be combined with OR.
 */
using UnityEngine;
public enum vp_GlobalEventMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
[System.Flags]
public enum vp_TargetEventOptions
{
	DontRequireReceiver = 1,
	RequireReceiver = 2,
	IncludeInactive = 4
}
