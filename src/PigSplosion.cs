/*
 * Bursts a pig into bacon and sausage pieces that are parented to the pig and removed after a
 * random delay. It then pushes every Rigidbody under the pig outward and plays a death sound when
 * SFX is on.
 */
using UnityEngine;

public class PigSplosion : MonoBehaviour
{
	public GameObject bacon;
	public GameObject sausage;

	public AudioClip _death;

	GameObject[] baconArray;
	GameObject[] sausageArray;
	Rigidbody[] bodies;

	public void Explosion()
	{
		// The integer Range excludes its maximum, so each array gets 10 to 20 pieces.
		baconArray = new GameObject[Random.Range(10, 21)];
		sausageArray = new GameObject[Random.Range(10, 21)];

		Vector3 pos = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);

		for (int i = 0; i < baconArray.Length; i++)
		{
			baconArray[i] = Instantiate(bacon, pos, new Quaternion(0, 0, 0, 0));
			baconArray[i].transform.parent = this.gameObject.transform;
			// Each piece is removed after 10 to 19 whole seconds.
			Destroy(baconArray[i], Random.Range(10, 20));
		}
		for (int i = 0; i < sausageArray.Length; i++)
		{
			sausageArray[i] = Instantiate(sausage, pos, new Quaternion(0, 0, 0, 0));
			sausageArray[i].transform.parent = this.gameObject.transform;
			Destroy(sausageArray[i], Random.Range(10, 20));
		}

		// Every Rigidbody under the pig, the pig's own included.
		bodies = GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < bodies.Length; i++)
		{
			// A radius of 0 applies the full force of 50 whatever the distance.
			bodies[i].AddExplosionForce(50, transform.position, 0);
		}

		if(LevelSystem.SFXOn)
		{
			// The volume follows the second UI slider.
			GetComponent<AudioSource>().volume = FindObjectOfType<GameplayUI>()._slider2.value;
			GetComponent<AudioSource>().PlayOneShot(_death);
		}
	}

}
