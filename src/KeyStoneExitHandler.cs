/*
 * Opens an exit once every spawner is down: when SpawnersDown equals MaxSpawners, Update plays any
 * AudioSource and the Open animation, then PlaceKeyStone hides the effects, shows the key stone,
 * and either turns a doorway or disables the collider.
 */
using UnityEngine;

public class KeyStoneExitHandler : MonoBehaviour
{
	public GameObject KeyStoneInUse;
	public GameObject[] Effects;
	public Animator _anim;

	public bool DoorWay;

	public int MaxSpawners;
	public int SpawnersDown;

	public void PlaceKeyStone()
    {
		foreach (GameObject obj in Effects)
        {
			obj.SetActive(false);
        }
		if (KeyStoneInUse)
		{
			KeyStoneInUse.SetActive(true);
		}
		if (DoorWay)
        {
			transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        else
        {
			GetComponent<BoxCollider>().enabled = false;
        }
    }

	private void Update()
	{
		if(MaxSpawners == 0)
        {
			Debug.Log("MAX SPAWNERS IS ZERO ERROR");
        }
		if (SpawnersDown == MaxSpawners)
        {
			// Moves the target away from the count so this block does not run again on the next
			// frame.
			MaxSpawners = 9001;

			if (GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Play();
			}

			if (_anim)
			{
				_anim.Play("Open");
			}
			PlaceKeyStone();
        }
	}

}
