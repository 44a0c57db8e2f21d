using UnityEngine;
using System.Collections;

/// <summary>
/// The level's spawn switch: the intro camera starts SimpleWaiter when its flight ends (or Space
/// skips it), and after _waitTime the spawners are switched on, once.
/// </summary>
public class SpawnSwitchHandler : MonoBehaviour
{
	public GameObject[] _spawners = new GameObject[0];
	public float _waitTime = 1.0f;

	private bool switched;

	/// <summary>
	/// Runs on the caller, and the intro camera destroys itself right after starting it, so the
	/// wait is handed to this object at once.
	/// </summary>
	public IEnumerator SimpleWaiter()
	{
		StartCoroutine(SwitchOn());
		yield break;
	}

	IEnumerator SwitchOn()
	{
		yield return new WaitForSeconds(_waitTime);
		if (switched)
		{
			yield break;
		}
		switched = true;
		foreach (GameObject s in _spawners)
		{
			if (s)
			{
				s.SetActive(true);
				if (s.GetComponent<Spawner>())
				{
					s.GetComponent<Spawner>().enabled = true;
				}
			}
		}
	}
}
