using UnityEngine;

public class NecroSpawner : MonoBehaviour {

	public GameObject[] _listOfSpawners;

	public GameObject ActivateRandomSpawner(){

		//get current worker count, 


		WorkerHandler[] allOTher = FindObjectsOfType<WorkerHandler> ();

		// Allows up to maxAmount+1 workers to exist; with an empty list nothing spawns and null is
		// returned.
		if (_listOfSpawners.Length > 0 && allOTher.Length < maxAmount+1) {

			GameObject go = _listOfSpawners [Random.Range (0, _listOfSpawners.Length)];
			go.SetActive (true);
			_Shield.SetActive (true);

			return go;
		} else {
			return null;
		}
	
	}

	public GameObject _Shield;

	public int maxAmount = 50;

	public void DeactivateAllSpawners(){
	
		// The shield is hidden and every spawner is switched off again.
		_Shield.SetActive (false);
		foreach (GameObject go in _listOfSpawners)
			go.SetActive (false);
	}
}
