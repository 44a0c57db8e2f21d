/*
 * Removes a bullet one second after it spawns, or on its first collision, leaving a short-lived
 * spark unless it hit an Enemy-tagged collider.
 */
using UnityEngine;

public class DemoTidyBullets : MonoBehaviour
{
	public GameObject sparkPrefab;

	private bool _destroy;

	private bool _spark;

	private void Update()
	{
		if (_spark)
		{
			GameObject spark = Instantiate(sparkPrefab, transform.position, transform.rotation);
			Destroy(spark, 1f);
		}
		if (_destroy)
		{
			Destroy(gameObject);
		}
		else
		{
			Destroy(gameObject, 1f);
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		_destroy = true;
		if (col.collider.tag != "Enemy")
		{
			_spark = true;
		}
	}
}
