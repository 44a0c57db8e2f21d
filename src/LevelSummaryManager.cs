/*
 * Runs the end-of-level summary screen. ForcefulDraw clears ordinary enemies, frees the cursor and
 * starts the TickTock coroutine. TickTock counts each hit and kill label up from zero and plays a
 * sound for each step. Pressing Fire1 while the tally runs stops it and writes every final value
 * at once; JustDoIt does the same from outside, without the input check. Each finishing path saves
 * the level-up menu, adds the counts to lifetime PlayerPrefs totals, uploads the leaderboard,
 * records the next level and writes the save file. ReturnValsForMe and PopulateFromStruct move the
 * counters in and out of _simpleStruct, and CalcBonusXp derives a bonus from the kill ratios.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSummaryManager : MonoBehaviour
{
    /// <summary>
    /// Both buttons are switched on only at the end of TickTock or by the Fire1 skip, and nothing
    /// in this class hides them again.
    /// </summary>
    public GameObject _continueButton;
    public GameObject _exitButton;
    /// <summary>
    /// Each label has a DropShadow twin that every writer sets to the same string, so the two Text
    /// objects always show the same value.
    /// </summary>
    public Text _time;
    public Text _timeDropShadow;
    public Text _kills;
    public Text _killsDropShadow;
    public Text _headshots;
    public Text _headshotsDropShadow;
    public Text _torsoshots;
    public Text _torsoshotsdropShadow;
    public Text _crotchshots;
    public Text _crotchshotsDropShadow;
    public Text _limbShots;
    public Text _LimbshotsDropShadow;
    public Text _armShots;
    public Text _armshotsDropShadow;
    public Text _headKills;
    public Text _headKillsDropShadow;
    public Text _torsoKills;
    public Text _torsoKillsdropShadow;
    public Text _crotchKills;
    public Text _crotchKillsDropShadow;
    public Text _limbSKills;
    public Text _LimbKillsDropShadow;
    public Text _armSKills;
    public Text _armKillsDropShadow;
    public Text _expBonus;
    public Text _expBonusDropShadow;
    public Image expBar;
    /// <summary>
    /// These are the counters shown by the summary. In this class, TickTock reloads _killsCount
    /// from GameplayUI when it starts, and PopulateFromStruct overwrites all of them except the
    /// crotch pair; everything else only reads them.
    /// </summary>
    public int _killsCount;
    public int _headshotCount;
    public int _torsoShotCount;
    public int _crotchShotCount;
    public int _limbshotCount;
    public int _armshotCount;
    public int _headshotCountKill;
    public int _torsoShotCountKill;
    public int _crotchShotCountKill;
    public int _limbshotCountKill;
    public int _armshotCountKill;
    /// <summary>
    /// Fetched in Start. The object needs an AudioSource with a clip, because TickTock derives
    /// every step's delay from clip.length.
    /// </summary>
    AudioSource _thissource;

    /// <summary>
    /// Inputs to CalcBonusXp: the base amount, and the multipliers applied to the crotch and head
    /// kill ratios.
    /// </summary>
    public int BaseLevelBonusXp = 100;
    public float _crotchval = 0.5f;
    public float _headval = 0.5f;
    /// <summary>
    /// The Fire1 skip in Update is armed only while this is false. It starts true, ForcefulDraw
    /// clears it, and TickTock, the skip and JustDoIt set it again, so the skip cannot fire before
    /// the summary starts or after it has finished.
    /// </summary>
    bool once = true;

    void Start()
    {
        _thissource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Coroutine that animates the tally and then finishes the level. ForcefulDraw starts it by
    /// name so that Update can stop it with StopCoroutine("TickTock").
    /// </summary>
    IEnumerator TickTock()
    {



        // StartCoroutine runs this body synchronously up to the first yield, so _killsCount is
        // already loaded by the time Update can see once as false.
        _killsCount = FindObjectOfType<GameplayUI>().killCount;
        _time.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
        _timeDropShadow.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
        _kills.text = "" + _killsCount;
        _killsDropShadow.text = "" + _killsCount;
        // Counts from 0 up to the total inclusive. For example, a total of 3 shows 0, 1, 2, 3,
        // plays three ticks (step 0 is silent) and waits four times. The ten loops repeat this
        // pattern in the order head, arm, torso, limb, crotch, with shots before kills.
        for (int i = 0; i < _headshotCount + 1; i++)
        {
            _headshots.text = "" + i;
            _headshotsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            // Each wait is 0.6 seconds shorter than the clip, so the next Play restarts the sound
            // before it has finished.
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));

        }
        for (int i = 0; i < _headshotCountKill + 1; i++)
        {
            _headKills.text = "" + i;
            _headKillsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _armshotCount + 1; i++)
        {
            _armShots.text = "" + i;
            _armshotsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _armshotCountKill + 1; i++)
        {
            _armSKills.text = "" + i;
            _armKillsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _torsoShotCount + 1; i++)
        {
            _torsoshots.text = "" + i;
            _torsoshotsdropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));

        }
        for (int i = 0; i < _torsoShotCountKill + 1; i++)
        {
            _torsoKills.text = "" + i;
            _torsoKillsdropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _limbshotCount + 1; i++)
        {
            _limbShots.text = "" + i;
            _LimbshotsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _limbshotCountKill + 1; i++)
        {
            _limbSKills.text = "" + i;
            _LimbKillsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _crotchShotCount + 1; i++)
        {
            _crotchshots.text = "" + i;
            _crotchshotsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        for (int i = 0; i < _crotchShotCountKill + 1; i++)
        {
            _crotchKills.text = "" + i;
            _crotchKillsDropShadow.text = "" + i;
            if (i != 0)
                _thissource.Play();
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        }
        // One extra pause after the last count, before the buttons appear.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(_thissource.clip.length - 0.6f));
        // Set before the saving steps below, which run in the same frame, so a Fire1 press can no
        // longer trigger the skip and add the totals a second time.
        once = true;
        _continueButton.SetActive(true);
        _exitButton.SetActive(true);
        FindObjectOfType<GameplayUI>().levelUpMenu.Save();

        // Lifetime totals across levels: each key is read with a default of 0 and this level's
        // count is added to it. Torso counts are stored under the Body keys.
        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills", 0) + _killsCount);
        PlayerPrefs.SetInt("BodyKills", PlayerPrefs.GetInt("BodyKills", 0) + _torsoShotCountKill);
        PlayerPrefs.SetInt("BodyShots", PlayerPrefs.GetInt("BodyShots", 0) + _torsoShotCount);
        PlayerPrefs.SetInt("CrotchKills", PlayerPrefs.GetInt("CrotchKills", 0) + _crotchShotCountKill);
        PlayerPrefs.SetInt("CrotchShots", PlayerPrefs.GetInt("CrotchShots", 0) + _crotchShotCount);
        PlayerPrefs.SetInt("HeadShots", PlayerPrefs.GetInt("HeadShots", 0) + _headshotCount);
        PlayerPrefs.SetInt("HeadKills", PlayerPrefs.GetInt("HeadKills", 0) + _headshotCountKill);
        FindObjectOfType<GameplayUI>().UploadLeaderboard();
        // Stores the build index of the next scene as the level to resume from, unless the stored
        // level is further on.
        PlayerPrefs.SetInt("CurrentLevel", Mathf.Max(PlayerPrefs.GetInt("CurrentLevel"), Application.loadedLevel + 1));
        FindObjectOfType<GameplayUI>().GetComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }
	// Update is called once per frame
	void Update ()
    {
       
        // During play the time labels show the live time since load. The summary stops time, and
        // the labels then keep LevelSystem.LevelTime as TickTock, the skip and JustDoIt set it.
        if (Time.timeScale > 0)
        {
            _time.text = ConvertToHumanReadableTime((int)Time.timeSinceLevelLoad);
            _timeDropShadow.text = ConvertToHumanReadableTime((int)Time.timeSinceLevelLoad);
        }
        // Skip: holding Fire1 during the tally jumps every label to its final value and runs the
        // finishing steps. GetButton is true on every frame the button is held, so setting once
        // first keeps this block to a single run.
        if (Input.GetButton("Fire1") && !once)
        {
            once = true;
            // Stopping by name works here only because ForcefulDraw started TickTock with the
            // string overload.
            StopCoroutine("TickTock");
            _time.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
            _timeDropShadow.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
            _kills.text = "" + _killsCount;
            _killsDropShadow.text = "" + _killsCount;

            _headshots.text = ""+_headshotCount;
            _headshotsDropShadow.text = "" + _headshotCount;
            _headKills.text = "" + _headshotCountKill;
            _headKillsDropShadow.text = "" + _headshotCountKill;


            _armShots.text = "" + _armshotCount;
            _armshotsDropShadow.text = "" + _armshotCount;

            _armSKills.text = "" + _armshotCountKill;
            _armKillsDropShadow.text = "" + _armshotCountKill;

            _torsoshots.text = "" + _torsoShotCount;
            _torsoshotsdropShadow.text = "" + _torsoShotCount;
            _torsoKills.text = "" + _torsoShotCountKill;
            _torsoKillsdropShadow.text = "" + _torsoShotCountKill;

            _limbShots.text = "" + _limbshotCount;
            _LimbshotsDropShadow.text = "" + _limbshotCount;
            _limbSKills.text = "" + _limbshotCountKill;
            _LimbKillsDropShadow.text = "" + _limbshotCountKill;

            _crotchshots.text = "" + _crotchShotCount;
            _crotchshotsDropShadow.text = "" + _crotchShotCount;
            _crotchKills.text = "" + _crotchShotCountKill;
            _crotchKillsDropShadow.text = "" + _crotchShotCountKill;
            _continueButton.SetActive(true);
            _exitButton.SetActive(true);
            FindObjectOfType<GameplayUI>().levelUpMenu.Save();
            // Sends an event named LevelComplete_ plus the scene name, carrying the displayed
            // mm:ss time and the kill total. The returned result is only printed to the console
            // below.
            var r = UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("LevelComplete_"+Application.loadedLevelName, new System.Collections.Generic.Dictionary<string, object>
                  {
                     { "TimeSpent", _time.text },
                     { "KillCountTotal", _killsCount }
            
                  });
            switch (r)
            {
                case UnityEngine.Cloud.Analytics.AnalyticsResult.AnalyticsDisabled:
                    print("Analyitcs disabled");
                    break;

                case UnityEngine.Cloud.Analytics.AnalyticsResult.Ok:
                    print("Ok");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.InvalidData:
                    print("Invalid Data");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.NotInitialized:
                    print("non Initilised");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.SizeLimitReached:
                    print("Size limit reached");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.TooManyItems:
                    print("too many items");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.TooManyRequests:
                    print("too many requests");
                    break;
                case UnityEngine.Cloud.Analytics.AnalyticsResult.UnsupportedPlatform:
                    print("unsupporrted platform");
                    break;
            }
            PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills", 0) + _killsCount);
            PlayerPrefs.SetInt("BodyKills", PlayerPrefs.GetInt("BodyKills", 0) + _torsoShotCountKill);
            PlayerPrefs.SetInt("BodyShots", PlayerPrefs.GetInt("BodyShots", 0) + _torsoShotCount);
            PlayerPrefs.SetInt("CrotchKills", PlayerPrefs.GetInt("CrotchKills", 0) + _crotchShotCountKill);
            PlayerPrefs.SetInt("CrotchShots", PlayerPrefs.GetInt("CrotchShots", 0) + _crotchShotCount);
            PlayerPrefs.SetInt("HeadShots", PlayerPrefs.GetInt("HeadShots", 0) + _headshotCount);
            PlayerPrefs.SetInt("HeadKills", PlayerPrefs.GetInt("HeadKills", 0) + _headshotCountKill);
            FindObjectOfType<GameplayUI>().UploadLeaderboard();
            // Time stops only after the summary is complete; from then on the Update branch above
            // no longer overwrites the time labels.
            Time.timeScale = 0;
            PlayerPrefs.SetInt("CurrentLevel", Mathf.Max(PlayerPrefs.GetInt("CurrentLevel"), Application.loadedLevel + 1));
            FindObjectOfType<GameplayUI>().GetComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
        }
    }
    void OnEnable(){
    }

    /// <summary>
    /// Packs the counters into a _simpleStruct copy, with time preformatted as mm:ss from
    /// LevelSystem.LevelTime. The crotch fields keep their default of 0.
    /// </summary>
    public _simpleStruct ReturnValsForMe() {
        _simpleStruct s = new _simpleStruct() { killCount = _killsCount, headshot = _headshotCount, headkill = _headshotCountKill, armshot = _armshotCount, armkill = _armshotCountKill, torsoshot = _torsoShotCount, torsokill = _torsoShotCountKill, limbkill = _limbshotCountKill,limbshot = _limbshotCount, time = ConvertToHumanReadableTime((int)LevelSystem.LevelTime)};
        return s;
    }

    /// <summary>
    /// Copies the struct's counters back into the fields without touching any label. The new values
    /// appear only when TickTock, the skip or JustDoIt next write the labels. The crotch counters
    /// and time are not read.
    /// </summary>
    public void PopulateFromStruct(_simpleStruct ss) {
        _killsCount = ss.killCount;
        _headshotCount = ss.headshot;
        _headshotCountKill = ss.headkill;
        _armshotCount = ss.armshot;
        _armshotCountKill = ss.armkill;
        _torsoShotCount = ss.torsoshot;
        _torsoShotCountKill = ss.torsokill;
        _limbshotCountKill = ss.limbkill;
        _limbshotCount = ss.limbshot;
    }
    /// <summary>
    /// Finishes the summary at once, without checking Fire1 or once. StopAllCoroutines also ends
    /// TickTock and any wait it has started. Unlike the skip, this leaves the continue and exit
    /// buttons unchanged.
    /// </summary>
    public void JustDoIt() {
        StopAllCoroutines();
        once = true;
        _time.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
        _timeDropShadow.text = ConvertToHumanReadableTime((int)LevelSystem.LevelTime);
        _kills.text = "" + _killsCount;
        _killsDropShadow.text = "" + _killsCount;

        _headshots.text = "" + _headshotCount;
        _headshotsDropShadow.text = "" + _headshotCount;
        _headKills.text = "" + _headshotCountKill;
        _headKillsDropShadow.text = "" + _headshotCountKill;


        _armShots.text = "" + _armshotCount;
        _armshotsDropShadow.text = "" + _armshotCount;

        _armSKills.text = "" + _armshotCountKill;
        _armKillsDropShadow.text = "" + _armshotCountKill;

        _torsoshots.text = "" + _torsoShotCount;
        _torsoshotsdropShadow.text = "" + _torsoShotCount;
        _torsoKills.text = "" + _torsoShotCountKill;
        _torsoKillsdropShadow.text = "" + _torsoShotCountKill;

        _limbShots.text = "" + _limbshotCount;
        _LimbshotsDropShadow.text = "" + _limbshotCount;
        _limbSKills.text = "" + _limbshotCountKill;
        _LimbKillsDropShadow.text = "" + _limbshotCountKill;

        _crotchshots.text = "" + _crotchShotCount;
        _crotchshotsDropShadow.text = "" + _crotchShotCount;
        _crotchKills.text = "" + _crotchShotCountKill;
        _crotchKillsDropShadow.text = "" + _crotchShotCountKill;
        FindObjectOfType<GameplayUI>().levelUpMenu.Save();
        var r = UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("LevelComplete_" + Application.loadedLevelName, new System.Collections.Generic.Dictionary<string, object>
                  {
                     { "TimeSpent", _time.text },
                     { "KillCountTotal", _killsCount }

                  });
        switch (r)
        {
            case UnityEngine.Cloud.Analytics.AnalyticsResult.AnalyticsDisabled:
                print("Analyitcs disabled");
                break;

            case UnityEngine.Cloud.Analytics.AnalyticsResult.Ok:
                print("Ok");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.InvalidData:
                print("Invalid Data");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.NotInitialized:
                print("non Initilised");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.SizeLimitReached:
                print("Size limit reached");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.TooManyItems:
                print("too many items");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.TooManyRequests:
                print("too many requests");
                break;
            case UnityEngine.Cloud.Analytics.AnalyticsResult.UnsupportedPlatform:
                print("unsupporrted platform");
                break;
        }
        PlayerPrefs.SetInt("TotalKills", PlayerPrefs.GetInt("TotalKills", 0) + _killsCount);
        PlayerPrefs.SetInt("BodyKills", PlayerPrefs.GetInt("BodyKills", 0) + _torsoShotCountKill);
        PlayerPrefs.SetInt("BodyShots", PlayerPrefs.GetInt("BodyShots", 0) + _torsoShotCount);
        PlayerPrefs.SetInt("CrotchKills", PlayerPrefs.GetInt("CrotchKills", 0) + _crotchShotCountKill);
        PlayerPrefs.SetInt("CrotchShots", PlayerPrefs.GetInt("CrotchShots", 0) + _crotchShotCount);
        PlayerPrefs.SetInt("HeadShots", PlayerPrefs.GetInt("HeadShots", 0) + _headshotCount);
        PlayerPrefs.SetInt("HeadKills", PlayerPrefs.GetInt("HeadKills", 0) + _headshotCountKill);
        FindObjectOfType<GameplayUI>().UploadLeaderboard();
        Time.timeScale = 0;
        PlayerPrefs.SetInt("CurrentLevel", Mathf.Max(PlayerPrefs.GetInt("CurrentLevel"), Application.loadedLevel + 1));
        FindObjectOfType<GameplayUI>().GetComponent<OrcSlayerSaveSystem>().WriteDetailsToFile();
    }
    /// <summary>
    /// Value type for moving the summary counters. The time field holds an already formatted string
    /// rather than seconds.
    /// </summary>
    public struct _simpleStruct{
        public int killCount;
        public int headshot;
        public int headkill;
        public int armshot;
        public int armkill;
        public int torsoshot;
        public int torsokill;
        public int limbshot;
        public int limbkill;
        public int crotchshot;
        public int crotchkill;
        public string time;
    }

    /// <summary>
    /// Starts the summary: arms the skip, destroys every Enemy-tagged object whose name contains
    /// neither General nor Necro, starts the tally, and unlocks and shows the cursor for the
    /// buttons.
    /// </summary>
    public void ForcefulDraw() {
        once = false;
        var g = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (var r in g) {
            if (!r.name.Contains("General") && !r.name.Contains("Necro")) {
                Destroy(r);
            }
        }
        StartCoroutine("TickTock");
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Bonus is BaseLevelBonusXp minus the kills-per-torso-kill ratio, plus the crotch and head
    /// ratios scaled by their multipliers. Example with 10 kills, 4 torso kills, 3 crotch kills, 2
    /// head kills and the defaults: 100 - 2 + (int)1.5 + (int)2.5 = 101.
    /// </summary>
    public int CalcBonusXp() {
        var _KillsPerTorsoIndicator = 0;
        var _KillsPerCrotchIndicator = 0f;
        var _KillsPerHeadIndicator = 0f;
        // With no torso kills, the whole kill count is subtracted. For example, 150 kills and no
        // torso kills give 100 - 150 = -50 before the other terms; the result is not clamped.
        if (_torsoShotCountKill == 0) {
            _KillsPerTorsoIndicator = _killsCount;
        } else {
            _KillsPerTorsoIndicator = _killsCount / _torsoShotCountKill;
        }
        if (_crotchShotCountKill == 0) {
            _KillsPerCrotchIndicator = 0;
        } else {
            // _killsCount / _crotchShotCountKill is integer division, so 10 / 3 gives 3, then 3 *
            // 0.5 = 1.5, which the return truncates to 1.
            _KillsPerCrotchIndicator = (_killsCount / _crotchShotCountKill) * _crotchval;
        }
        if (_headshotCountKill == 0) {
            _KillsPerHeadIndicator = 0;
        } else {
            _KillsPerHeadIndicator = (_killsCount / _headshotCountKill) * _headval;
        }




        // Each float term is truncated toward zero on its own, so the halves produced by the 0.5
        // multipliers are dropped rather than added together.
        return BaseLevelBonusXp - _KillsPerTorsoIndicator + (int)_KillsPerCrotchIndicator + (int)_KillsPerHeadIndicator;
    }

    /// <summary>
    /// Formats whole seconds as mm:ss with two-digit padding. For example, 125 gives 2 minutes and
    /// 5 seconds, "02:05". Minutes are not capped, so 3725 gives "62:05".
    /// </summary>
    public string ConvertToHumanReadableTime(int seconds) {
        int minutesCount = Mathf.FloorToInt(seconds / 60f);
        int secondsCount = Mathf.FloorToInt(seconds - (minutesCount * 60));
        string result = string.Format("{0:00}:{1:00}", minutesCount, secondsCount);
        return result;
    }
}
