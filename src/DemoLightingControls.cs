using UnityEngine;

public class DemoLightingControls : MonoBehaviour
{
	public Transform player;

	private void Update()
	{
		// The bool cast skips aiming while the player is unassigned or destroyed.
		if ((bool)player)
		{
			base.transform.LookAt(player.position);
		}
	}
}
