using UnityEngine;
using System.Collections;

/// <summary>
/// A bolt stuck in an enemy. On Start it tells the enemy which bolt hit it and brings the bolt's
/// special effect with the stats from LevelUpMenu.specStats: fire burns the enemy, thunder arcs to
/// nearby enemies, magic bursts on the enemies around. The enemy destroys its bolts when it dies,
/// which also ends a burn.
/// </summary>
public class BoltSpecial : MonoBehaviour
{
	// In HUD slot order: 0 standard, 1 fire, 2 thunder, 3 magic (GameplayUI casts it to the slot).
	public enum BoltTypes { Standard, Flame, Bolt, Magic }

	public BoltTypes _boltType;

	// A burn hurts once a second, this many times.
	public int _burnTicks = 5;

	private WorkerHandler _enemy;

	void Start()
	{
		_enemy = GetComponentInParent<WorkerHandler>();
		if (!_enemy || _enemy.isDead)
		{
			return;
		}

		// Flame starts the burning run, Bolt plays the electro hit, the others end a burn.
		_enemy.DamageArea(_boltType);

		LevelUpMenu menu = FindObjectOfType<LevelUpMenu>();
		if (!menu)
		{
			return;
		}
		SpecialBoltStats stats = menu.specStats;

		switch (_boltType)
		{
		case BoltTypes.Flame:
			StartCoroutine(Burn(stats.burnDamage));
			break;
		case BoltTypes.Bolt:
			// The arc jumps to the nearest enemies in range, as many as lightningTargets.
			WorkerHandler[] near = EnemiesInRange(stats.lightningRange);
			System.Array.Sort(near, (a, b) => Vector3.Distance(transform.position, a.transform.position).CompareTo(Vector3.Distance(transform.position, b.transform.position)));
			for (int i = 0; i < near.Length && i < stats.lightningTargets; i++)
			{
				near[i].DamageArea(BoltTypes.Bolt);
				near[i].DamageMe(stats.lightningDamage);
			}
			break;
		case BoltTypes.Magic:
			foreach (WorkerHandler w in EnemiesInRange(stats.magicRange))
			{
				w.DamageMe(stats.magicDamage);
			}
			break;
		}
	}

	IEnumerator Burn(int damage)
	{
		for (int i = 0; i < _burnTicks; i++)
		{
			yield return new WaitForSeconds(1.0f);
			if (!_enemy || _enemy.isDead)
			{
				yield break;
			}
			_enemy.DamageMe(damage);
		}
		// Burnt out: a type other than Flame or Bolt ends the burning run.
		if (_enemy && !_enemy.isDead)
		{
			_enemy.DamageArea(BoltTypes.Standard);
		}
	}

	/// <summary>
	/// The living enemies within range of the bolt, leaving out the one it is stuck in.
	/// </summary>
	WorkerHandler[] EnemiesInRange(float range)
	{
		System.Collections.Generic.List<WorkerHandler> found = new System.Collections.Generic.List<WorkerHandler>();
		foreach (WorkerHandler w in FindObjectsOfType<WorkerHandler>())
		{
			if (w != _enemy && !w.isDead && Vector3.Distance(transform.position, w.transform.position) <= range)
			{
				found.Add(w);
			}
		}
		return found.ToArray();
	}
}
