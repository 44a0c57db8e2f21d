using UnityEngine;

/// <summary>
/// The General's armour: WorkerHandler.DamageMe divides every hit by _defence (integer division;
/// 0 or 1 leaves the damage whole).
/// </summary>
public class GeneralController : MonoBehaviour
{
	public int _defence = 2;
}
