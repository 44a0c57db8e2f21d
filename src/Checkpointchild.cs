/*
 * Hidden checkpoint trigger: the first Player-tagged collider to enter writes this id into
 * CheckPointSystem.id, once per marker.
 */
using UnityEngine;

public class Checkpointchild : MonoBehaviour {
	public  int id=1;
	private bool once=true;
	void Start () {
		GetComponent<Renderer>().enabled=false;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if(once && col.gameObject.tag.Equals("Player")){

			FindObjectOfType<CheckPointSystem>().id=id;
			once=false;
		}
	}
}
