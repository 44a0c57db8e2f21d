/*
 * Plays an intro camera flight along the iTween path "StartPath" while the first-person player is
 * locked out. During the flight the player's weapons, input, controller, damage handling, gameplay
 * canvas and HUD are disabled. Start disables them and launches two coroutines: Waiter keeps them
 * off for TimeToWait seconds, then restores them and destroys this camera object, and Activator
 * starts the linked switch's SimpleWaiter after a delay. Update re-applies the off state every
 * frame while youshouldbeoff is set, and releasing Space ends the intro early. Setting
 * thingstoswitchoff leaves every player component untouched and turns off the Space skip.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Duration in seconds of the path movement; by default Activator also waits this long before
	/// firing the switch.
	/// </summary>
	public float animationTime=10;
	/// <summary>
	/// Seconds that Waiter keeps the player components disabled before restoring them and
	/// destroying this object.
	/// </summary>
	public float TimeToWait=10;
	public bool _rotationEnabled=true;
	public SpawnSwitchHandler _switch;
	public GameObject LookAt;
	/// <summary>
	/// Set by Waiter when it starts; while it is true and thingstoswitchoff is false, Update
	/// disables the player components every frame.
	/// </summary>
	private bool youshouldbeoff;
	/// <summary>
	/// Delay for Activator, used instead of animationTime when enableSwitchAtStart is true.
	/// </summary>
	public float customwaiter=5;
	public bool thingstoswitchoff;
	public bool enableSwitchAtStart;

	/// <summary>
	/// StartCoroutine runs a coroutine up to its first yield at once, so youshouldbeoff is already
	/// true when Start returns, before the first Update. With TimeToWait 10, the player is locked
	/// out for 10 seconds, then re-enabled in the same frame that this object is queued for
	/// destruction.
	/// </summary>
	private IEnumerator Waiter(){
		youshouldbeoff=true;
		if(!thingstoswitchoff){
			FindObjectOfType<vp_FPWeapon>().enabled=false;
			// The melee and shooter components are checked before use; the rest are dereferenced
			// unchecked, so each must exist in the scene or this line throws.
			if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
				FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=false;
				FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=false;
			}
			if(FindObjectOfType<vp_FPWeaponShooter>()){
				FindObjectOfType<vp_FPWeaponShooter>().enabled=false;
				foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
					if(R!=null){
						R.enabled=false;
					}
				}
			}
			FindObjectOfType<Hud_Manager>().enabled=false;
			FindObjectOfType<vp_FPInput>().enabled=false;
			FindObjectOfType<vp_FPController>().enabled=false;
			FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=false;
			FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=false;
			FindObjectOfType<GameplayUI>().enabled=false;
			
			yield return new WaitForSeconds(TimeToWait);
			
			FindObjectOfType<vp_FPWeapon>().enabled=true;
			if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
				FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=true;
				FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=true;
			}
			if(FindObjectOfType<vp_FPWeaponShooter>()){
				FindObjectOfType<vp_FPWeaponShooter>().enabled=true;
				foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
					if(R!=null){
						R.enabled=true;
					}
				}
			}
			FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=true;
			FindObjectOfType<GameplayUI>().enabled=true;

			FindObjectOfType<vp_FPInput>().enabled=true;
			FindObjectOfType<vp_FPController>().enabled=true;
			FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=true;
			FindObjectOfType<Hud_Manager>().enabled=true;
			youshouldbeoff=false;

			Destroy(this.gameObject);
		}else{
			yield return new WaitForSeconds(TimeToWait);
		}
		
		
	}
	void Start () {
		// Movement is local-space and linear over animationTime seconds; orientToPath turns the
		// camera along the path only when _rotationEnabled is true, and otherwise LateUpdate aims
		// it.
		iTween.MoveTo(this.gameObject,iTween.Hash("path",iTweenPath.GetPath("StartPath"),"easetype","linear","time",animationTime,"islocal",true,"orientToPath",_rotationEnabled,"lookTime",0.2f));

		if(!thingstoswitchoff){
			FindObjectOfType<vp_FPWeapon>().enabled=false;
			if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
				FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=false;
				FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=false;
			}
			if(FindObjectOfType<vp_FPWeaponShooter>()){
				FindObjectOfType<vp_FPWeaponShooter>().enabled=false;
				foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
					if(R!=null){
						R.enabled=false;
					}
				}
			}
			FindObjectOfType<vp_FPInput>().enabled=false;
			FindObjectOfType<vp_FPController>().enabled=false;
			FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=false;
			FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=false;
			FindObjectOfType<GameplayUI>().enabled=false;
			FindObjectOfType<Hud_Manager>().enabled=false;	
		}
		// Both coroutines run on this component, so they stop when this object is destroyed.
		StartCoroutine(Waiter());
		StartCoroutine(Activator());
	}
	/// <summary>
	/// With enableSwitchAtStart false and animationTime 10, the switch fires 10 seconds after
	/// Start, at the end of the path; with it true, the switch fires after customwaiter seconds (5
	/// by default).
	/// </summary>
	private IEnumerator Activator(){
		if(!enableSwitchAtStart){
			yield return new WaitForSeconds(animationTime);
		}else{
			yield return new WaitForSeconds(customwaiter);
		}

		if(_switch){
			StartCoroutine(_switch.SimpleWaiter());
			// Clearing the reference makes the switch fire at most once, whether from here or from
			// the Space skip in Update.
			_switch=null;
		}
	}
	
	
	/// <summary>
	/// LateUpdate runs after Update, so the camera faces LookAt from the position iTween moved it
	/// to this frame.
	/// </summary>
	void LateUpdate(){
		if(LookAt && !_rotationEnabled){
			transform.LookAt(LookAt.transform);
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {


		// Disabling the components again every frame keeps the player locked out even if other
		// code re-enables one of them during the intro.
		if(youshouldbeoff){
			if(!thingstoswitchoff){
				FindObjectOfType<vp_FPWeapon>().enabled=false;
				if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
					FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=false;
					FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=false;
				}
				if(FindObjectOfType<vp_FPWeaponShooter>()){
					FindObjectOfType<vp_FPWeaponShooter>().enabled=false;
					foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
						if(R!=null){
							R.enabled=false;
						}
					}
				}
				FindObjectOfType<vp_FPInput>().enabled=false;
				FindObjectOfType<vp_FPController>().enabled=false;
				FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=false;
				FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=false;
				FindObjectOfType<GameplayUI>().enabled=false;
				FindObjectOfType<Hud_Manager>().enabled=false;
			}
		}else{

			if(!thingstoswitchoff){
				FindObjectOfType<vp_FPWeapon>().enabled=true;
				if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
					FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=true;
					FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=true;
				}
				if(FindObjectOfType<vp_FPWeaponShooter>()){
					FindObjectOfType<vp_FPWeaponShooter>().enabled=true;
					foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
						if(R!=null){
							R.enabled=true;
						}
					}
				}

				FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=true;
				FindObjectOfType<GameplayUI>().enabled=true;
				FindObjectOfType<vp_FPInput>().enabled=true;
				FindObjectOfType<vp_FPController>().enabled=true;
				FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=true;
				FindObjectOfType<Hud_Manager>().enabled=true;
			}
		}


		// GetKeyUp is true only on the frame Space is released; the skip re-enables everything at
		// once and destroys this object.
		if(Input.GetKeyUp(KeyCode.Space) && !thingstoswitchoff)
		{

			StopCoroutine(Waiter());
			StopCoroutine(Activator());
			youshouldbeoff=false;

			if(_switch){
				StartCoroutine(_switch.SimpleWaiter());
				_switch=null;
			}



			FindObjectOfType<vp_FPWeapon>().enabled=true;
			if(FindObjectOfType<vp_FPWeaponMeleeAttack>()){
				FindObjectOfType<vp_FPWeaponMeleeAttack>().enabled=true;
				FindObjectOfType<vp_FPWeaponMeleeAttack>().GetComponentInChildren<Renderer>().enabled=true;
			}
			if(FindObjectOfType<vp_FPWeaponShooter>()){
				FindObjectOfType<vp_FPWeaponShooter>().enabled=true;
				foreach(Renderer R in FindObjectOfType<vp_FPWeaponShooter>().GetComponentsInChildren<Renderer>()){
					if(R!=null){
						R.enabled=true;
					}
				}
			}

			FindObjectOfType<GameplayUI>().GetComponent<Canvas>().enabled=true;
			FindObjectOfType<GameplayUI>().enabled=true;
			FindObjectOfType<vp_FPInput>().enabled=true;
			FindObjectOfType<vp_FPController>().enabled=true;
			FindObjectOfType<vp_FPPlayerDamageHandler>().enabled=true;
			FindObjectOfType<Hud_Manager>().enabled=true;

			Destroy(transform.gameObject);

		}
	}
}
