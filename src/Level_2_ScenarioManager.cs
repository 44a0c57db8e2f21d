using UnityEngine;

/// <summary>
/// Level 2's scenarios: each DemoSpawnerControl reports its enemies (IncreaseEnemyCount) and marks
/// its slot in Scenarios (by its Id) with 1 once its spawns are all dead. When every scenario is
/// done, _toActivate is switched on (the way on), once.
/// </summary>
public class Level_2_ScenarioManager : MonoBehaviour
{
	public static Level_2_ScenarioManager instance;

	public int[] Scenarios = new int[0];
	public int enemyCount;
	public GameObject[] _toActivate = new GameObject[0];

	private bool done;

	void Awake()
	{
		// Set before any Start, so every DemoSpawnerControl finds it.
		instance = this;
	}

	void Start()
	{
		// One slot per spawner Id, unless the scene sized it.
		int slots = Scenarios.Length;
		foreach (DemoSpawnerControl d in FindObjectsOfType<DemoSpawnerControl>())
		{
			slots = Mathf.Max(slots, d.Id + 1);
		}
		if (slots > Scenarios.Length)
		{
			System.Array.Resize(ref Scenarios, slots);
		}
	}

	/// <summary>
	/// Adds a spawner's total to the enemies of the level.
	/// </summary>
	public void IncreaseEnemyCount(int amount)
	{
		enemyCount += amount;
	}

	void Update()
	{
		if (done || Scenarios.Length == 0)
		{
			return;
		}
		foreach (int s in Scenarios)
		{
			if (s != 1)
			{
				return;
			}
		}
		done = true;
		foreach (GameObject go in _toActivate)
		{
			if (go)
			{
				go.SetActive(true);
			}
		}
	}
}
