/*
 * Drives a chicken enemy through a NavMeshAgent and Animator bool parameters. Until it is engaged,
 * it rolls every chickTime seconds between wandering to a random navmesh point and idling. Once
 * EngageChickenAttacking marks it hit, it chases the Player-tagged object and damages it every
 * _clip.length seconds while within _distanceToAttack. After ChickenHits hits it plays its death,
 * spawns ChickenFood and destroys itself; a boss death also sets a Steam achievement and activates
 * BerthaMinions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Steamworks;

public class ChickenHandler : MonoBehaviour {
	public GameObject ChickenFood;
	public float chickRoam=30.0f;
	public float chickTime=2.0f;
	
	public int ChickenHits=3;
	public int percentageChanceWalk=50;
	public int percentageChancePeckWalk=40;
	public GameObject _ChickenParticleEffectDeath;
	private Animator _animator;
	private Transform target;
	private NavMeshAgent agent;
	private float timer;
	public float _distanceToAttack=5;
	public bool Engaged;
	public GameObject Player;
	public AnimationClip _clip;
	public float _currentDistanceFromAttack;
	public float damage=1;

	public bool isBoss;
	public GameObject BerthaMinions;
	public AudioClip _clipHit;
	public AudioClip _clipDie;


	void OnEnable(){
		agent = GetComponent<NavMeshAgent>();
		// Starting the timer at chickTime makes the first wander roll happen on the first Update.
		timer=chickTime;
		_animator=GetComponent<Animator>();

		Player=GameObject.FindGameObjectWithTag("Player");
	}
	
	void Update(){
		
		if(!Player){
			Player=GameObject.FindGameObjectWithTag("Player");
		}
		
		
		// Once the Animator's Dead flag is set, Update returns at once, leaving the death
		// coroutine to finish.
		if(_animator && _animator.GetBool("Dead")){return;}
		

		if(!Engaged){
			
			timer+=Time.deltaTime;
			if(timer>=chickTime){
				// The roll is 0 to 99. With the defaults 50 and 40, no roll passes the first test,
				// so rolls 40 to 99 choose the peck-walk move and rolls 0 to 39 choose idle.
				int percentChance=Random.Range(0,100);
				if(percentChance>=percentageChanceWalk && percentChance<percentageChancePeckWalk){
					Vector3 randomRam= RandomNavSphere(transform.position,chickRoam,-1);
					agent.SetDestination(randomRam);
					timer=0;
					
					if(Engaged){
						_animator.SetBool("Walk",false);				
						_animator.SetBool("PeckWalk",false);
						_animator.SetBool("Idle",false);
						_animator.SetBool("Run",true);
						agent.speed=2;
					}else{
						_animator.SetBool("Walk",true);				
						_animator.SetBool("PeckWalk",false);
						_animator.SetBool("Idle",false);
						agent.speed=0.3f;
					}
					
				}else if (percentChance>=percentageChancePeckWalk){
					Vector3 randomRam= RandomNavSphere(transform.position,chickRoam,-1);
					agent.SetDestination(randomRam);
					timer=0;
					if(Engaged){
						_animator.SetBool("Walk",false);				
						_animator.SetBool("PeckWalk",false);
						_animator.SetBool("Idle",false);
						_animator.SetBool("Run",false);
						agent.speed=2;
					}else{				
						_animator.SetBool("Walk",false);				
						_animator.SetBool("PeckWalk",true);
						_animator.SetBool("Idle",false);
						agent.speed=0.3f;
					}
					
					
					
				}else{
					agent.SetDestination(transform.position);
					agent.speed=0;
					timer=0;
					_animator.SetBool("Idle",true);
					_animator.SetBool("PeckWalk",false);
					_animator.SetBool("PeckWalk",false);
				}
			}
			
			
		}else if(Vector3.Distance(transform.position,Player.transform.position)<=_distanceToAttack){
			// DealDamage resets the timer, so damage lands every _clip.length seconds while in
			// range. The chase branch zeroes the timer, so after closing in, the first hit comes
			// one full clip length later.
			timer+=Time.deltaTime;
			if(timer>=_clip.length){
				DealDamage();
			}
			agent.SetDestination(transform.position);
			
			
			_animator.SetBool("Walk",false);				
			_animator.SetBool("PeckWalk",false);
			_animator.SetBool("Idle",false);
			_animator.SetBool("Run",false);
			
			
			_animator.SetBool("Attack",true);
			
			
		}else{
			agent.SetDestination(Player.transform.position);
			timer=0;
			
			_animator.SetBool("Walk",false);				
			_animator.SetBool("PeckWalk",false);
			_animator.SetBool("Idle",false);
			_animator.SetBool("Run",true);
			_animator.SetBool("Attack",false);
		}
		
	}
	void Start(){

		if(isBoss){

		}else{
			// Random.Range with ints excludes 15, so the scale is 1.0 to 1.4 in steps of 0.1; for
			// example, a roll of 12 gives 1.2.
			float _size=Random.Range(10,15)/10.0f;
			transform.localScale=new Vector3(_size,_size,_size);
		}



	} 

	public void DealDamage(){
		transform.LookAt(Player.transform);
		Player.GetComponent<vp_DamageHandler>().Damage(damage);
		timer=0;
		//if hitting player deal damage
	}
  	private  IEnumerator FoodSpawner(){
	
	yield return new WaitForSeconds(1.6f);
		Instantiate(ChickenFood,transform.position,transform.rotation);
	Destroy(gameObject);

		

	}
	public void EngageChickenAttacking(){
		
		Engaged=true;
		agent.speed=2;
		// The timer is pushed past chickTime. If _clip.length is at most chickTime+1 (3 with the
		// defaults) and the player is in range, the next Update deals damage at once.
		timer=chickTime+1;
		ChickenHits--;
		GetComponent<AudioSource>().PlayOneShot(_clipHit);
		// Each hit lowers ChickenHits by one; the chicken dies, once, when it reaches zero or below.
		// A boss death also unlocks the Steam achievement and activates its minions.
		if(ChickenHits<=0 && !_animator.GetBool("Dead")){
			
			_animator.SetBool("Walk",false);				
			_animator.SetBool("PeckWalk",false);
			_animator.SetBool("Idle",false);
			_animator.SetBool("Attack",false);
			_animator.SetBool("Dead",true);
			agent.speed=0;
			agent.enabled=false;
			StartCoroutine(FoodSpawner());
			FindObjectOfType<GameplayUI>().ChickenKilled++;

			if(isBoss){
				SteamUserStats.SetAchievement("SlayBigBertha");
				SteamUserStats.StoreStats();
				BerthaMinions.SetActive(true);
			}

		}
		
	}
	
	/// <summary>
	/// Picks a point inside a sphere of radius dist around origin and snaps it to the nearest
	/// navmesh point within dist; a layermask of -1 includes all areas.
	/// </summary>
	public static Vector3 RandomNavSphere (Vector3 origin, float dist, int layermask) {
		Vector3 _randDirection = Random.insideUnitSphere * dist;
		
		_randDirection += origin;
		
		UnityEngine.NavMeshHit _navHit;
		
		NavMesh.SamplePosition (_randDirection, out _navHit, dist, layermask);
		
		return _navHit.position;
	}
}
