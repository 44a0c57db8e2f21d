/*
 * Invisible trigger volume that fires one time for the player: it destroys one list of objects,
 * activates another and plays a clip.
 */
using UnityEngine;

public class NecroArea : MonoBehaviour {

	public AudioSource _source;
	public AudioClip _clip;

	public GameObject[] GameObjectsToSwitchOn;
	public GameObject[] GamEObjectsToSwitchOff;

	// Use this for initialization
	void Start () {
		// Keeps the trigger mesh invisible in play while leaving its collider active.
		GetComponent<Renderer> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){

		if (col.gameObject.tag.Equals ("Player")) {
			foreach (GameObject go in GamEObjectsToSwitchOff) {
				// Entries that are empty or already destroyed are skipped.
				if (go)
					Destroy (go);
			}
			foreach (GameObject go in GameObjectsToSwitchOn) {
				if (go)
					go.SetActive (true);
			}

			_source.clip = _clip;
			_source.Play ();
			// Removing only this component stops the trigger from firing again; the object itself
			// stays.
			Destroy (this);
		} 

	}
}
