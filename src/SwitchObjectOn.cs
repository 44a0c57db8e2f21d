/*
 * Acts as a one-shot trigger zone: when the player enters, the hidden target object is activated
 * and this switch destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SwitchObjectOn : MonoBehaviour
{
	public GameObject Object_To_Switch_On;

	private void Start()
	{
		GetComponent<Collider>().isTrigger = true;
		Object_To_Switch_On.SetActive(false);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag.Equals("Player"))
		{
			Object_To_Switch_On.SetActive(true);
			Destroy(gameObject);
		}
	}
}
