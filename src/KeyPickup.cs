/*
 * When a Player-tagged collider enters, removes the Lock object, sets the Gate animator's Open
 * flag and destroys this key.
 */
using UnityEngine;

public class KeyPickup : MonoBehaviour {

    public Animator gate;




    GameObject padlock;
	void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Destroy(GameObject.FindGameObjectWithTag("Lock"));
            GameObject.FindGameObjectWithTag("Gate").GetComponent<Animator>().SetBool("Open", true);
            Destroy(gameObject);
        }
    }
}
