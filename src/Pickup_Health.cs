/*
 * Health pickup that heals only a Player-tagged collider whose vp_PlayerDamageHandler health is
 * below MaxHealth. It adds HEALTH_VALUE, scaled by the LevelUpMenu health level, through the
 * player's vp_PlayerEventHandler Health, refreshes the health bar, plays a sound, hides itself and
 * destroys itself after 4 seconds. A player at full health leaves it in place to be taken later.
 */
using UnityEngine;

public class Pickup_Health : MonoBehaviour {
		public AudioClip audioClip;
		bool collided = false;
		public int HEALTH_VALUE = 5;
		GameplayUI gamePlayUI;
		LevelUpMenu levelUpMenu;

	void Start () {
				gamePlayUI = FindObjectOfType<GameplayUI> ();
				levelUpMenu = FindObjectOfType<LevelUpMenu> ();
		}

		void OnColliderenter (Collision col)
		{
				if (collided)
						return;
				if (col.gameObject.tag.Equals ("Player") && col.gameObject.GetComponent<vp_PlayerDamageHandler> ().m_CurrentHealth < col.gameObject.GetComponent<vp_PlayerDamageHandler> ().MaxHealth) {
						HEALTH_VALUE = HEALTH_VALUE + (HEALTH_VALUE * levelUpMenu.playerHealthLevel);
						collided = true;
						col.gameObject.GetComponent<vp_PlayerEventHandler> ().Health.Set.Invoke (col.gameObject.GetComponent<vp_PlayerEventHandler> ().Health.Get.Invoke () + HEALTH_VALUE);
						gamePlayUI.UpdateHealthBar ();
						if (LevelSystem.SFXOn) {
								GetComponent<AudioSource> ().volume = gamePlayUI._slider2.value;
								GetComponent<AudioSource> ().PlayOneShot (audioClip);
						}
						
						GetComponent<Renderer> ().enabled = false;
						
						Destroy (gameObject, 4.0f);
				}
		}

		void OnTriggerEnter (Collider col)
		{
			if (collided)
				return;
			if (col.gameObject.tag.Equals ("Player") && col.gameObject.GetComponent<vp_PlayerDamageHandler> ().m_CurrentHealth < col.gameObject.GetComponent<vp_PlayerDamageHandler> ().MaxHealth) {
				// Example: 5 at playerHealthLevel 2 gives 5 + 10 = 15; the new health is the
				// current health plus this amount, and nothing here caps it at MaxHealth.
				HEALTH_VALUE = HEALTH_VALUE + (HEALTH_VALUE * levelUpMenu.playerHealthLevel);
				collided = true;
				col.GetComponent<vp_PlayerEventHandler> ().Health.Set.Invoke (col.GetComponent<vp_PlayerEventHandler> ().Health.Get.Invoke () + HEALTH_VALUE);
				gamePlayUI.UpdateHealthBar ();
				if (LevelSystem.SFXOn) {
					GetComponent<AudioSource> ().PlayOneShot (audioClip);
				}
				
				// Only the renderer is hidden; collided stops the still-active collider from
				// healing again before the object is destroyed.
				GetComponent<Renderer> ().enabled = false;
				
				Destroy (gameObject, 4.0f);
			}
		}
}
