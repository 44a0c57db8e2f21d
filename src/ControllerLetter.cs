/*
 * Shows a key name saved in PlayerPrefs; WeaponKey selects the SwapMainWepControlKeyboard entry or
 * the AttrMenuControlKeyboard entry. Update rereads the entry every frame and rewrites the Text
 * only when the string has changed, so a rebinding made elsewhere updates the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerLetter : MonoBehaviour {

	public string StoredKey="G";
	private Text _text;
	public bool WeaponKey;
	void Start () {
		_text=GetComponent<Text>();
		if(WeaponKey){

			StoredKey=PlayerPrefs.GetString("SwapMainWepControlKeyboard");
		}else{
			StoredKey=PlayerPrefs.GetString("AttrMenuControlKeyboard");
		}
		_text.text=StoredKey;
	}
	
	// Update is called once per frame
	void Update () {



		if(WeaponKey){
			if(!StoredKey.Equals(PlayerPrefs.GetString("SwapMainWepControlKeyboard"))){
				StoredKey=PlayerPrefs.GetString("SwapMainWepControlKeyboard");
				_text.text=StoredKey;
			}
		}else{

			if(!StoredKey.Equals(PlayerPrefs.GetString("AttrMenuControlKeyboard"))){
				StoredKey=PlayerPrefs.GetString("AttrMenuControlKeyboard");
				_text.text=StoredKey;
			}
		}



	}
}
