using UnityEngine;

public class RagdollPartScript : MonoBehaviour {
    void Start()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if (transform.root != collision.transform.root) // If I don't hit myself or one of my other limbs
        {
            float force = collision.relativeVelocity.magnitude; // See how hard I was hit
			// Compares relative speed, not mass or impulse, against 4.0.
			if (force > 4.0) {
			}
        }
    }

    void Update()
    {
    }
}
