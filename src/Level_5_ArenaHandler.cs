using UnityEngine;

public class Level_5_ArenaHandler : MonoBehaviour {
    public GameObject[] SpwanersToDestroy;

	public GameObject _ArenaLock;

	public GameObject[] SpawnersToActivate;

	public AudioClip _clip;

    public bool LerpingIsGo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The music clip is swapped and restarted with the lock-in, on the player's first entry only.
	/// </summary>
	void OnTriggerEnter(Collider col){
        // Makes the lock-in one-shot, so spawners are changed and the lock is enabled only on the
        // first player entry.
        if (LerpingIsGo)
            return;
        if(col.gameObject.tag.Equals("Player")){
			GameObject.Find ("MainMusic").GetComponent<AudioSource>().clip = _clip;
			GameObject.Find ("MainMusic").GetComponent<AudioSource>().Play ();
			foreach(GameObject spawner in SpwanersToDestroy){
				Destroy(spawner);
			}

			// Null entries in the array are skipped.
			foreach(GameObject spawner in SpawnersToActivate){
				if(spawner)
                spawner.SetActive(true);
                
			}
			_ArenaLock.SetActive(true);
            LerpingIsGo = true;
		}
	}
}
