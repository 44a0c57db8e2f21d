/*
 * Forwards hit damage to the SpiderHandler on this object or a parent.
 */
using UnityEngine;

public class SpiderChildHandler : MonoBehaviour {

	public void Hit(int damage){
		GetComponentInParent<SpiderHandler>().DoHit(damage);
	}
}
