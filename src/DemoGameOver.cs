/*
 * Shows a Replay button once three seconds have passed; pressing it reloads the current scene.
 */
using UnityEngine;

public class DemoGameOver : MonoBehaviour
{
	public GUISkin skin;

	private float timer;

	private bool _replay;

	private void Update()
	{
		if (!_replay)
		{
			timer += Time.deltaTime;
			if (timer > 3f)
			{
				_replay = true;
			}
		}
	}

	private void OnGUI()
	{
		if (_replay)
		{
			GUI.skin = skin;
			// The button is 50 wide, so subtracting 25 centres it horizontally.
			if (GUI.Button(new Rect(Screen.width / 2 - 25, Screen.height / 1.5f, 50f, 30f), "Replay"))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
}
