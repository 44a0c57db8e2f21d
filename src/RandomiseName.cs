/*
 * Shuffles the name list in place and writes every entry into a text field, each one followed by
 * "|".
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomiseName : MonoBehaviour {

    public string[] _array;
    public Text _text;
        	// Use this for initialization
	void Start () {
        reshuffle(_array);

    }
        
    /// <summary>
    /// Fisher-Yates shuffle: slot t swaps with a random slot from t to the end, and is final once
    /// written. With three names the text ends with a trailing "|", for example "B|A|C|".
    /// </summary>
    void reshuffle(string[] texts) {

        _text.text = string.Empty;

        for (int t = 0; t < texts.Length; t++)
        {
            string tmp = texts[t];
            int r = Random.Range(t, texts.Length);
            texts[t] = texts[r];
            texts[r] = tmp;


            _text.text += texts[t]+"|";
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
