/*
 * Steps through barricade stages, showing one per hit with a sound; at the last stage it disables
 * its box collider and enables that stage's mesh collider.
 */
using UnityEngine;

public class BarricadeLogic : MonoBehaviour
{
    public GameObject[] Barricades;
    public int ActiveGate = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void hit()
    {
        ActiveGate++;
        // With four barricades, the third hit makes ActiveGate 3 and enters this final branch.
        if (ActiveGate == Barricades.Length - 1)
        {
            GetComponent<BoxCollider>().enabled = false;
            Barricades[ActiveGate].GetComponent<MeshCollider>().enabled = true;
            enabled = false;
        }
        foreach(GameObject g in Barricades)
        {
            g.SetActive(false);
        }
        GetComponent<AudioSource>().Play();
        Barricades[ActiveGate].SetActive(true); 
    }
}
