/*
 * Gives a character a random body material and, when there is a list, a random clothing material,
 * and puts the same pair on both the main and ragdoll renderers.
 */
using UnityEngine;

public class RandomiseMaterials : MonoBehaviour {

	public Material[] RandomMatBody;
	public Material[] RandomMatClothes;

	public Renderer MainRend;
	public Renderer RagDolRend;

	// Use this for initialization
	void Start () {
		


		Material [] mats = new Material[2];

		mats [0] = RandomMatBody [Random.Range(0,RandomMatBody.Length)];

		// With no clothing materials slot 1 stays null.
		if (RandomMatClothes.Length > 0) {
			mats [1] = RandomMatClothes [Random.Range (0, RandomMatClothes.Length)];
		}

		if(MainRend)
			MainRend.materials = mats;

		// Sharing one array keeps the ragdoll's look the same as the living model's.
		if (RagDolRend)
			RagDolRend.materials = mats;
	}
}
