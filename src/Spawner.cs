using UnityEngine;

/// <summary>
/// Spawns its units over time, one every _spawnRate seconds while fewer than _maxAlive are alive.
/// Spawned orcs get this spawner as mOwner and pigs as mSpawner, so their deaths come back through
/// RemoveUnit. Spawning runs in Update, so disabling the component (DisableSpawner.GoBoom, a spawn
/// switch not yet thrown) stops it.
/// </summary>
public class Spawner : MonoBehaviour
{
	public GameObject[] _units = new GameObject[0]; // Prefabs, one picked at random per spawn
	public float _spawnRate = 3.0f;
	public int _maxAlive = 10;
	// SlowMeDown multiplies the time between spawns by this, once.
	public float _slowDownFactor = 3.0f;

	public int _unitCount; // Units of this spawner alive now
	public int _spawnedTotal;

	private float _timer;
	private bool _slowed;
	private OrcSpawner _area;

	void Start()
	{
		// An OrcSpawner beside this one gives the spawn area (the one SpawnerDisplay marks).
		_area = GetComponent<OrcSpawner>();
		// The first unit comes on the first frame.
		_timer = _spawnRate;
	}

	void Update()
	{
		if (Time.deltaTime <= 0 || _units == null || _units.Length == 0)
		{
			return;
		}
		_timer += Time.deltaTime;
		if (_timer >= _spawnRate && _unitCount < _maxAlive)
		{
			_timer = 0;
			SpawnUnit();
		}
	}

	void SpawnUnit()
	{
		GameObject prefab = _units[Random.Range(0, _units.Length)];
		if (!prefab)
		{
			return;
		}
		GameObject unit = Instantiate(prefab, SpawnPosition(), prefab.transform.rotation);

		WorkerHandler orc = unit.GetComponentInChildren<WorkerHandler>();
		if (orc)
		{
			orc.mOwner = this;
		}
		PigHandler pig = unit.GetComponentInChildren<PigHandler>();
		if (pig)
		{
			pig.mSpawner = this;
		}
		_unitCount++;
		_spawnedTotal++;
	}

	/// <summary>
	/// A random point in the OrcSpawner's rectangle (xRange by zRange either side) or circle
	/// (radius), or this spawner's own position without one.
	/// </summary>
	Vector3 SpawnPosition()
	{
		Vector3 pos = transform.position;
		if (_area)
		{
			if (_area.type == SpawnerType.rect)
			{
				pos.x += Random.Range((float)-_area.xRange, _area.xRange);
				pos.z += Random.Range((float)-_area.zRange, _area.zRange);
			}
			else
			{
				Vector2 p = Random.insideUnitCircle * _area.radius;
				pos.x += p.x;
				pos.z += p.y;
			}
		}
		return pos;
	}

	/// <summary>
	/// A unit of this spawner died: its slot frees up, and every totem (DisableSpawner) that lists
	/// this spawner in SpawnerstoMonitor counts the kill.
	/// </summary>
	public void RemoveUnit()
	{
		if (_unitCount > 0)
		{
			_unitCount--;
		}
		foreach (DisableSpawner totem in FindObjectsOfType<DisableSpawner>())
		{
			if (System.Array.IndexOf(totem.SpawnerstoMonitor, gameObject) >= 0)
			{
				totem.cureentKillCount++;
			}
		}
	}

	/// <summary>
	/// The totem watching this spawner is down: units come _slowDownFactor times more slowly.
	/// </summary>
	public void SlowMeDown()
	{
		if (_slowed)
		{
			return;
		}
		_slowed = true;
		_spawnRate *= _slowDownFactor;
	}
}
