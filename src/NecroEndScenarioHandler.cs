/*
 * Runs the ending cutscene as a coroutine: the camera flies along a path, spawners and the player
 * are removed, two flames light up in turn, then the game pauses and the summary canvas shows the
 * level stats.
 */
using UnityEngine;
using System.Collections;

public class NecroEndScenarioHandler : MonoBehaviour {

	public GameObject FirstFlame;
	public GameObject LastFlame;
	public Camera _NecroCam;
	public GameObject _canvas;

	/// <summary>
	/// Ticking this in the inspector starts the sequence one time through Update.
	/// </summary>
	public bool Debug;

	private bool started;


	/// <summary>
	/// Stats are taken from LevelSummaryManager before the waits and then shown on the canvas once
	/// the flames are done.
	/// </summary>
	IEnumerator HereWeGo(){

		transform.localRotation = new Quaternion (0, 180, 0, 0);

		if (GetComponent<NavMeshAgent> ())
			Destroy (GetComponent<NavMeshAgent> ());

		_NecroCam.gameObject.SetActive (true);

		// The camera follows "StartPath" for 7 seconds, and the 7.1 second wait below ends just
		// after it.
		iTween.MoveTo(_NecroCam.gameObject, iTween.Hash("path",iTweenPath.GetPath("StartPath"),"easetype","linear","time",7, "islocal",true, "orientToPath",false,"lookTime",.2f));

		GameObject[] go = FindObjectOfType<NecroSpawner> ()._listOfSpawners;
		foreach (GameObject sp in go) {
			if (sp != null) {
				Destroy (sp);
			}
		}

		FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=false;

		// The player is destroyed before the stats are read.
		Destroy (GameObject.FindGameObjectWithTag ("Player"));

		LevelSummaryManager._simpleStruct _struct = FindObjectOfType<LevelSummaryManager> ().ReturnValsForMe ();
		
		FirstFlame.SetActive (true);
		yield return new WaitForSeconds (7.1f);

		LastFlame.SetActive (true);
		yield return new WaitForSeconds (3);
		FindObjectOfType<GameplayUI> ().gameIsPaused = true;
		// Pausing comes after both waits, since WaitForSeconds runs on scaled time and would never
		// end at a scale of 0.
		Time.timeScale = 0;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible=true;
		_canvas.SetActive (true);

		_canvas.GetComponentInChildren<LevelSummaryManager> ().PopulateFromStruct (_struct);
		_canvas.GetComponentInChildren<LevelSummaryManager> ().JustDoIt ();
	
	}


	public void DoIt(){
		// Time scale is set back to 1 so the coroutine's waits can pass even when the game was
		// paused before.
		Time.timeScale = 1;
		started = true;
		StartCoroutine (HereWeGo ());


	} 

	void Update(){

		if (Debug) {

			Debug = false;
			DoIt ();

		}
			
	}





}
