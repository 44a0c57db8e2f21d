/*
 * Experience pickup: the first contact with a Player-tagged collider adds XpAmount to the UI
 * experience bar, plays a sound and removes the parent object, which otherwise expires after
 * TimeTillDestroy seconds.
 */
using UnityEngine;

public class ExpDrop : MonoBehaviour {

    public AudioClip PickupSound;
    public int XpAmount = 5;
    public int TimeTillDestroy = 10;
    GameplayUI gameplayUI;

    bool Collected = false;

	// Use this for initialization
	void Start ()
    {
        gameplayUI = FindObjectOfType<GameplayUI>();
        Destroy(this.gameObject.transform.parent.gameObject, TimeTillDestroy);
	}

    void OnTriggerEnter(Collider other)
    {
        if (Collected)
            return;

        if (other.tag == "Player")
        {
            gameplayUI.UpdateExpBar(XpAmount);
            GameObject.Find("Player").GetComponent<AudioSource>().PlayOneShot(PickupSound);
            // Set before the deferred Destroy takes effect, so a second trigger contact in the
            // same frame awards nothing.
            Collected = true;
            Destroy(this.gameObject.transform.parent.gameObject);
        }

    }
}
