/*
 * Counts this core in GameplayUI on start, then darkens its tint with each hit, fading the blue
 * channel first and then red.
 */
using UnityEngine;

public class Totem_DamageHandler : MonoBehaviour {
	public MeshRenderer _mRend;
	private Color c;
	public int amount = 0;
	public int damagerec;

	void Start () {
		GameObject.FindObjectOfType<GameplayUI>().ActiveCore++;
		c = _mRend.material.color;
	}
	
	public void Alteration()
	{
		damagerec++;
		// Starting from a blue of 1.0, about 72 hits bring blue to 0 before red begins fading.
		c.b -= 0.014f;
		if(c.b < 0)
		{
			c.b = 0;
			c.r -= 0.014f;
			if(c.r < 0)
			{
				c.r = 0;
			}
		}
		if(GetComponent<ParticleSystem>())
		{
			GetComponent<ParticleSystem>().startColor = c;
			foreach(ParticleSystem sys in GetComponentsInChildren<ParticleSystem>())
			{
				sys.startColor = c;
			}
			_mRend.material.color = c;
		}
	}
}
