/*
 * Tracks the score with a two-second combo window, in which each further point counts double.
 */
using UnityEngine;

public class DemoScore : MonoBehaviour
{
	public GUISkin skin;

	public int currentScore;

	public bool multiplier;

	private int scorePoint;

	private float timer;

	private float timerLimit = 2f;

	private void OnGUI()
	{
	}

	private void Update()
	{
		if (multiplier)
		{
			timer += Time.deltaTime;
			if (timer > timerLimit)
			{
				multiplier = false;
			}
		}
		else
		{
			timer = 0f;
		}
	}

	/// <summary>
	/// Example: ScorePoint(10) twice within two seconds gives 10 + 20 = 30, and the second call
	/// also restarts the window.
	/// </summary>
	public void ScorePoint(int score)
	{
		if (!multiplier)
		{
			currentScore += score;
			multiplier = true;
		}
		else
		{
			currentScore += score * 2;
			timer = 0f;
		}
	}
}
