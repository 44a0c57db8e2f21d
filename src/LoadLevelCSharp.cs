using UnityEngine;

/// <summary>
/// In a break scene: loads the next level in the background while the story is read. The level
/// waits fully loaded (allowSceneActivation false) until TypeOThing lets it in and drops _audioso,
/// the break's music.
/// </summary>
public class LoadLevelCSharp : MonoBehaviour
{
	public AsyncOperation ao;
	public AudioSource _audioso;

	void Start()
	{
		if (!_audioso)
		{
			_audioso = GetComponent<AudioSource>();
		}

		// CurrentLevel is the build index of the level to play next (the summary stores
		// loadedLevel + 1, a new game has none and starts at 1). ContinueGame sends the odd
		// levels here and loads the even ones itself. 14 wraps back to 1, as in ContinueGame.
		int level = PlayerPrefs.GetInt("CurrentLevel", 1);
		if (level < 1 || level == 14)
		{
			level = 1;
		}

		ao = Application.LoadLevelAsync(level);
		ao.allowSceneActivation = false;
	}
}
