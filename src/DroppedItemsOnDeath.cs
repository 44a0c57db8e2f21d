using UnityEngine;

/// <summary>
/// The items an enemy drops: GoBoom (called by WorkerHandler on death) throws each item down where
/// the enemy died, each with _dropChance percent, only once.
/// </summary>
public class DroppedItemsOnDeath : MonoBehaviour
{
	public GameObject[] _items = new GameObject[0];
	[Range( 0, 100 )]
	public int _dropChance = 100;
	// Items land this far apart around the body so they don't stack.
	public float _scatter = 1.0f;

	private bool dropped;

	public void GoBoom()
	{
		if (dropped)
		{
			return;
		}
		dropped = true;
		foreach (GameObject item in _items)
		{
			// Random.Range(0, 100) gives 0 to 99, so 100 always drops and 0 never does.
			if (item && Random.Range(0, 100) < _dropChance)
			{
				Vector2 offset = Random.insideUnitCircle * _scatter;
				Vector3 pos = transform.position + new Vector3(offset.x, 0.5f, offset.y);
				Instantiate(item, pos, item.transform.rotation);
			}
		}
	}
}
