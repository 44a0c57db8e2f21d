/*
 * Ammo pickup for the player. When a Player-tagged collider enters its trigger, it adds ammo of
 * the kind named by BoltType, scaled by the matching LevelUpMenu level, to a static count in
 * LevelSystem. It then shows the gain in GameplayUI, saves through LevelUpMenu, plays its sound
 * and removes itself.
 */
using UnityEngine;

public class PickupBolt : MonoBehaviour
{
		public AudioClip audioClip;
		/// <summary>
		/// Set on the first pickup so that later trigger entries during the 4-second destroy delay
		/// do nothing.
		/// </summary>
		bool collided = false;
		public int BoltValue = 5;
		public string BoltType = "Bolt";
		public GameObject[] _objects;

		GameplayUI gameplayUI;
		LevelUpMenu levelUpMenu;

		
		// Use this for initialization
		void Start ()
		{		
				gameplayUI = FindObjectOfType<GameplayUI> ();
				levelUpMenu = FindObjectOfType<LevelUpMenu> ();
				
		}

		void OnTriggerEnter (Collider col)
		{
				if (col.gameObject.tag.Equals ("Player")) {
						if (collided)
								return;
						if (BoltType.Equals ("Bolt")) {
								// BoltValue grows by itself times the level, e.g. 5 at level 2
								// gives 5 + 10 = 15; the "Bolt" type feeds ThunderBoltCount and UI
								// slot 2.
								BoltValue += BoltValue * levelUpMenu.thunderBoltLevel;
								LevelSystem.ThunderBoltCount += BoltValue;
								gameplayUI.EnableBolt (2, BoltValue);
						} else if (BoltType.Equals ("Flame")) {
								BoltValue += BoltValue * levelUpMenu.fireBoltLevel;
								LevelSystem.FlameBoltCount += BoltValue;
								gameplayUI.EnableBolt (1, BoltValue);
						} else if (BoltType.Equals ("Magic")) {
								BoltValue += BoltValue * levelUpMenu.magicBoltLevel;
								LevelSystem.MagicBoltCount += BoltValue;
								gameplayUI.EnableBolt (3, BoltValue);
						} else if (BoltType.Equals ("Super")) {
								// "Super" adds no ammo; any other unknown type adds nothing, but
								// the save, UI refresh and sound below still run.
								FindObjectOfType<LevelUpMenu> ().ActivateSuperBow ();
						} else {
						
						}
						
						levelUpMenu.Save ();
						gameplayUI.UpdateBoltCounts ();

						collided = true;
						
						if (LevelSystem.SFXOn) {
								GetComponent<AudioSource> ().PlayOneShot (audioClip);
						}

						// The objects in _objects go at once, while this object lasts 4 more
						// seconds so the clip on its own AudioSource can play.
						for (int i = 0; i < _objects.Length; i++) {
							Destroy(_objects[i].gameObject);
						}

			Destroy (gameObject, 4.0f);
				}
		}
}
