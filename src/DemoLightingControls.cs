using UnityEngine;

public class DemoLightingControls : MonoBehaviour
{
	public Transform player;

	private void Update()
	{
		// Skips aiming while the player is unassigned or destroyed.
		if (player)
		{
			transform.LookAt(player.position);
		}
	}
}
