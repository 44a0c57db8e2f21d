/*
 * Spawns enemies at random spawner points until each per-type cap is reached, keeping every
 * instance in _list. Each frame, Update picks a type, SpawnEnemy instantiates it when the shared
 * cooldown allows, and CheckList counts the survivors. When all maxCount enemies have spawned and
 * none remain, DoDaBoom plays the effect and swaps open for closed, and scenario slot Id is set to
 * 1.
 */
using System.Collections;
using UnityEngine;

public class DemoSpawnerControl : MonoBehaviour
{
	public int[] enemyCount = new int[4];

	public int[] maxEnemyCount = new int[4]
	{
		15,
		2,
		5,
		0
	};

	public Transform[] spawners;

	public GameObject peonPrefab;

	public GameObject gruntPrefab;

	public GameObject shamanPrefab;

	public GameObject lordPrefab;

	public float spawnMeleeRate = 1f;

	private float spawnMeleeNext;

	public int enemyCounts;

	public bool Boom;

	public int Id;

	public GameObject[] _list;

	public int maxCount;

	public GameObject closed;

	public GameObject open;

	public GameObject PartEffect;

	private IEnumerator DoDaBoom()
	{
		PartEffect.SetActive(true);
		yield return new WaitForSeconds(5f);
		open.SetActive(false);
		closed.SetActive(true);
		yield return new WaitForSeconds(3f);
		PartEffect.SetActive(false);
		enabled = false;
	}

	private void Start()
	{
		// With the default caps, maxCount is 15 + 2 + 5 + 0 = 22, which sizes _list and is the
		// count reported to the scenario manager.
		maxCount = maxEnemyCount[0] + maxEnemyCount[1] + maxEnemyCount[2] + maxEnemyCount[3];
		_list = new GameObject[maxCount];
		if (Level_2_ScenarioManager.instance != null)
		{
			Level_2_ScenarioManager.instance.IncreaseEnemyCount(maxCount);
		}
	}

	private void Update()
	{
		// Random.Range with ints excludes the upper bound, so only types 0 to 2 are picked.
		SpawnEnemy(Random.Range(0, 3));
	}

	public void CheckList()
	{
		int aliveCount = 0;
		try
		{
			int index = 0;
			foreach (GameObject enemy in _list)
			{
				// Destroyed enemies compare equal to null in Unity, so their slots are cleared and
				// not counted.
				if (enemy == null)
				{
					_list[index] = null;
				}
				else
				{
					aliveCount++;
				}
				index++;
			}
		}
		catch (UnityException)
		{
		}
		if (aliveCount <= 0 && enemyCounts == maxCount)
		{
			StartCoroutine(DoDaBoom());
			if (Level_2_ScenarioManager.instance != null)
			{
				Level_2_ScenarioManager.instance.Scenarios[Id] = 1;
			}
		}
		else
		{
			closed.SetActive(false);
			open.gameObject.GetComponent<Renderer>().enabled = true;
		}
	}

	private void SpawnEnemy(int i)
	{
		try
		{
			// One cooldown covers all types: with spawnMeleeRate 1, at most one enemy spawns per
			// second.
			if (Time.time > spawnMeleeNext && enemyCount[i] != maxEnemyCount[i])
			{
				spawnMeleeNext = Time.time + spawnMeleeRate;
				GameObject prefab = peonPrefab;
				Vector3 position = spawners[Random.Range(0, spawners.Length)].position;
				switch (i)
				{
				case 0:
					prefab = peonPrefab;
					break;
				case 1:
					prefab = gruntPrefab;
					break;
				case 2:
					prefab = shamanPrefab;
					break;
				case 3:
					prefab = lordPrefab;
					break;
				}
				GameObject enemy = Instantiate(prefab, position, Quaternion.identity);
				Boom = false;
				_list[enemyCounts] = enemy;
				enemyCounts++;
				CheckList();
				enemyCount[i]++;
				Boom = true;
			}
			else
			{
				CheckList();
			}
		}
		catch (UnityException)
		{
			CheckList();
		}
	}
}
