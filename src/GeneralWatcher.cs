using UnityEngine;

/// <summary>
/// Watches the General: when it dies WorkerHandler calls OnDone, which opens what the General was
/// guarding (switches _toActivate on, such as the way out) and removes _toRemove (such as the arena
/// lock), once.
/// </summary>
public class GeneralWatcher : MonoBehaviour
{
	public GameObject[] _toActivate = new GameObject[0];
	public GameObject[] _toRemove = new GameObject[0];

	private bool done;

	public void OnDone()
	{
		if (done)
		{
			return;
		}
		done = true;
		foreach (GameObject go in _toActivate)
		{
			if (go)
			{
				go.SetActive(true);
			}
		}
		foreach (GameObject go in _toRemove)
		{
			if (go)
			{
				Destroy(go);
			}
		}
	}
}
