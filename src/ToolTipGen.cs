/*
 * Swaps a localized UI Text between a per-button term and the shared Upgrade.Description term as
 * Enter and Exit are called. After each change it rewrites the placeholder characters ##, ^ and @
 * into a newline, a comma and an apostrophe.
 */
using UnityEngine;

public class ToolTipGen : MonoBehaviour {

	public I2.Loc.Localize _loc;
	public string Term;

	/// <summary>
	/// Makes repeated Enter or Exit calls do nothing until the other one runs.
	/// </summary>
	private bool entered;

	public void Start () {
		_loc.GetComponent<UnityEngine.UI.Text> ().text = _loc.GetComponent<UnityEngine.UI.Text> ().text.Replace ("##", "\n").Replace ("^", ",").Replace ("@", "\'");

	}

	public void Enter (){
		if (!entered) {
			entered = true;
			_loc.SetTerm (Term, null);
			_loc.GetComponent<UnityEngine.UI.Text> ().text = _loc.GetComponent<UnityEngine.UI.Text> ().text.Replace ("##", "\n").Replace ("^", ",").Replace ("@", "\'");
		}
	}

	public void Exit (){
		if (entered) {
			entered = false;
			_loc.SetTerm ("Upgrade.Description", null);
			_loc.GetComponent<UnityEngine.UI.Text> ().text = _loc.GetComponent<UnityEngine.UI.Text> ().text.Replace ("##", "\n").Replace ("^", ",").Replace ("@", "\'");
		}
	}

}
