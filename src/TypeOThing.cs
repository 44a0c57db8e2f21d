/*
 * Types out the text of the attached UI Text one character at a time. Start copies the text into
 * _theText, clears the display and launches the Typing coroutine. Typing swaps markers for
 * punctuation, capitalises sentences, appends one character every typingspeed seconds and then
 * activates _objectToActivate. Update lets a release of an Attack button either skip straight to
 * the full text or, once typing has ended and ClickToContinue is set, let the loaded scene
 * activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;   //as a usingstatement at the top of the script to support regex.
public class TypeOThing : MonoBehaviour
{
	private Text _text;
	public string _theText;
	private bool isCoroutineRunning;
	public GameObject _objectToActivate;
	public bool ClickToContinue;
	public float typingspeed = 0.05f;
	/// <summary>
	/// Uppercases a lowercase letter at the start or after '.', ';' or ':' plus optional
	/// whitespace, so "ok. go" becomes "Ok. Go".
	/// </summary>
	public static string Capitalise(string input)
	{
		return Regex.Replace(input, @"(?<=(^|[.;:])\s*)[a-z]", match => match.Value.ToUpper());
	}
	void Start ()
	{
		_text = GetComponent<Text>();
		_theText = _text.text;
		_text.text = string.Empty;
		// Started by name so that the StopCoroutine("Typing") call in Update can stop it.
		StartCoroutine("Typing");
	}
	IEnumerator Typing()
	{
		isCoroutineRunning = true;
		_theText = _theText.Replace("##", "\n").Replace("^", ",").Replace("@", "'");
		_theText = Capitalise(_theText);
		for(int i = 0; i < _theText.Length ; i ++)
		{
			_text.text += string.Empty + _theText[i];
			yield return new WaitForSeconds(typingspeed);
		}
		_text.text = _theText;
		yield return new WaitForSeconds(.5f);
		if(_objectToActivate)
		{
			_objectToActivate.SetActive(true);
		}
		isCoroutineRunning = false;
	}
	void Update()
	{
		if(vp_Input.GetButtonUp("Attack") || vp_Input.GetButtonUp("AttackJoyStick"))
		{
			if(isCoroutineRunning)
			{
				GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
				StopCoroutine("Typing");
				// Skipping shows the marker-substituted text at once and activates the object
				// without the half-second wait.
				_theText = _theText.Replace("##", "\n").Replace("^", ",").Replace("@", "'");
				_text.text = _theText; 
				if(_objectToActivate)
				{
					_objectToActivate.SetActive(true);
				}
				isCoroutineRunning = false;
			}
			else if(ClickToContinue)
			{
				GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
				FindObjectOfType<LoadLevelCSharp>().ao.allowSceneActivation = true;
				Destroy(FindObjectOfType<LoadLevelCSharp>()._audioso);
			}
		}
	}
}
