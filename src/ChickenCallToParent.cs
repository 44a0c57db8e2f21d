/*
 * Relays a hit upward, invoking EngageChickenAttacking on this object and on each of its
 * ancestors.
 */
using UnityEngine;

public class ChickenCallToParent : MonoBehaviour {
	
	public void HitChicken(){
		SendMessageUpwards("EngageChickenAttacking");

	}
	void OnTriggerEnter(Collider col){
		if(col.gameObject.name.Contains("Bolt")){ 
		}
	}
}
