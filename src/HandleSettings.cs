/*
 * Runs a controls options menu that lets the player rebind 18 actions (slots 0–8 for keyboard and
 * mouse, 9–17 for controller) and set look sensitivity and Y inversion, storing everything in
 * PlayerPrefs and then writing it out through OrcSlayerSaveSystem.WriteDetailsToFile. Start loads
 * the saved details, parses every binding into _keys, registers each one with vp_Input and fills
 * the on-screen labels. A rebind starts when a UI button calls AssignKey, which records the slot
 * in buttonAmMonitoring, raises WaitingForKeyPress and sets GameplayUI to ignore requests. OnGUI
 * then captures the next key, mouse button or joystick button, drops any code already in _keys,
 * and passes the rest to AssignKeyToSystem. That method stores the single preference and reloads
 * all bindings, so _keys, vp_Input and the camera match PlayerPrefs again. Sensitivity and
 * inversion both rebuild vp_FPCamera.MouseSensitivity from the slider and negate Y when the
 * InvertY preference is nonzero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HandleSettings : MonoBehaviour
{
    /// <summary>
    /// Set by AssignKey and kept true until OnGUI either binds a new code or meets a duplicate.
    /// While it is false, OnGUI only counts calls in timeWaiter and checks Pause.
    /// </summary>
    bool WaitingForKeyPress;
    /// <summary>
    /// Prompt object that AssignKey shows while a key is awaited. Every OnGUI path that ends the
    /// wait hides it again, whether the capture binds a code or is dropped.
    /// </summary>
    public GameObject _PressKey;
    public Button InvertYButton;
    public Slider _slider;
    /// <summary>
    /// Bracketed binding texts, indexed by AssignKeyToSystem's slot numbers, because OnGUI writes
    /// _middleLabels[buttonAmMonitoring] after a capture. Start fills entries 0–17, so the array
    /// must have at least 18.
    /// </summary>
    public Text[] _middleLabels;
    /// <summary>
    /// Cache of the 18 parsed bindings: 0–8 from the Keyboard preferences and 9–17 from the
    /// Joystick ones. SetKeysFromMemory refills it after every rebind, and DoIContainKey scans the
    /// whole array, so this menu refuses any code that a slot on either device already uses.
    /// </summary>
    public KeyCode[] _keys;
    /// <summary>
    /// Slot picked by the last AssignKey call. It selects the case in AssignKeyToSystem and the
    /// label that OnGUI rewrites, and it keeps its value after the wait ends.
    /// </summary>
    int buttonAmMonitoring;
    /// <summary>
    /// The two binding panels that ChangePage swaps; only one is active at a time after any valid
    /// page call.
    /// </summary>
    public GameObject _keyboard, _controller;
    /// <summary>
    /// Counts OnGUI calls, not seconds or frames, because OnGUI can run several times per frame. It
    /// is set to 0 whenever a wait ends and when the menu is exited.
    /// </summary>
    float timeWaiter;

    /*
     * WARNING, THIS SCRIPT IS HEAVILY TIED IN WITH THE PLAYER GAMEOBJECT, THE OPTION MENU, AND HOW THE GAMEPLAYUI
     * CLASS HANDLES UI INPUT. WE DO NOT RECOMMEND CHANGING ANYTHING HERE UNLESS YOU ARE CONFIDENT IN DOING SO.
    */
    public void AssignKey(int i) //0 attack, 1 zoom, 2 jump, 3 run, 4 pause, 5 attr menu, 6 swap main weapon, 7 cycle bolt type
    {
        //Play sound
        GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
        
        // i is the slot number, 0–17, matching AssignKeyToSystem's switch. The note above lists
        // the first eight; 8 is the keyboard torch and 9–17 repeat 0–8 for the controller. The
        // sound above needs an active object named menu_select that has an AudioSource, because
        // GameObject.Find returns null when no such object exists.
        buttonAmMonitoring = i;
        //Make the gameplay ui stop accepting user inputs
        FindObjectOfType<GameplayUI>().IgnoreRequests = true;
        //Start monitoring the users input
        WaitingForKeyPress = true;
        //Enable the error tooltip saying "press x to set that key"
        _PressKey.SetActive(true);
        //Other edge cases are assigned in the onGui
    }

    /// <summary>
    /// pagenum 0 shows the keyboard panel and hides the controller panel, and 1 does the reverse.
    /// Any other value matches no case and leaves both panels as they are.
    /// </summary>
    public void ChangePage(int pagenum)
    {
        switch (pagenum)
        {
            case 0:
                _keyboard.SetActive(true);
                _controller.SetActive(false);
                break;
            case 1:
                _keyboard.SetActive(false);
                _controller.SetActive(true);
                break;

        }

    }

    /// <summary>
    /// Sets both look axes from the slider and negates Y when InvertY is nonzero; for example,
    /// slider 2.5 with InvertY 1 gives (2.5, -2.5). The value is stored under SensitivitySettings,
    /// which Start reads back into the slider on the next load.
    /// </summary>
    public void OnValueChangedSelector()
    {
        //Assign every values value and then save it to file
        FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, PlayerPrefs.GetInt("InvertY") == 0 ? _slider.value : _slider.value * (-1));
        PlayerPrefs.SetFloat("SensitivitySettings",_slider.value);

        // Writes the preferences to disk before the save-system write, the same order used by
        // InvertY and AssignKeyToSystem.
        PlayerPrefs.Save();
        FindObjectOfType<OrcSlayerSaveSystem>().WriteDetailsToFile();

    }

    /// <summary>
    /// Linear scan over all 18 cached bindings that returns true on the first match. That match
    /// also plays the menu sound, so a dropped capture still gives audio feedback. Pressing the
    /// code a slot already holds also counts as a match, which ends that capture with the binding
    /// unchanged. An empty array returns false.
    /// </summary>
    public bool DoIContainKey(KeyCode t)
    {
        for (int i = 0; i < _keys.Length; i++)
        {
            if (_keys[i] == t)
            {
                //Play sound
                GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds _keys from the 18 stored names, registers each one with vp_Input, then reapplies
    /// sensitivity from the slider's current value. PlayerPrefs.GetString returns an empty string
    /// for a missing key, and Enum.Parse throws ArgumentException for an empty or unknown name. So
    /// every preference read here must already hold a valid KeyCode name, or the method stops at
    /// the first bad one and leaves the later slots untouched.
    /// </summary>
    public void SetKeysFromMemory()
    {
        //Kbm
        _keys[0] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("AttackControlKeyboard"));
        _keys[1] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ZoomControlKeyboard"));
        _keys[2] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("JumpControlKeyboard"));
        _keys[3] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RunControlKeyboard"));
        _keys[4] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("PauseControlKeyboard"));
        _keys[5] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("AttrMenuControlKeyboard"));
        _keys[6] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("CycleBoltControlKeyboard"));
        _keys[7] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SwapMainWepControlKeyboard"));
        _keys[8] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("TorchKeyboard"));
        //Joystick
        _keys[9] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("AttackControlJoystick"));
        _keys[10] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("ZoomControlJoystick"));
        _keys[11] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("JumpControlJoystick"));
        _keys[12] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RunControlJoystick"));
        _keys[13] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("PauseControlJoystick"));
        _keys[14] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("AttrMenuControlJoystick"));
        _keys[15] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("CycleBoltontrolJoystick"));
        _keys[16] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SwampMainWepControlJoystick"));
        _keys[17] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("TorchJoystick"));



        //Assign every keys key to its correct value
        //kbm
        vp_Input.ChangeButtonKey("Attack",_keys[0],false);
        // Each keyboard slot is pushed into vp_Input under its button name. Because every rebind
        // ends by calling this method, vp_Input again matches what was just stored after each
        // change.
        vp_Input.ChangeButtonKey("Zoom", _keys[1], false);
        vp_Input.ChangeButtonKey("Jump", _keys[2], false);
        vp_Input.ChangeButtonKey("Run", _keys[3], false);
        vp_Input.ChangeButtonKey("Pause", _keys[4], false);
        vp_Input.ChangeButtonKey("AttrMenu", _keys[5], false);
        vp_Input.ChangeButtonKey("CycleBolt", _keys[6], false);
        vp_Input.ChangeButtonKey("SwapMainWep", _keys[7], false);
        vp_Input.ChangeButtonKey("Torch", _keys[8], false);

        // Controller codes go to separate button names ending in JoyStick, so the keyboard and
        // controller bindings for the same action are set independently.
        vp_Input.ChangeButtonKey("AttackJoyStick", _keys[9], false);
        vp_Input.ChangeButtonKey("ZoomJoyStick", _keys[10], false);
        vp_Input.ChangeButtonKey("JumpJoyStick", _keys[11], false);
        vp_Input.ChangeButtonKey("RunJoyStick", _keys[12], false);
        vp_Input.ChangeButtonKey("PauseJoyStick", _keys[13], false);
        vp_Input.ChangeButtonKey("AttrMenuJoyStick", _keys[14], false);
        vp_Input.ChangeButtonKey("CycleBoltJoyStick", _keys[15], false);
        vp_Input.ChangeButtonKey("SwapMainWepJoyStick", _keys[16], false);
        vp_Input.ChangeButtonKey("TorchJoyStick", _keys[17], false);



        //Get sensitivity and assign that
        FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, PlayerPrefs.GetInt("InvertY") == 0 ? _slider.value : _slider.value * (-1));

    }

    /// <summary>
    /// Toggles the InvertY preference between 0 and 1. GetInt returns 0 for a key that was never
    /// set, so the first press inverts. Both branches rebuild MouseSensitivity from the current
    /// slider value, and the button colour follows the new state.
    /// </summary>
    public void InvertY()
    {
        if (PlayerPrefs.GetInt("InvertY") == 0)
        {
            //Play sound
            GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
            //Change the sensitivity of the player
            FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, _slider.value * (-1));
            // Green marks inverted and white marks normal; Start uses the same colour rule when it
            // restores the preference on load.
            InvertYButton.image.color = Color.green;
            PlayerPrefs.SetInt("InvertY", 1);
        }
        else
        {
            //Play sound
            GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
            //Change the sensitivity of the player
            FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, _slider.value);
            InvertYButton.image.color = Color.white;
            PlayerPrefs.SetInt("InvertY", 0);
        }
        // Both branches reach the same save: the preferences are written first, then the save
        // file.
        PlayerPrefs.Save();
        FindObjectOfType<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }

    /// <summary>
    /// Resets the call counter and lets GameplayUI accept requests again before calling
    /// TogglePause, so the unpause runs with requests no longer ignored.
    /// </summary>
    public void ExitThisMenu()
    {
        //Stop ignoring the requests of the user
        timeWaiter = 0;
        FindObjectOfType<GameplayUI>().IgnoreRequests = false;
        //Remove the menu, freeze input and previous window when "player unpauses"
        FindObjectOfType<GameplayUI>().TogglePause();
    }

    /// <summary>
    /// Runs once when the component starts. It loads the saved details, applies every binding,
    /// fills the 18 labels, then restores the slider and the inversion state, in that order.
    /// </summary>
    private void Start()
    {
        //Get the slider if its not already set via inspector
        if (!_slider) _slider = GetComponentInChildren<Slider>();

        //Get slider value
        FindObjectOfType<OrcSlayerSaveSystem>().GrabDetailsFromFile();
        // Order matters here. The details are loaded first so that this parse and the label and
        // slider reads below see anything that call stores. SetKeysFromMemory also sets
        // sensitivity from the slider before the slider has its saved value, which is why
        // sensitivity is applied again further down.
        SetKeysFromMemory();

        // Each label shows the raw stored name in brackets, the same format OnGUI uses after a
        // capture. Indices 6, 7, 15 and 16 follow AssignKeyToSystem's slot numbering, so the label
        // OnGUI later rewrites for a slot is the one filled here for that action.
        _middleLabels[0].text = "[" + PlayerPrefs.GetString("AttackControlKeyboard") + "]";
        _middleLabels[1].text = "[" + PlayerPrefs.GetString("ZoomControlKeyboard") + "]";
        _middleLabels[2].text = "[" + PlayerPrefs.GetString("JumpControlKeyboard") + "]";
        _middleLabels[3].text = "[" + PlayerPrefs.GetString("RunControlKeyboard") + "]";
        _middleLabels[4].text = "[" + PlayerPrefs.GetString("PauseControlKeyboard") + "]";
        _middleLabels[5].text = "[" + PlayerPrefs.GetString("AttrMenuControlKeyboard") + "]";
        _middleLabels[7].text = "[" + PlayerPrefs.GetString("CycleBoltControlKeyboard") + "]";
        _middleLabels[6].text = "[" + PlayerPrefs.GetString("SwapMainWepControlKeyboard") + "]";
        _middleLabels[8].text = "[" + PlayerPrefs.GetString("TorchKeyboard") + "]";

        _middleLabels[9].text = "[" + PlayerPrefs.GetString("AttackControlJoystick") + "]";
        _middleLabels[10].text = "[" + PlayerPrefs.GetString("ZoomControlJoystick") + "]";
        _middleLabels[11].text = "[" + PlayerPrefs.GetString("JumpControlJoystick") + "]";
        _middleLabels[12].text = "[" + PlayerPrefs.GetString("RunControlJoystick") + "]";
        _middleLabels[13].text = "[" + PlayerPrefs.GetString("PauseControlJoystick") + "]";
        _middleLabels[14].text = "[" + PlayerPrefs.GetString("AttrMenuControlJoystick") + "]";
        _middleLabels[15].text = "[" + PlayerPrefs.GetString("SwampMainWepControlJoystick") + "]";
        _middleLabels[16].text = "[" + PlayerPrefs.GetString("CycleBoltontrolJoystick") + "]";
        _middleLabels[17].text = "[" + PlayerPrefs.GetString("TorchJoystick") + "]";

        // Restores the sensitivity saved by OnValueChangedSelector.
        _slider.value = PlayerPrefs.GetFloat("SensitivitySettings");
		
		// Recomputes sensitivity now that the slider holds the saved value. GetFloat returns 0 for
		// a missing key, and the slider clamps that to its minimum before it is used here.
		if(PlayerPrefs.GetInt("InvertY") == 0)
		{
			FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, _slider.value );
			InvertYButton.image.color = Color.white;
		}
		else
		{
			FindObjectOfType<vp_FPCamera>().MouseSensitivity = new Vector2(_slider.value, _slider.value * (-1));
			InvertYButton.image.color = Color.green;
		}


    }
    /// <summary>
    /// Maps the monitored slot to its vp_Input button name and preference name, binds key there,
    /// and stores the key's enum name. For example, "" + key gives "LeftShift", which Enum.Parse in
    /// SetKeysFromMemory turns back into KeyCode.LeftShift. A slot outside 0–17 matches no case,
    /// but the save, file write and reload below still run.
    /// </summary>
    private void AssignKeyToSystem(KeyCode key)
    {
        switch (buttonAmMonitoring)
        {
            //Zero will be the attack key   
            case 0:
                vp_Input.ChangeButtonKey("Attack", key, false);
                PlayerPrefs.SetString("AttackControlKeyboard", "" + key);
                break;
            case 1:
                vp_Input.ChangeButtonKey("Zoom", key, false);
                PlayerPrefs.SetString("ZoomControlKeyboard", "" + key);
                break;
            case 2:
                vp_Input.ChangeButtonKey("Jump", key, false);
                PlayerPrefs.SetString("JumpControlKeyboard", "" + key);
                break;
            case 3:
                // Example: AssignKey(3) followed by pressing R reaches this case, which binds Run
                // to KeyCode.R and stores "R" under RunControlKeyboard.
                vp_Input.ChangeButtonKey("Run", key, false);
                PlayerPrefs.SetString("RunControlKeyboard", "" + key);
                break;
            case 4:
                vp_Input.ChangeButtonKey("Pause", key, false);
                PlayerPrefs.SetString("PauseControlKeyboard", "" + key);
                break;
            case 5:
                vp_Input.ChangeButtonKey("AttrMenu", key, false);
                PlayerPrefs.SetString("AttrMenuControlKeyboard", "" + key);
                break;
            case 6:
                vp_Input.ChangeButtonKey("SwapMainWep", key, false);
                PlayerPrefs.SetString("SwapMainWepControlKeyboard", "" + key);
                break;
            case 7:
                vp_Input.ChangeButtonKey("CycleBolt", key, false);
                PlayerPrefs.SetString("CycleBoltControlKeyboard", "" + key);
                break;
            case 8:
                vp_Input.ChangeButtonKey("Torch", key, false);
                PlayerPrefs.SetString("TorchKeyboard", "" + key);
                break;
            // Cases 9–17 repeat 0–8 for the controller, writing the JoyStick button names and the
            // Joystick preference names.
            case 9:
                vp_Input.ChangeButtonKey("AttackJoyStick", key, false);
                PlayerPrefs.SetString("AttackControlJoystick", "" + key);
                break;
            case 10:
                vp_Input.ChangeButtonKey("ZoomJoyStick", key, false);
                PlayerPrefs.SetString("ZoomControlJoystick", "" + key);
                break;
            case 11:
                vp_Input.ChangeButtonKey("JumpJoyStick", key, false);
                PlayerPrefs.SetString("JumpControlJoystick", "" + key);
                break;
            case 12:
                vp_Input.ChangeButtonKey("RunJoyStick", key, false);
                PlayerPrefs.SetString("RunControlJoystick", "" + key);
                break;
            case 13:
                vp_Input.ChangeButtonKey("PauseJoyStick", key, false);
                PlayerPrefs.SetString("PauseControlJoystick", "" + key);
                break;
            case 14:
                vp_Input.ChangeButtonKey("AttrMenuJoyStick", key, false);
                PlayerPrefs.SetString("AttrMenuControlJoystick", "" + key);
                break;
            case 15:
                vp_Input.ChangeButtonKey("SwapMainWepJoyStick", key, false);
                PlayerPrefs.SetString("SwampMainWepControlJoystick", "" + key);
                break;
            case 16:
                vp_Input.ChangeButtonKey("CycleBoltJoyStick", key, false);
                PlayerPrefs.SetString("CycleBoltontrolJoystick", "" + key);
                break;
            case 17:
                vp_Input.ChangeButtonKey("TorchJoyStick", key, false);
                PlayerPrefs.SetString("TorchJoystick", "" + key);
                break;
        }
        //Save the preferences
        PlayerPrefs.Save();
        //Save the details to file also
        FindObjectOfType<OrcSlayerSaveSystem>().WriteDetailsToFile();
        //Load the new keys as needed
        SetKeysFromMemory();

    }

    /// <summary>
    /// Unity calls this for every GUI event, often several times a frame. While a rebind is
    /// pending, it reads Event.current and handles the first input type it recognises: a key event,
    /// a Shift modifier, a mouse button, or otherwise any held joystick button from 0 to 19. Every
    /// capture hides the prompt and resets timeWaiter. None of them clears
    /// GameplayUI.IgnoreRequests; that happens only in ExitThisMenu or in the Pause check at the
    /// bottom.
    /// </summary>
    void OnGUI()
    {
        //This will constantly add any new buttons to the gameriunodes array while in this menu, preventing "snatch" where user clicks before
        //the array with the buttons is set via script. Since the buttons flash to show selection, this is good enough...
        FindObjectOfType<GameplayUI>()._buttons = FindObjectsOfType<Button>();

        if (WaitingForKeyPress)
        {
            // Event.current is the event this particular OnGUI call is handling, so only one of
            // the branches below reacts per call.
            Event e = Event.current;
            if (e.isKey)
            {
                // A code that is already bound anywhere ends the wait with nothing changed. The
                // else below handles that case, and DoIContainKey has already played the sound.
                if (DoIContainKey(e.keyCode) == false)
                {
                    AssignKeyToSystem(e.keyCode);
                    // The label shows the KeyCode name, for example "[Space]", which matches the
                    // string AssignKeyToSystem stored.
                    _middleLabels[buttonAmMonitoring].text = "[" + e.keyCode + "]";
                    WaitingForKeyPress = false;
                    timeWaiter = 0;
                    _PressKey.SetActive(false);
                }
                else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
            }
            //Shift
            else if (e.shift)
            {
                // The event carries only the Shift flag, so Input.GetKey decides which side is
                // down. If both are held, left is checked first and wins.
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    if (DoIContainKey(KeyCode.LeftShift) == false)
                    {
                        AssignKeyToSystem(KeyCode.LeftShift);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.LeftShift + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
                }
                else if (Input.GetKey(KeyCode.RightShift))
                {
                    if (DoIContainKey(KeyCode.RightShift) == false)
                    {
                        AssignKeyToSystem(KeyCode.RightShift);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.RightShift + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
                }
            }
            //Mouse
            else if (e.isMouse)
            {
                // Mouse buttons are tested in the order left, middle, right, so when several are
                // held, the first one in that order is the one handled.
                if (Input.GetMouseButton(0))
                {
                    if (DoIContainKey(KeyCode.Mouse0) == false)
                    {
                        AssignKeyToSystem(KeyCode.Mouse0);
                        // For slot 0 the Attack button is bound to Mouse0 again, after
                        // AssignKeyToSystem's reload has already applied the stored bindings.
                        if (buttonAmMonitoring == 0)
                            vp_Input.ChangeButtonKey("Attack", KeyCode.Mouse0, false);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.Mouse0 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
                }
                else if (Input.GetMouseButton(2))
                {
                    if (DoIContainKey(KeyCode.Mouse2) == false)
                    {
                        AssignKeyToSystem(KeyCode.Mouse2);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.Mouse2 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
                }
                else if (Input.GetMouseButton(1))
                {
                    if (DoIContainKey(KeyCode.Mouse1) == false)
                    {
                        AssignKeyToSystem(KeyCode.Mouse1);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.Mouse1 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); return; }
                }
            }
            else
            {
                // Reached for any other event type, such as layout or repaint, so held controller
                // buttons are polled here with Input.GetKey. These checks are separate ifs with no
                // return. If several buttons are held, each is processed in turn for the same
                // slot: once one binds, the reload adds it to _keys, and a later held button that
                // is still unbound then replaces it.
                if (Input.GetKey(KeyCode.JoystickButton0))
                {
                    if (DoIContainKey(KeyCode.JoystickButton0) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton0);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton0 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton1))
                {
                    if (DoIContainKey(KeyCode.JoystickButton1) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton1);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton1 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton2))
                {
                    if (DoIContainKey(KeyCode.JoystickButton2) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton2);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton2 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton3))
                {
                    if (DoIContainKey(KeyCode.JoystickButton3) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton3);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton3 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton4))
                {
                    if (DoIContainKey(KeyCode.JoystickButton4) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton4);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton4 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton5))
                {
                    if (DoIContainKey(KeyCode.JoystickButton5) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton5);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton5 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton6))
                {
                    if (DoIContainKey(KeyCode.JoystickButton6) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton6);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton6 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton7))
                {
                    if (DoIContainKey(KeyCode.JoystickButton7) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton7);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton7 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton8))
                {
                    if (DoIContainKey(KeyCode.JoystickButton8) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton8);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton8 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton9))
                {
                    if (DoIContainKey(KeyCode.JoystickButton9) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton9);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton9 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton10))
                {
                    if (DoIContainKey(KeyCode.JoystickButton10) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton10);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton10 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton11))
                {
                    if (DoIContainKey(KeyCode.JoystickButton11) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton11);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton11 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton12))
                {
                    if (DoIContainKey(KeyCode.JoystickButton12) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton12);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton12 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton13))
                {
                    if (DoIContainKey(KeyCode.JoystickButton13) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton13);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton13 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton14))
                {
                    if (DoIContainKey(KeyCode.JoystickButton14) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton14);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton14 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton15))
                {
                    if (DoIContainKey(KeyCode.JoystickButton15) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton15);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton15 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton16))
                {
                    if (DoIContainKey(KeyCode.JoystickButton16) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton16);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton16 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton17))
                {
                    if (DoIContainKey(KeyCode.JoystickButton17) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton17);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton17 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton18))
                {
                    if (DoIContainKey(KeyCode.JoystickButton18) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton18);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton18 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
                if (Input.GetKey(KeyCode.JoystickButton19))
                {
                    if (DoIContainKey(KeyCode.JoystickButton19) == false)
                    {
                        AssignKeyToSystem(KeyCode.JoystickButton19);
                        _middleLabels[buttonAmMonitoring].text = "[" + KeyCode.JoystickButton19 + "]";
                        WaitingForKeyPress = false;
                        timeWaiter = 0;
                        _PressKey.SetActive(false);
                    }
                    else { WaitingForKeyPress = false; timeWaiter = 0; _PressKey.SetActive(false); }
                }
            }
        }
        else
        {
            // Counts only while no rebind is pending. Right after a capture the counter is 0, so
            // Pause clears IgnoreRequests only after more than 80 further calls. For example, on
            // the 81st call with Pause held, GameplayUI accepts requests again.
            timeWaiter++;
            if (timeWaiter > 80 && vp_Input.GetButton("Pause"))
            {
                // Resetting the counter here means a Pause held down needs another 81 calls before
                // this clears IgnoreRequests again.
                timeWaiter = 0;
                FindObjectOfType<GameplayUI>().IgnoreRequests = false;
            }
            return;
        }


    }
}
