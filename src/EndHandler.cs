/*
 * Menu button handlers: each plays the menu_select object's AudioSource, then shows the credits
 * page, loads scene index 0, or quits; CloseCanvas hides the object passed to it.
 */
using UnityEngine;

public class EndHandler : MonoBehaviour {

	public GameObject _CreditPage;
	public void CreditClick(){
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		_CreditPage.SetActive(true);
	}
	public void MenuClick(){
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		Application.LoadLevel(0);
	}

	public void EndClick(){
		GameObject.Find("menu_select").GetComponent<AudioSource>().Play();
		Application.Quit();
	}

	public void CloseCanvas(GameObject Parent){
		Parent.SetActive(false);
	}
}
