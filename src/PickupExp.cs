/*
 * Experience orb that glides toward the object named "Player" at speed units per second once
 * within 5 units. When a Player-tagged collider touches it, it adds EXP_VALUE through GameplayUI
 * and plays its clip at the _slider2 volume when SFX are on. It then hides itself and destroys its
 * parent after 4 seconds.
 */
using UnityEngine;

public class PickupExp : MonoBehaviour
{
		public AudioClip audioClip;
		public int EXP_VALUE = 5;
		
		bool collided = false;
		GameObject Target;
		public int speed = 50;
	
		void Start ()
		{
				Target = GameObject.Find ("Player");
		}

		void Update ()
		{
				if (Target && Vector3.Distance (transform.position, Target.transform.position) < 5) {
						transform.position = Vector3.MoveTowards (transform.position, Target.transform.position, speed * Time.deltaTime);
				}	
		}

		void OnTriggerEnter (Collider col)
		{
				if(collided) return;
				if (col.gameObject.tag.Equals ("Player")) {
						FindObjectOfType<GameplayUI> ().UpdateExpBar (EXP_VALUE);
						collided = true;
			
						if (LevelSystem.SFXOn) {
								GetComponent<AudioSource> ().volume = FindObjectOfType<GameplayUI> ()._slider2.value;
								GetComponent<AudioSource> ().PlayOneShot (audioClip);
						}

			
						GetComponent<Collider> ().enabled = false;
						GetComponentInChildren<Renderer> ().enabled = false;
			
						// The parent is destroyed rather than this object, so the orb has to sit
						// under a parent transform.
						Destroy (transform.parent.gameObject, 4.0f);
				}
		}
}
