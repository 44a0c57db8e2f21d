/*
 * Removes a spit projectile two seconds after it spawns, or right after it collides, and damages
 * any Player-tagged object it hits.
 */
using UnityEngine;

public class DemoTidySpit : MonoBehaviour
{
	public GameObject explodePrefab;

	private bool _destroy;

	public int damage;

	public GameObject target;

	private void Start()
	{
	}

	private void Update()
	{
		if (_destroy)
		{
			Explode();
		}
		else
		{
			Invoke("Explode", 2f);
		}
	}

	private void Explode()
	{
		Destroy(gameObject);
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag.Equals("Player"))
		{
			col.gameObject.GetComponent<vp_PlayerDamageHandler>().Damage(damage);
		}
		_destroy = true;
	}
}
