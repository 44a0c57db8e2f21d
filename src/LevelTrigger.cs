using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LevelTriggers count how often the player enters them and show the count in a linked text.
/// </summary>
public class LevelTrigger: MonoBehaviour {

    public Text _linkToText;

    int counter;

	void Start(){
        // Hides any renderer so the trigger volume is invisible in play.
        if (GetComponent<Renderer>())
            GetComponent<Renderer>().enabled = false;
        if (_linkToText)
            _linkToText.text = "0";
        else
            Debug.Log("Counter link not setup");
	}

    /// <summary>
    /// Counts every entry by the player, including repeat entries, with no upper limit.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // Only the player should effect the counter
        if (col.gameObject.tag.Equals("Player"))
        {
            counter++;
            if (_linkToText)
                _linkToText.text = string.Empty + counter;
        }
    }
}
