using UnityEngine;

public class SceneManager : MonoBehaviour {

    public int levelToLoad;
    public GameObject[] preserveOnLoad;
    public int MaxToKill;
    public GameObject KeyDropSpawner;
    public string nextLevelByString = "Trans_1";
    private GameplayUI gameplayUI;
    public bool ignore;
    private bool once = false;

	void Start () {
        // preserveOnLoad is teh stuffs you want to survive a scene change, ex. Audio Manager, Rewired Input Manager
		gameplayUI = FindObjectOfType<GameplayUI>();
        for (int i = 0; i < preserveOnLoad.Length; i++)
        {
            DontDestroyOnLoad(preserveOnLoad[i]);
        }
	}

    // Watch out for player passing over, you will be transported
    void OnTriggerEnter(Collider other) {
        if (ignore) return;
        if (other.tag == "Player") {
            // A levelToLoad of -1 marks the final exit, which shows credits instead of the
            // summary.
            if (levelToLoad == -1) {
                gameplayUI.ToggleCredits();
            } else {
                gameplayUI.ToggleSummary();
            }
        }
    }

    void Update()
    {
        // After the first time the kill target is reached, once stays set, so the boss flag is
        // never set here again.
        if (!once)
        {
            if(gameplayUI.killCount >= MaxToKill)
            {
                once = true;
                gameplayUI.KeyDropBossReady = true;
            }
        }
    }

    // Use this function to go to the level no matter what, no condition free!
    public void LoadLevel() {
        GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
        // Restore normal speed so the next level never starts paused or slowed.
        Time.timeScale = 1;
        LevelSystem.LevelTime = 0;
        Application.LoadLevel(nextLevelByString); // load by string
    }
}
