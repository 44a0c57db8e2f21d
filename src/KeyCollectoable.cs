using UnityEngine;

public class KeyCollectoable : MonoBehaviour
{

	// Use this for initialization
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
		
	}

    private void OnTriggerEnter(Collider col)
    {
        print(col.gameObject.tag);
        // Only a collider tagged Player takes the key; anything else leaves it.
        if (col.gameObject.tag.Equals("Player"))
        {
            FindObjectOfType<GameplayUI>().CarryingKey = true;
            Destroy(gameObject);
        }

    }

}
