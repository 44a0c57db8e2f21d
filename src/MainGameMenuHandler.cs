/*
 * Main-menu buttons for starting, continuing or quitting the game. Start reloads saved details
 * through OrcSlayerSaveSystem and shows the continue button when the saved level is past the
 * first. NewGame clears the PlayerPrefs progress but keeps kill statistics, key bindings and audio
 * and look settings, writes them back to file and loads the break scene. ContinueGame maps the
 * saved "CurrentLevel" either to the break scene or straight to that build index. Each button
 * plays the "menu_select" sound, which must exist in the scene.
 */
using UnityEngine;




public class MainGameMenuHandler : MonoBehaviour
{
	/// <summary>
	/// Continue button, hidden unless Start finds a saved level above 1.
	/// </summary>
	public GameObject _cntbutn;
	/// <summary>
	/// Music object kept alive across the scene change that NewGame starts.
	/// </summary>
	public GameObject _musictoNotdestroy;

	/// <summary>
	/// Reads every value that must survive, wipes all of PlayerPrefs, then writes the saved values
	/// back, so everything else, including "CurrentLevel", is reset. Keys still missing are written
	/// back with the defaults given here, so they exist afterwards.
	/// </summary>
	public void NewGame()
	{
		//Get a variable of this bash
		int totalKills = PlayerPrefs.GetInt ("TotalKills", 0);
		int bodyKills = PlayerPrefs.GetInt ("BodyKills", 0);
		int bodyShots = PlayerPrefs.GetInt ("BodyShots", 0);
		int crotchShots = PlayerPrefs.GetInt ("CrotchShots", 0);
		int crotchKills = PlayerPrefs.GetInt ("CrotchKills", 0);
		int headKills = PlayerPrefs.GetInt ("HeadKills", 0);
		int headShots = PlayerPrefs.GetInt ("HeadShots", 0);
		int pigKills = PlayerPrefs.GetInt ("PigKills", 0);

		string attackKeyboard = PlayerPrefs.GetString ("AttackControlKeyboard", "Mouse0");
		string zoomKeyboard = PlayerPrefs.GetString ("ZoomControlKeyboard", "Mouse1");
		string jumpKeyboard = PlayerPrefs.GetString ("JumpControlKeyboard", "Space");
		string runKeyboard = PlayerPrefs.GetString("RunControlKeyboard", "LeftShift");	
		string pauseKeyboard = PlayerPrefs.GetString ("PauseControlKeyboard", "Escape");			
		string attrKeyboard = PlayerPrefs.GetString ("AttrMenuControlKeyboard", "G");		
		string boltKeyboard = PlayerPrefs.GetString ("CycleBoltControlKeyboard", "F");		
		string swapKeyboard = PlayerPrefs.GetString ("SwapMainWepControlKeyboard", "E");	
		string torchKeyboard = PlayerPrefs.GetString ("TorchKeyboard", "T");		

		// Look sensitivity, invert flag and the two audio volumes are kept along with the
		// bindings.
		float sensL = PlayerPrefs.GetFloat ("SensitivitySettings", 5f);
		int invertY = PlayerPrefs.GetInt ("InvertY", 0);
		float musicCon = PlayerPrefs.GetFloat ("MainMenuMusic", 1f);
		float SFXCon = PlayerPrefs.GetFloat ("SFXMusic", 1f);

		// Joystick keys are read and written with the same spelling in both places, so each value
		// returns under the key it came from.
		string attackJoystick = PlayerPrefs.GetString ("AttackControlJoystick", "JoystickButton0");
		string zoomJoystick = PlayerPrefs.GetString ("ZoomControlJoystick", "JoystickButton5");
		string jumpJoystick = PlayerPrefs.GetString ("JumpControlJoystick", "JoystickButton0");
		string runJoystick = PlayerPrefs.GetString("RunControlJoystick", "JoystickButton8");	
		string pauseJoystick = PlayerPrefs.GetString ("PauseControlJoystick", "JoystickButton7");			
		string attrJoystick = PlayerPrefs.GetString ("AttrMenuControlJoystick", "JoystickButton3");		
		string boltJoystick = PlayerPrefs.GetString ("CycleBoltontrolJoystick", "JoystickButton1");				
		string swapJoystick = PlayerPrefs.GetString ("SwampMainWepControlJoystick", "JoystickButton4");	
		string torchJoystick = PlayerPrefs.GetString ("TorchJoystick", "JoystickButton2");		




		//Now wipe the player prefs
		PlayerPrefs.DeleteAll ();

		//Add them back m8
		PlayerPrefs.SetInt ("TotalKills", totalKills);
		PlayerPrefs.SetInt ("BodyKills", bodyKills);
		PlayerPrefs.SetInt ("BodyShots", bodyShots);
		PlayerPrefs.SetInt ("CrotchKills", crotchKills);
		PlayerPrefs.SetInt ("CrotchShots", crotchShots);
		PlayerPrefs.SetInt ("HeadShots", headShots);
		PlayerPrefs.SetInt ("HeadKills", headKills);
		PlayerPrefs.SetInt ("PigKills", pigKills);

		PlayerPrefs.SetString ("AttackControlKeyboard", attackKeyboard);
		PlayerPrefs.SetString ("ZoomControlKeyboard", zoomKeyboard);
		PlayerPrefs.SetString("JumpControlKeyboard", jumpKeyboard);
		PlayerPrefs.SetString("RunControlKeyboard", runKeyboard);
		PlayerPrefs.SetString("PauseControlKeyboard", pauseKeyboard);
		PlayerPrefs.SetString("AttrMenuControlKeyboard", attrKeyboard);
		PlayerPrefs.SetString("CycleBoltControlKeyboard", boltKeyboard);
		PlayerPrefs.SetString("SwapMainWepControlKeyboard", swapKeyboard);	
		PlayerPrefs.SetString("TorchKeyboard", torchKeyboard);		




		PlayerPrefs.SetString ("AttackControlJoystick", attackJoystick);
		PlayerPrefs.SetString ("ZoomControlJoystick", zoomJoystick);
		PlayerPrefs.SetString("JumpControlJoystick", jumpJoystick);
		PlayerPrefs.SetString("RunControlJoystick", runJoystick);
		PlayerPrefs.SetString("PauseControlJoystick", pauseJoystick);
		PlayerPrefs.SetString("AttrMenuControlJoystick", attrJoystick);
		PlayerPrefs.SetString("CycleBoltontrolJoystick", boltJoystick);
		PlayerPrefs.SetString("SwampMainWepControlJoystick", swapJoystick);	
		PlayerPrefs.SetString("TorchJoystick", torchJoystick);	


		PlayerPrefs.SetFloat ("SensitivitySettings", sensL);
		PlayerPrefs.SetInt ("InvertY", invertY);
		PlayerPrefs.SetFloat ("MainMenuMusic", musicCon);
		PlayerPrefs.SetFloat ("SFXMusic", SFXCon);

		// The restored values are written to the save file right away, so the file matches the
		// reset state.
		GetComponent<OrcSlayerSaveSystem> ().WriteDetailsToFile ();


		// An empty object named "NewGame" outlives the scene load and can be found by name in the
		// next scene.
		DontDestroyOnLoad (new GameObject ("NewGame"));
		DontDestroyOnLoad (_musictoNotdestroy);
		// Application.LoadLevel finishes at the end of the frame, so the sound on the next line
		// still runs in this scene.
		Application.LoadLevel ("BreakBetweenLevels");	

		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();

	}

	/// <summary>
	/// Loading from file must come before the level check, because that check reads PlayerPrefs.
	/// </summary>
	void Start(){

       
		FindObjectOfType<OrcSlayerSaveSystem> ().GrabDetailsFromFile ();

		// "CurrentLevel" defaults to 1, so with no save the continue button stays hidden.
		if (PlayerPrefs.GetInt ("CurrentLevel", 1) > 1) {
			_cntbutn.SetActive (true);
		}
	}

	public void ExitGame()
	{
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();

		Application.Quit();
	}

	public void OptionsMenu()
	{
 
	}

	public void ContinueGame()
	{

		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();

		// No default is given, so a missing key reads 0 and ends in the final else branch.
		int levelToLoad = PlayerPrefs.GetInt ("CurrentLevel");

		print(levelToLoad+string.Empty);

        // Levels 2, 4, 6, 8 and 12 load that build index directly; 1, 3, 5, 7, 9, 10, 11 and 13 go
        // through the break scene first.
        if (levelToLoad == 1) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 2) Application.LoadLevel(levelToLoad);
        else if (levelToLoad == 3) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 4) Application.LoadLevel(levelToLoad);
        else if (levelToLoad == 5) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 6) Application.LoadLevel(levelToLoad);
        else if (levelToLoad == 7) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 8) Application.LoadLevel(levelToLoad);
        else if (levelToLoad == 9) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 10) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 11) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 12) Application.LoadLevel(levelToLoad);
        else if (levelToLoad == 13) Application.LoadLevel("BreakBetweenLevels");
        else if (levelToLoad == 14)
        {
            // After the last level the progress goes back to 1, and the recursive call then loads
            // the break scene; for example 14 becomes 1, which loads "BreakBetweenLevels".
            PlayerPrefs.SetInt("CurrentLevel", 1);
            ContinueGame();

        }
        else
        {
                // Reached for 0, negative values or values above 14; nothing is loaded.
                print("What?");

            }

    }
}
