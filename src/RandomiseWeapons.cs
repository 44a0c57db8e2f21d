/*
 * In later scenes it sometimes swaps the sword for a torch when the scene starts.
 */
using UnityEngine;

public class RandomiseWeapons : MonoBehaviour {

	public GameObject _sword;
	public GameObject _torch;
	// Use this for initialization
	void Start () {

		// Build indexes up to 5 never randomise; scenes named with "Trans" need an index above 13.
		if (Application.loadedLevel > 5) {
			

			if (Application.loadedLevelName.Contains ("Trans")) {
				if (Application.loadedLevel > 13) {
					Randomise ();
				}
			} else
				Randomise ();
		}
	}

	void Randomise(){

		int r = Random.Range (0, 100);

		// Range gives 0 to 99, so values 0 to 7 give an 8 in 100 chance of the torch.
		if (r < 8) {
			_sword.SetActive (false);
			_torch.SetActive (true);
		}



	}

}
