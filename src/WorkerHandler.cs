/*
 * Drives one enemy with a NavMeshAgent, using a per-frame state machine in Update. The enemy roams
 * or follows waypoints until the tagged target comes within eyesight. It then chases and attacks
 * in melee or with a magic projectile. When its health runs out it dies by ragdoll or, for bosses,
 * by a death animation. Callers report a hit with DamageArea, which picks the hit-animation index,
 * and then DamageMe, which lowers health and at zero sets isDead and records kill statistics. The
 * next Update sees isDead and runs the death branch once, while coroutines pause and resume the
 * agent around hit reactions, summoning and corpse removal.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class WorkerHandler : MonoBehaviour
{
	
	/// <summary>
	/// Start sets this randomly for names containing Worker or Guard. While it is true, a hit taken
	/// when no melee attack has just landed plays Block instead of a hit animation.
	/// </summary>
	public bool shield;
	public GameObject _shieldModel;
	
	/// <summary>
	/// When true, Start attaches PartEffectToShowBoss to this object and the death branch spawns
	/// Key at the body's position.
	/// </summary>
	public bool KeyDropBoss;
	public GameObject Key;
	
	public GameObject PartEffectToShowBoss;
	
	// Settings
	[Range( 0, 100 )]
	public int _damage = 5; // Damage to player
	/// <summary>
	/// Start scales _health and _damage by difficulty with integer math. On difficulty 0, health
	/// 100 becomes 50 and damage 5 becomes 2. On difficulty 2 they become 200 and 10.
	/// </summary>
	[Range( 0, 15000 )]
	public int _health = 100; // NPC HP
	[Range( 0, 1000 )]
	public int _roamRange = 15; // NPC roaming Range
	[Range( 0, 1000 )]
	public int _eyeSightViewDistance = 15; // Eyesight of the enemy
	[Range( 0, 50 )]
	public int _attackDistance = 3; // Attacking range
	/// <summary>
	/// Starts huge so the first cooldown check against meleeAttackRate passes at once.
	/// </summary>
	private float timeSinceAttackLast = int.MaxValue;
	/// <summary>
	/// Minimum seconds between two attacks, used by both the melee path (DoAttack) and the ranged
	/// firing path.
	/// </summary>
	public float meleeAttackRate = 2.0f;
	/// <summary>
	/// Any non-zero value makes Start set the agent speed to zero, except for General or Necro
	/// names. Within this class, speed comes back only through StopSummoning or the end of a hurt
	/// reaction.
	/// </summary>
	public float intialwait = 1.0f;
	public string _targetTag = "Player"; // Target tag
	public int XP_Val = 1;
	/// <summary>
	/// Holds the agent speed read in Start, before any zeroing, and is the value restored after
	/// hurt reactions and summoning.
	/// </summary>
	public float _speed;
	public bool Burning;
	
	/// <summary>
	/// Set by DamageArea. At death it selects which rigidbodies receive force and which kill
	/// counter is raised.
	/// </summary>
	public ParentCollisionHandler.DamageArea _lastDamageArea;
	
	public AnimationClip[] _hits; // HitAnimations
	public string[] animationStrings;
	/// <summary>
	/// Index into animationStrings and _hits. It is 0 for torso and arms, 1 for head, eyes and
	/// neck, 2 for crotch and left leg, 3 for right leg and feet, and 4 for a bolt.
	/// </summary>
	private int _positionOfHit;
	
	/// <summary>
	/// True means the next idle frame picks a new roam or waypoint destination. Picking one sets it
	/// false, and arrival sets it true again.
	/// </summary>
	private bool _walkAgain = true;
	
	/// <summary>
	/// Told RemoveUnit when the corpse fade starts, so the spawner can account for this unit.
	/// </summary>
	public Spawner mOwner;
	
	
	public AudioClip[] damaged;
	public AudioClip[] attack;
	public AudioClip[] generalSounds;
	public AudioClip[] die;
	/// <summary>
	/// When non-empty, entry 0 is the death force and entry 1 the position it is applied at.
	/// </summary>
	public Vector3[] ForceRec;
	
	private AudioSource audioSource;
	
	public bool isboss;
	public bool isRangedEnemy;
	
	private Animator _childAnimator;

	public GameObject DancingSkullerPrefab;
	public bool DancingOrc;
	
	// Waypoint system
	public GameObject[] _waypoints;
	
	public float exp;
	public GameObject expOrb;
	
	public bool disableXp;
	
	public float meleeAttackNext;
	private GameObject _target;
	public NavMeshAgent _agent;
	
	public bool isDead;
	
	/// <summary>
	/// Centre of the FreeRoam sphere, fixed at spawn.
	/// </summary>
	private Vector3 _startpos;
	
	public GameObject _thisObject;
	
	public GameObject _ragDolledObject;
	
	public GameObject CorpseFadeParticle;
	
	/// <summary>
	/// Set on the first dead frame so the death branch in Update runs only once.
	/// </summary>
	private bool _ragDollInstance;
	
	/// <summary>
	/// Set by sight distance in Update or by taking damage. Nothing in this class clears it, so an
	/// enemy never returns to roaming once engaged.
	/// </summary>
	public bool _targetAqquired;
	
	public string[] _attackAnims;
	/// <summary>
	/// Index of the chosen entry in _attackAnims, so the same bool can be cleared on a later frame.
	/// </summary>
	public int whichAnim;
	
	private Vector3 posAtTargetAquisition;
	
	private KeyDrop keydrop;
	
	private bool Enraged;
	
	/// <summary>
	/// Keeps the configured _attackDistance so the Necro range switch in Update can halve it and
	/// later restore it.
	/// </summary>
	private float TempAttackRange;
	
	private bool isAttackingRange;
	
	/// <summary>
	/// While true, Update clears the movement bools and returns before any chase or attack logic.
	/// </summary>
	private bool isSummoning;
	
	private bool OnStop;
	
	/// <summary>
	/// True while WaitForHurtAnimationToStop runs. It keeps SimpleWaiter from repathing and blocks
	/// a new hit animation unless the hit came from a bolt.
	/// </summary>
	private bool GotHit;
	
	/// <summary>
	/// Runs five seconds after a necromancer starts summoning. It shuts the spawners, switches the
	/// animator back to Run and restores speed. Resetting timeSinceAttackLast makes the next attack
	/// wait a full meleeAttackRate.
	/// </summary>
	IEnumerator StopSummoning() {
		yield return new WaitForSeconds( 5.0f );
		GetComponent<NecroSpawner>().DeactivateAllSpawners();
		isSummoning = false;
		_childAnimator.SetBool( "Summon", false );
		_childAnimator.SetBool( "Run", true );
		timeSinceAttackLast = 0;
		_agent.speed = _speed;
	}
	
	void Start() {
		// One factor from 0.9 to 1.1 goes on both the live and the ragdoll model, so the swap at
		// death keeps the same size.
		float _rndPosNeg = Random.Range( 0.9f, 1.1f ); 
		_thisObject.transform.localScale = new Vector3( _rndPosNeg, _rndPosNeg, _rndPosNeg );
		
		if (_ragDolledObject)
			_ragDolledObject.transform.localScale = new Vector3( _rndPosNeg, _rndPosNeg, _rndPosNeg );
		// Slightly random scale
		
		if (gameObject.name.Contains("Worker") || gameObject.name.Contains("Guard")) {
			// The int overload returns 0 to 99, so there is a 50% shield chance. Without a shield,
			// the shield model is destroyed.
			int rand = Random.Range(0, 100);
			if (rand < 50) {
				shield = true;
			} else {
				shield = false;
				Destroy(_shieldModel);
			}
			

		} else if (gameObject.name.Contains("Dragon")) {
			// Dragons get a random local height between -2.1 and 0.1.
			_thisObject.transform.localPosition = new Vector3( _thisObject.transform.localPosition.x, Random.Range( -2.1f, 0.1f ), _thisObject.transform.localPosition.z );
		}
			// slightly more random height for dragons
		
			TempAttackRange = _attackDistance;
		// Due to magic usage i saved the original distance here
		
		if (KeyDropBoss && PartEffectToShowBoss)
		 {
			// Show particle effect the player must pick up the item
			GameObject _partEffect = Instantiate( PartEffectToShowBoss, this.transform.position, PartEffectToShowBoss.transform.rotation );
			_partEffect.transform.parent = this.transform;
		 }
		
		// Any difficulty value other than 0 or 2 leaves health and damage unchanged.
		if( GameplayUI.DifSettings == 0 ) {
			_health = _health / 2;
			_damage = _damage / 2;
		} else if( GameplayUI.DifSettings == 1 ) {
			// Normal
		} else if( GameplayUI.DifSettings == 2 ) {
			_health = _health * 2;
			_damage = _damage * 2;
		}
		
		audioSource = GetComponent<AudioSource>();
		
		// The volume comes from the gameplay UI slider, except in scene 0.
		if (audioSource && Application.loadedLevel != 0) {
			audioSource.volume = FindObjectOfType<GameplayUI>()._slider2.value;
		}
		// A child Animator is preferred, with this object's own Animator as the fallback. Update
		// repeats this lookup while none is found.
		_childAnimator = GetComponentInChildren<Animator>();
		
		if (!_childAnimator) {
			_childAnimator = GetComponent<Animator>();
		}
		
		if( !_agent ) {
			_agent = GetComponent<NavMeshAgent>();
		}
		
		// A dancing orc starts stopped and dancing, and Update disables its agent every frame.
		if (DancingOrc) {
			_childAnimator.SetBool("Dancing", true);
			_agent.velocity = Vector3.zero;
			_agent.Stop();
							
		}
				
		_startpos = this.transform.position;
		
		// Read before the speed is zeroed below, so it keeps the speed set on the agent.
		_speed  = _agent.speed;
		
		if (gameObject.name.Contains("Skele") || gameObject.name.Contains("Skull") || intialwait != 0.0f) {
			if( gameObject.name.Contains( "General" ) || gameObject.name.Contains( "Necro" ) ) {
				// Some awakening boss scenes let you decide here
			} else {
			_agent.speed = 0.0f;
			}

		} else {
			// Melee and other enemies dont stand in their entry degree, they run directly in..
		}
		
		_agent.enabled = true;
		// Random.Range(5, 6) on ints always returns 5, so every non-Tank agent gets radius 0.5.
		if (!gameObject.name.Contains("Tank"))
			_agent.radius = Random.Range(5, 6) / 10.0f;
		
		if( !_target ) {
			_target = GameObject.FindGameObjectWithTag( _targetTag );
		}
		// Cached so CorpseFade can report the death position.
		keydrop = FindObjectOfType<KeyDrop>();
	}
		
	
	/// <summary>
	/// After val seconds, and only if no hurt reaction is running, the enemy heads to a random
	/// point near the target, or roams if there is none. Update passes 0, which still defers the
	/// work to a later frame.
	/// </summary>
	IEnumerator SimpleWaiter(float val) {
		yield return new WaitForSeconds( val );
		if (!GotHit && _agent) {
			if (_agent.isActiveAndEnabled) 	{
				_agent.Resume();		
			}
			
			if (_target) {
				// Random point around the player
				if (_agent.isActiveAndEnabled) 	{
				_agent.destination = GetRandomPointNearPlayer();
				_agent.Resume();
				}
			} else if (_agent.isActiveAndEnabled)
				{
					print("Got here");
				FreeRoam();
				}
				
		}
		
		if (_agent.isActiveAndEnabled) 	{
		_agent.Resume();
		}
	}
				
	/// <summary>
	/// Spawns three skullers three seconds apart, nine seconds in all, then disables the component.
	/// CorpseFade waits ten seconds for a dancing orc, so every skuller is out before the body
	/// goes.
	/// </summary>
	IEnumerator _skullerSpawn() {
		for (int i = 0; i < 3; i++) {
		yield return new WaitForSeconds(3);
		Instantiate(DancingSkullerPrefab, transform.position, DancingSkullerPrefab.transform.rotation);
		}
		enabled = false;
		
	}
				
	void Update() {
		// Nothing runs while the game is paused, including the attack cooldown timer.
		if (Time.timeScale <= 0.0f) {
			return;
		}
			
		if (_childAnimator == null) {
			_childAnimator = GetComponentInChildren<Animator>();
			if (_childAnimator == null) {
				_childAnimator = GetComponent<Animator>();
			}


		}
		
		// A summoning enemy holds still. Its attack cooldown also does not advance, because the
		// timer update comes after this return.
		if (isSummoning) {
			_childAnimator.SetBool("Run", false);
			_childAnimator.SetBool("BurnRun", false);
			_childAnimator.SetBool("Idle", false);
			return;
		}
		
		
		timeSinceAttackLast += Time.deltaTime;
	
			
		// There is a 1-in-5000 chance per frame, which is about one ambient sound every 83 seconds
		// at 60 fps.
		if (Random.Range(0, 5000) == 0 && generalSounds.Length > 0) {
			audioSource.PlayOneShot(
					generalSounds[Random.Range(0, generalSounds.Length)]);
		}
		if (!_targetAqquired && _target != null) {
			float distance = Vector3.Distance(transform.position,
					_target.transform.position);
			if (distance < _eyeSightViewDistance) {
				
				_targetAqquired = true;
				if (isRangedEnemy) {
					posAtTargetAquisition = transform.position;
				}
			}			
		}
		
		
		// Ranged enemies clear their current attack bool and show running every frame. The attack
		// bool is set again only on a frame where they fire.
		if (isRangedEnemy) {
			_childAnimator.SetBool(_attackAnims[whichAnim], false);
			if (Burning) {
				_childAnimator.SetBool("BurnRun", true);
				_childAnimator.SetBool("Idle", false);
			} else {
				_childAnimator.SetBool("Run", true);
				_childAnimator.SetBool("Idle", false);
			}
		}
		
		// A squared speed above 1 means the enemy is moving faster than 1 unit per second. While
		// moving, every attack bool is cleared so no attack pose plays during movement.
		if (_agent && _agent.velocity.sqrMagnitude > 1.0f && !isDead && _agent.speed != 0) {
			// Stop some ghosting/skating effects..
			if (Burning) {
				
				_childAnimator.SetBool("BurnRun", true);
				_childAnimator.SetBool("Idle", false);
			} else if (_childAnimator != null) {
			

				_childAnimator.SetBool("Run", true);
				_childAnimator.SetBool("Idle", false);
			}

			// Unset EVERY attack, probably not the BEST solution but certainly a robust one..
			for( int i = 0; i < _attackAnims.Length; i++ ) {
				_childAnimator.SetBool( _attackAnims[i], false );
			}
			
		} else {
			if (!isDead && !isboss)
			_childAnimator.SetBool("Idle", false);
		}
		
		// The dancing orc faces the target and has its agent disabled every frame. It is excluded
		// from the chase branch below.
		if (DancingOrc) {
			this.transform.LookAt( _target.transform );
			_childAnimator.SetBool("Dancing", true);
			_agent.enabled = false;
		}
		
		// This heads an else-if chain, so a frame without a target only searches for one and skips
		// the death, chase and roam branches.
		if (!_target) { // In case the target dies.
			_target = GameObject.FindGameObjectWithTag(_targetTag);
		} else if (isDead) { // Enemy death handler
		
			if (_agent.isActiveAndEnabled) 	{
			_agent.Resume();
			_agent.destination = transform.position;
			}			
			
			if (!_ragDollInstance) { // Already died ?
			
				_ragDollInstance = true;
			
				// Hitscan bullet components attached under the body are removed before the body
				// turns into a ragdoll.
				vp_HitscanBullet[] _hitScanBullets = GetComponentsInChildren<vp_HitscanBullet>();
				
				for (int i = 0; i < _hitScanBullets.Length; i++) {
					if (i < _hitScanBullets.Length + 1) {
						Destroy(_hitScanBullets[i]);
					}
				}
				
				if (GetComponent<DroppedItemsOnDeath>())
				 GetComponent<DroppedItemsOnDeath>().GoBoom();

				
				if (KeyDropBoss) {
					// Drop the key
					Instantiate(Key, transform.position, Key.transform.rotation);
				}
				
		
				// For a non-boss with a separate ragdoll, the live model is destroyed and the
				// ragdoll shown. Particles are re-parented to the ragdoll's first rigidbody so
				// they follow the corpse.
				if (_ragDolledObject && !isboss) { // If there is a ragdolled object in the enemy
					Destroy (_thisObject);
					_ragDolledObject.SetActive(true);
					ParticleSystem[] _parti =
							GetComponentsInChildren<ParticleSystem>();
					for (int i = 0; i < _parti.Length; i++) {
						_parti[i].transform.parent = _ragDolledObject.GetComponentInChildren<Rigidbody>().transform;
					}
					Rigidbody[] rag = _ragDolledObject.GetComponentsInChildren<Rigidbody>();
					// Only rigidbodies with a GlobalColliderController get force. After
					// DisableKillCountForObject, each of them gets an explosion of 2500 with
					// radius 3. Otherwise the body part matching _lastDamageArea gets ForceRec[0]
					// at ForceRec[1], or Dir times 5 when ForceRec is empty. For a LeftEye hit,
					// every other part gets the same push at twice the recorded force.
					foreach (Rigidbody r in rag) {
						// Force applied both with Dir and magnitude so that he didnt fly away by standing on the ground
						Vector3 Dir = -transform.position + (transform.up * 5.8f);
						// For Heavy weapons apply AOE dmg..
						if (r.GetComponent<GlobalColliderController>()) {
						if (disabled) {
						r.AddExplosionForce( 2500, transform.position, 3 );
						} else if (r.GetComponent<GlobalColliderController>()._damageType == _lastDamageArea) {
							if (ForceRec.Length > 0) {
								r.AddForceAtPosition(ForceRec[0], ForceRec[1]);
							} else {
								r.AddForce(Dir * 5);
							}
						} else if (_lastDamageArea == ParentCollisionHandler.DamageArea.LeftEye) {
							// Hack
							if (ForceRec.Length > 0) {
								r.AddForceAtPosition(ForceRec[0] * 2, ForceRec[1]);
							} else {
								r.AddForce(Dir * 5);
							}
						}
						}
					}
					
					// Fade corpse way much easier in an extra method
					StopAllCoroutines();
					// StopAllCoroutines cancels pending hurt, waiter and summon coroutines, which
					// would otherwise still make their agent and animator calls on the dead enemy.
					StartCoroutine( CorpseFade() );
					// A dancing orc stays enabled until _skullerSpawn has spawned its three
					// skullers and disabled the component itself.
					if (DancingOrc) {
						StartCoroutine(_skullerSpawn());
					} else {
					enabled = false;
					}
					// Disable the script
				} else if( !isboss ) {
					// Without a separate ragdoll, RagdollHelper switches this object's own
					// rigidbodies to physics, and the same force rules apply. The component stays
					// enabled, but _ragDollInstance stops this branch from repeating.
					GetComponent<RagdollHelper>().ragdolled = true;
					ParticleSystem[] _parti =
							GetComponentsInChildren<ParticleSystem>();
					for (int i = 0; i < _parti.Length; i++) {
						_parti[i].transform.parent = GetComponentInChildren<Rigidbody>().transform;
					}		
					// Ragdoll

					Rigidbody[] r = GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody r2 in r) {
						Vector3 Dir = -transform.position + (transform.up * 5.8f);
						if (r2.GetComponent<GlobalColliderController>()) {
						if (disabled) {
						r2.AddExplosionForce( 2500, transform.position, 3 );
						} else 	if (r2.GetComponent<GlobalColliderController>()._damageType == _lastDamageArea) {
							if (ForceRec.Length > 0) {
								r2.AddForceAtPosition(ForceRec[0], ForceRec[1]);
							} else {
								r2.AddForce(Dir * 5);
							}
						} else if (_lastDamageArea == ParentCollisionHandler.DamageArea.LeftEye) {
							// Hack
							if (ForceRec.Length > 0) {
								r2.AddForceAtPosition(ForceRec[0] * 2, ForceRec[1]);
							} else {
								r2.AddForce(Dir * 5);
							}
						}
						}
					}		
					
					StopAllCoroutines();
					StartCoroutine( CorpseFade() );
				} else {
					if (_agent) {
						_agent.destination = this.transform.position;
					}
					_childAnimator.SetBool("Run", false);
					_childAnimator.SetBool("Attack1", false);
					_childAnimator.SetBool("Idle", false);
					_childAnimator.SetBool("Attack2", false);
					_childAnimator.SetBool("Hit", false);
					_childAnimator.SetBool("Attack3", false);
					_childAnimator.SetBool("BurnRun", false);
					_childAnimator.SetBool("HitBody", false);
					_childAnimator.SetBool("HitLeg", false);
					_childAnimator.SetBool("HitCrotch", false);
					_childAnimator.SetBool("HitElectro", false);		
					_childAnimator.SetBool("HitHead", false);	
					_childAnimator.SetBool ("Summon", false);
					// In case something unset could cause it to float around :3		
					
					if (gameObject.GetComponent<GeneralWatcher>()) {
						gameObject.GetComponent<GeneralWatcher>().OnDone();
					}
					
					_childAnimator.SetBool("Death", true);		
					if (gameObject.GetComponent<NecroEndScenarioHandler>()) {
						
						gameObject.GetComponent<NecroEndScenarioHandler>().DoIt();
					}
					
					StopAllCoroutines();
					Destroy(this);
				}
			}
		} else if (_targetAqquired && !DancingOrc) {
			
			// Two independent draws from 0 to 299 match with a chance of 1 in 300 per frame, which
			// is about one summon every 5 seconds at 60 fps. If no spawner is returned, nothing
			// happens on that frame.
			int rand = Random.Range(0, 300);
			if ( rand == Random.Range(0, 300) && gameObject.name.Contains( "Necro" ) && !isSummoning) {
				GameObject point = GetComponent<NecroSpawner>().ActivateRandomSpawner();
				if (point != null) {
					_thisObject.transform.LookAt(point.transform.position);
					isSummoning = true;
					_agent.speed = 0;
					_childAnimator.SetBool("Summon", true);
					StartCoroutine("StopSummoning");
				}
			} else {
			
				if (isSummoning) {
					return;
				}

				// The enemy turns only around the vertical axis, using the target's x and z with
				// its own height.
				if (_agent.velocity.sqrMagnitude > 0.1f || isRangedEnemy) {
					_thisObject.transform.LookAt(new Vector3( _target.transform.position.x, transform.position.y,  _target.transform.position.z ) );
				}
				Debug.DrawLine(transform.position, _target.transform.position, Color.red);
				
				// A necromancer switches to melee inside half its original range. With
				// TempAttackRange 15, closer than 7.5 units gives _attackDistance 7 (the int cast
				// truncates) and melee, and otherwise 15 and ranged.
				if (gameObject.name.Contains("Necro")) {
					if (Vector3.Distance(transform.position, _target.transform.position) < TempAttackRange/2.0f) {
						_attackDistance = (int)(TempAttackRange/2.0f);
						isRangedEnemy = false;
					} else {
						_attackDistance = (int)TempAttackRange;
						isRangedEnemy = true;
					}
				}
			
				// Melee attacks need the enemy to be nearly stopped. Ranged enemies may fire while
				// moving.
				if (Vector3.Distance(transform.position, _target.transform.position) < _attackDistance
					&& (_agent.velocity.sqrMagnitude < 1.0f || isRangedEnemy)) 
				{
					if (Burning) {
						_childAnimator.SetBool("BurnRun", false);
					} else
						_childAnimator.SetBool("Run", false);
		
					// Play each one randomly because of visual effects..
					if (isRangedEnemy) {
						// The line runs from 2 up and 2 along world z to the target's chest
						// height. The enemy fires only if the first thing hit carries vp_SimpleHUD
						// or has Trigger in its name. Any other hit counts as blocked, and the
						// enemy repaths near the player.
						if (timeSinceAttackLast > meleeAttackRate) {
							RaycastHit hit;

							if(Physics.Linecast(transform.position+new Vector3(0.0f, 2.0f, 2.0f), _target.transform.position+new Vector3(0.0f, 1.0f, 0.0f), out hit)) {

								Debug.DrawLine(transform.position+new Vector3(0.0f, 2.0f, 1.0f), _target.transform.position+new Vector3(0.0f, 1.0f, 0.0f), Color.magenta);
	
								if( hit.transform.GetComponent<vp_SimpleHUD> () || hit.transform.name.Contains( "Trigger")) {
								
									_childAnimator.SetBool("Idle", false);
									StartCoroutine( GetComponentInChildren<ShootMagicProjectile>().Fire(hit.transform.gameObject, 0.5f ) );
									if (LevelSystem.SFXOn && attack.Length > 0) {
										audioSource.PlayOneShot(attack[Random.Range(0, attack.Length)]);
									}
									// Ranged necromancers always use attack 0. DoAttack draws
									// melee necromancer attacks from 1 upward, keeping the two
									// apart.
									whichAnim = Random.Range(0, _attackAnims.Length);
									if ( this.gameObject.name.Contains( "Necro" ) ) {
									whichAnim = 0;	
									}
									
									_childAnimator.SetBool(_attackAnims[whichAnim], true);
									timeSinceAttackLast = 0;
									if (_agent.enabled && _agent && _agent.isActiveAndEnabled) {
									_agent.destination = transform.position;
									}
								} else if (_agent.enabled && _agent && _agent.isActiveAndEnabled)
								{ // Blocked i guess
									// Random point around the player
									_agent.destination = GetRandomPointNearPlayer();
								}
								
							}
						}
					} else {
						RaycastHit hit;

						// The melee line check starts higher, at 3 up. With a clear line the enemy
						// halts and calls DoAttack, which applies its own cooldown. A blocked line
						// sends it running and repathing.
						if (Physics.Linecast(transform.position + new Vector3(0.0f, 3.0f, 2.0f), _target.transform.position + new Vector3(0.0f, 2.0f, 0.0f), out hit)) {

							Debug.DrawLine(transform.position + new Vector3(0.0f, 3.0f, 1.0f), _target.transform.position + new Vector3(0.0f, 2.0f, 0.0f), Color.magenta);

							if (hit.transform.GetComponent<vp_SimpleHUD>() || hit.transform.name.Contains("Trigger")) {
								_agent.destination = transform.position;
								_agent.velocity = Vector3.zero;
								_agent.Stop();
								DoAttack();
							} else {
								_childAnimator.SetBool("Run", true);
								StartCoroutine( SimpleWaiter(0.0f ) );
							}
						}
					}
				} else {
					// Out of range, a ranged enemy moves to a point offset by several units on x
					// and z around the target, with each sign chosen by coin flip and its own
					// height kept. A melee enemy repaths through SimpleWaiter, starting a new
					// coroutine every such frame.
					withinAttackingDistance = false;
					if (_agent.enabled) {
						if (isRangedEnemy) {
							float ranX;

							if (Random.Range(0,2) == 0) {
								ranX = Random.Range(4, 7);
							} else {
								ranX = Random.Range( -4, -7 );
							}
							
							float ranZ;
							
							if (Random.Range(0,2) == 0) {
								ranZ = Random.Range(4, 7);
							} else {
								ranZ = Random.Range( -4, -7 );
							}
							
							if (_agent && _agent.isActiveAndEnabled) {
							if (_agent && _agent.isActiveAndEnabled && _agent.enabled) {
							_agent.destination = new Vector3(_target.transform.position.x  + ranX, transform.position.y, _target.transform.position.z + ranZ);
							}
							}
						} else {
							StartCoroutine( SimpleWaiter(0.0f ) );
						}
					}
					_childAnimator.SetBool(_attackAnims[whichAnim], false);
					_childAnimator.SetBool("Run", true);
				}
			}
		} else if (_walkAgain) {
			// An empty waypoint array falls back to roaming around the start position.
			if (_waypoints.Length <= 0) {
				FreeRoam();
			} else {
				WayPointMovement();
			}
		} else {
			// Arrival needs a finished path calculation, a remaining distance within the stopping
			// distance, and either no path or a squared speed of at most 1. Only then is a new
			// roam or waypoint chosen.
			Debug.DrawLine(transform.position, _agent.destination, Color.green);
			if (!_agent.pathPending && _agent.enabled)
			{
				if (_agent.remainingDistance <= _agent.stoppingDistance)
				{
					if (!_agent.hasPath || _agent.velocity.sqrMagnitude <= 1.0f)
					{
						_walkAgain = true;
					}
				}
			} else if (!isboss) {
				_childAnimator.SetBool("Idle", true);
				_childAnimator.SetBool("Run", false);
			}
		}
	}
	
	/// <summary>
	/// Builds 360 points one unit from the target and picks one. It then draws x between the
	/// target's x and the point's x plus 1, and z the same way. For a target at (10, 0, 20) and
	/// angle 90, the point is (11, 0, 20), so x falls in 10 to 12 and z in 20 to 21.
	/// </summary>
	Vector3 GetRandomPointNearPlayer()
 {
     Vector3 pos = _target.transform.position;
     Vector3 f = pos;
     Vector3[] positions = new Vector3[360];
     int radius = 1;
     for (int i = 0; i < 360; i++)
     {
         positions[i].x = pos.x + (radius * Mathf.Sin(i * Mathf.Deg2Rad));
         positions[i].z = pos.z + (radius * Mathf.Cos(i * Mathf.Deg2Rad));
         positions[i].y = pos.y;
     }
     Vector3 dest = positions[Random.Range(0, 360)];

     f.x = Random.Range(pos.x, dest.x + 1);
     f.y = pos.y;
     f.z = Random.Range(pos.z, dest.z + 1);

     return f;
 }
	
	private int currentWaypointPos;
	
	/// <summary>
	/// Heads to the current waypoint and moves the index on, wrapping at the end, so with 3
	/// waypoints the order is 0, 1, 2, 0. Update calls this only when the array is non-empty.
	/// </summary>
	void WayPointMovement() {
		Vector3 nextWpPos = _waypoints[currentWaypointPos].transform.position;
        currentWaypointPos++;
        if (currentWaypointPos > _waypoints.Length - 1) {
          currentWaypointPos = 0; // Reset
        }
	
		_agent.destination = nextWpPos;
		_walkAgain = false;
		// Next waypoint coming up
		
	}
	
	/// <summary>
	/// Set when a melee attack lands and cleared when the target leaves range. While it is set, a
	/// shielded Worker or Guard plays the hit animation instead of Block.
	/// </summary>
	private bool withinAttackingDistance;
	/// <summary>
	/// Damage is applied to the target on the same frame the attack animation starts, not on
	/// impact. A call that arrives during the cooldown changes nothing.
	/// </summary>
	void DoAttack() {

			if (timeSinceAttackLast > meleeAttackRate) {
				
				withinAttackingDistance = true;
				if (gameObject.name.Contains("Necro")) {
				whichAnim = (Random.Range( 1, _attackAnims.Length ) );
				} else {
				whichAnim = (Random.Range( 0, _attackAnims.Length ) );
				}
				
					_childAnimator.SetBool(_attackAnims[whichAnim], true);
					timeSinceAttackLast = 0.0f;
                    if (LevelSystem.SFXOn && attack.Length > 0 && audioSource) {
                        audioSource.PlayOneShot(attack[Random.Range(0, attack.Length)]);
                    }

					if (_agent && _agent.enabled) {
					_agent.destination = transform.position;
					}
					_agent.Stop();
		        
				_target.GetComponent<vp_PlayerDamageHandler>().Damage(_damage);
				
			} else {
				isAttackingRange = false;
			}
	}
	
	/// <summary>
	/// Picks a random point inside a sphere of radius _roamRange around the start, then snaps it to
	/// the nearest NavMesh point within that radius. Area mask 1 limits the snap to the built-in
	/// Walkable area.
	/// </summary>
	public void FreeRoam() {
		
		Vector3 randomDirection = Random.insideUnitSphere * _roamRange;
		
		randomDirection += _startpos;
		NavMeshHit navhit;
		
		NavMesh.SamplePosition(randomDirection, out navhit, _roamRange, 1);
		
		Vector3 targetDest = navhit.position;
		
		
		if (_agent.enabled && _agent) {
			_agent.destination = targetDest;
		}
		_walkAgain = false;
	
	}
    
	/// <summary>
	/// Waits the length of the current hit clip, or a fixed 2.0 seconds (2.2 for skeletons) when
	/// there are no clips. A Block on a Guard or Worker adds 1.6 or 2.3 seconds. The hit bool is
	/// then cleared, and the agent resumes at _speed.
	/// </summary>
	private IEnumerator WaitForHurtAnimationToStop() {
		GotHit = true;
		if (_hits.Length <= 0) {
			if (gameObject.name.Contains("Skele")) {
				yield return new WaitForSeconds(2.2f);
			} else
		yield return new WaitForSeconds(2.0f);

		} else {
	
	yield return new WaitForSeconds( _hits[_positionOfHit].length );
			if (shield) {
				if ( gameObject.name.Contains("Guard") && _childAnimator.GetBool("Block")) {
					yield return new WaitForSeconds(1.6f);
					_agent.Resume();
					_childAnimator.SetBool("Block", false);
				} else if ( gameObject.name.Contains("Worker") && _childAnimator.GetBool("Block")) {
					yield return new WaitForSeconds(2.3f);
					_agent.Resume();
					_childAnimator.SetBool("Block", false);
				}
			}
	}

		if (_childAnimator) {
			if (_hits.Length > 0) {
			_childAnimator.SetBool(animationStrings[_positionOfHit], false );
			} else {
			_childAnimator.SetBool( "Hit", false );
			}
		}
		
		if (_agent.isActiveAndEnabled) {
			_agent.Resume();
			_agent.enabled = true;
			_agent.speed = _speed;
		}
		
		GotHit = false;
		
	}
	
	/// <summary>
	/// The spawner slot and the kill count are updated at once. The corpse is removed after 4 s (a
	/// dancing orc's after 10 s, once its three skullers are out), taking the whole object if there
	/// is a separate ragdoll, or otherwise the parent of this transform; KeyDrop is told then, so
	/// its end-of-frame count no longer finds this orc.
	/// </summary>
	IEnumerator CorpseFade() {
		
		if (mOwner) {
			mOwner.RemoveUnit();
		}
		
		FindObjectOfType<GameplayUI>().IncreaseKillCount( 1 );
		
		yield return new WaitForSeconds( DancingOrc ? 10.0f : 4.0f );
	// A fade particle appears at each child BoxCollider marked as Body before the body is
	// destroyed.
	Collider[] cols = GetComponentsInChildren<BoxCollider>();
	for( int i = 0; i < cols.Length; i++ ) {
			if (cols[i].GetComponent<GlobalColliderController>() && cols[i].GetComponent<GlobalColliderController>()._damageType == ParentCollisionHandler.DamageArea.Body) {
							if (CorpseFadeParticle) {
			Instantiate( CorpseFadeParticle, cols[i].transform.position, Quaternion.identity );
							}
			}
	}
		
		if (keydrop) keydrop.CountCheck(transform.position);
		if (_ragDolledObject) { 
			Destroy( gameObject );
		} else {
			Destroy( transform.parent.gameObject);
		}
	}
	
	/// <summary>
	/// The old hit bool is cleared before the index changes, since afterwards it could no longer be
	/// found. Areas not listed keep the previous index. When _hits is non-empty, animationStrings
	/// and _hits need an entry for every index used here and index 4 for bolts.
	/// </summary>
	public void DamageArea( ParentCollisionHandler.DamageArea _damage ) {
		_lastDamageArea = _damage;
		if (_hits.Length > 0 && _childAnimator) {
			_childAnimator.SetBool(animationStrings[_positionOfHit], false);
		}	
		switch (_lastDamageArea) {
			
		case ParentCollisionHandler.DamageArea.Head:
			_positionOfHit = 1;
			break;
		case ParentCollisionHandler.DamageArea.LeftEye:
			_positionOfHit = 1;
			break;
		case ParentCollisionHandler.DamageArea.RightEye:
			_positionOfHit = 1;
			break;
		case ParentCollisionHandler.DamageArea.Neck:
			_positionOfHit = 1;
			break;
		case ParentCollisionHandler.DamageArea.Body:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.ArmLeft:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.ShoulderLeft:
			_positionOfHit = 0;
			break;		
		case ParentCollisionHandler.DamageArea.ShoulderRight:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.ArmRight:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.HandLeft:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.HandRight:
			_positionOfHit = 0;
			break;
		case ParentCollisionHandler.DamageArea.Crotch:
				Enraged = true;
			_positionOfHit = 2;
			break;
		case ParentCollisionHandler.DamageArea.LegLeft:
			_positionOfHit = 2;
			break;
		case ParentCollisionHandler.DamageArea.LegRight:
			_positionOfHit = 3;
			break;
		case ParentCollisionHandler.DamageArea.FootLeft:
			_positionOfHit = 3;
			break;
		case ParentCollisionHandler.DamageArea.FootRight:
			_positionOfHit = 3;
			break;
		}
		// The animation offset for the _hits..
	}
	
	/// <summary>
	/// A Bolt sets index 4, which lets DamageMe restart a hit reaction even during one. Flame sets
	/// Burning, which suppresses hit animations and uses BurnRun. Any other type clears burning.
	/// </summary>
	public void DamageArea(BoltSpecial.BoltTypes _spec) {
		if (_hits.Length > 0 && _childAnimator) {
			_childAnimator.SetBool(animationStrings[_positionOfHit], false);
		}	

		switch (_spec) {
		case BoltSpecial.BoltTypes.Bolt:
			_positionOfHit = 4;
			break;
		case BoltSpecial.BoltTypes.Flame:
			Burning = true;
			_childAnimator.SetBool("Run", false);
			break;
		default:
			Burning = false;
			_childAnimator.SetBool("Run", true);
			_childAnimator.SetBool("BurnRun", false);
			break;
		}
	}
	
	/// <summary>
	/// With val 2, the agent speed rises by 2 and the animator speed by 1. _speed is not changed,
	/// so the next hurt recovery or summon end sets the agent back to _speed.
	/// </summary>
	public void SlightlySpeedUp(  float val ) {
		_agent.speed += val;
		_childAnimator.speed += (val/2);
		
	}
	
	
	bool disabled;
	
	/// <summary>
	/// On death, this skips all kill statistics in DamageMe and switches the ragdoll to explosion
	/// force.
	/// </summary>
	public void DisableKillCountForObject(  ) {
		disabled = true;
	}
	
	bool axed; // PHYSICS
	
	public void AxeMeAQuestion(  ) {
	}
	
	public void DamageMe(int damage) {
		// The agent stops even for a dead enemy, because this comes before the isDead check.
		if( _agent && _agent.isActiveAndEnabled ) {
			_agent.Stop();
		}
		
		// Defence divides the damage using integer math, so 25 damage against defence 4 deals 6. A
		// defence of 0 or less is ignored.
		if (GetComponent<GeneralController>() && GetComponent<GeneralController>()._defence > 0) {
			damage /= GetComponent<GeneralController>()._defence;
		}
		
		if (isDead) {
			return;
		}
		
		if (_health > 0) {
			if (damaged.Length > 0 && audioSource) {
				audioSource.PlayOneShot(
						damaged[Random.Range(0, damaged.Length)]);
			}
			

			if (!Burning) {
				_childAnimator.SetBool("Run", false);
			}
		
			// A new hit reaction is skipped while one runs, unless the last hit was a bolt.
			if( !GotHit || _positionOfHit == 4 ) {
			
				// Undo previous hit animation so we can play top of..
				if (_hits.Length <= 0) {
				_childAnimator.SetBool("Hit", false);
				_childAnimator.SetBool("Hit", true);
				} else 
				

				{
					if (gameObject.name.Contains("Guard") || gameObject.name.Contains("Worker")) {
						if (!withinAttackingDistance && shield) {
				_childAnimator.SetBool("Block", true);
						_agent.destination = transform.position;
					_agent.velocity = Vector3.zero;
					_agent.Stop();
						} else {
				_childAnimator.SetBool(animationStrings[_positionOfHit], false);
				if (!Burning) {
				_childAnimator.SetBool(animationStrings[_positionOfHit], true);
				}
						}
					} else {
				_childAnimator.SetBool(animationStrings[_positionOfHit], false);
				if (!Burning) {
					_childAnimator.SetBool(animationStrings[_positionOfHit], true);
				}
					}
				}
					_agent.destination = transform.position;
					_agent.velocity = Vector3.zero;
					_agent.Stop();
					// The hurt wait is restarted by name, so each new hit waits the full clip
					// length again.
					StopCoroutine("WaitForHurtAnimationToStop");
					StartCoroutine("WaitForHurtAnimationToStop");
					
			}	
		
			_targetAqquired = true; // You are under attack obviously
			// Health may go below zero. Later hits return early through isDead.
			_health -= damage; // Remove enemy health
		
			if (_health <= 0) {
				// Each name match reads a per-type stat, adds one and writes it back. A name
				// containing several keys raises each of them.
				if ( gameObject.name.Contains( "Skele" ) ) {
							int Skele = 0;
				SteamUserStats.GetStat( "SkeleCount", out Skele );
					Skele += 1;
					SteamUserStats.SetStat("SkeleCount", Skele);
				
				}
				
				if ( gameObject.name.Contains( "Tank" ) ) {
				int Tank = 0;
				SteamUserStats.GetStat("TankCount", out Tank);
					Tank += 1;
					SteamUserStats.SetStat("TankCount", Tank);
				}
				
				if ( gameObject.name.Contains( "General" ) ) {
				int General = 0;
				SteamUserStats.GetStat("GeneralCount", out General);
					General += 1;
					SteamUserStats.SetStat("GeneralCount", General);
				}
				
				if ( gameObject.name.Contains( "Necro" ) ) {
				int Necro = 0;
				SteamUserStats.GetStat("NecromancerCount", out Necro);
					Necro += 1;
					SteamUserStats.SetStat("NecromancerCount", Necro);
				}
				
				
				// The agent is disabled here, and Update runs the ragdoll and corpse steps on its
				// next frame.
				isDead = true;
				_agent.enabled = false;
				// Audio part
				
				if (die.Length > 0)
					audioSource.PlayOneShot(
							die[Random.Range(0, die.Length)]);
	
					
				LevelSummaryManager _mgr = FindObjectOfType<LevelSummaryManager>();
				
				if (expOrb && !disableXp) {
				 GameObject expinst = Instantiate(expOrb);
				expinst.GetComponentInChildren<PickupExp>().EXP_VALUE = XP_Val;
					expinst.transform.position = transform.position;
				}
				Destroy( GetComponent<ParentCollisionHandler>() );
				if (this.GetComponentInChildren<CFX_AutoDestructShuriken>()) {
					GameObject _weakPoint = this.GetComponentInChildren<CFX_AutoDestructShuriken>().gameObject;
					// With a separate ragdoll, the weak-point effect moves under the live model,
					// so it is destroyed together with that model at death.
					if (_ragDolledObject) _weakPoint.transform.parent = _thisObject.transform;
				}
				
				
				// Change of plans, just destroy all bolts and get done with it
				BoltSpecial[] specials = GetComponentsInChildren<BoltSpecial>();
				
				foreach ( BoltSpecial special in specials ) {
					Destroy( special.gameObject );
				}
				
				

				// Deaths marked by DisableKillCountForObject return before the hit-area counters
				// and _killsCount. They still ragdoll, and non-bosses still reach CorpseFade.
				if (disabled) { // Theres no weapon/effect that should get kills
					return;
				}
				// When the thing dies check where it got hit to increase gameplay UIs numbers
				if (axed) {
	axed = false;
} else {
				// Head, eye and neck kills all count as headshots, but only Head and Crotch also
				// publish a user stat.
				switch (_lastDamageArea) {
				case ParentCollisionHandler.DamageArea.Head:
					_mgr._headshotCountKill++;
					SteamUserStats.SetStat( "HeadShotKillCount", _mgr._headshotCountKill );
					break;
				case ParentCollisionHandler.DamageArea.LeftEye:
					_mgr._headshotCountKill++;
					break;
				case ParentCollisionHandler.DamageArea.RightEye:
					_mgr._headshotCountKill++;
					break;
				case ParentCollisionHandler.DamageArea.Neck:
					_mgr._headshotCountKill++;
					break;
				case ParentCollisionHandler.DamageArea.Body:
					_mgr._torsoShotCountKill++;
					break;
				case ParentCollisionHandler.DamageArea.ArmLeft:
					_mgr._armshotCountKill ++;
					break;		
				case ParentCollisionHandler.DamageArea.ShoulderLeft:
					_mgr._armshotCountKill ++;
					break;		
				case ParentCollisionHandler.DamageArea.ShoulderRight:
					_mgr._armshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.ArmRight:
					_mgr._armshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.HandLeft:
					_mgr._armshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.HandRight:
					_mgr._armshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.Crotch:
					_mgr._crotchShotCountKill++;
					SteamUserStats.SetStat("CrotchShotKillCount", _mgr._crotchShotCountKill);
					break;
				case ParentCollisionHandler.DamageArea.LegLeft:
					_mgr._limbshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.LegRight:
					_mgr._limbshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.FootLeft:
					_mgr._limbshotCountKill ++;
					break;
				case ParentCollisionHandler.DamageArea.FootRight:
					_mgr._limbshotCountKill ++;
					break;
				}
}
				// Raised for every counted death, in addition to the per-area counter.
				_mgr._killsCount++;
			}
		}
	
	
	}
}
