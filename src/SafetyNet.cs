using UnityEngine;

public class SafetyNet : MonoBehaviour {

	private GameObject player;
	private Vector3 startPos;

	// Use this for initialization
	void Start () {
		this.player = GameObject.FindGameObjectWithTag("Player");
        this.startPos = player.transform.position;

	}
	
	// Update is called once per frame
	void Update () {
		// Respawn only after falling over 100 units below this object's height, not below world
		// zero.
		if (player.transform.position.y < this.gameObject.transform.position.y - 100f) {
			player.transform.position = this.startPos;
		}
	}
}
