/*
 * Drives a NavMesh spider that roams random points around its spawn position until it is first
 * hit, then chases the player. When the chasing spider has nearly stopped, it plays its attack
 * animation and damages the player on a timer. DoHit lowers hp and turns on aggression. Once hp
 * reaches zero, Update disables the agent and swaps in the dead body model.
 */
using UnityEngine;

public class SpiderHandler : MonoBehaviour {

	private Vector3 _startpos;
	public float _roamRange = 15f;
	public GameObject _ObjectToDrop;
	public GameObject _PartEffect;
	public GameObject _normalSpiderModel;
	public GameObject _DeadBodyModel;
	bool dead;

	bool _walkAgain = true;
	NavMeshAgent _agent;

	public int hp = 10;

	bool Aggressive = false;

	public GameObject _Player;
	public float _timeAttack = 1.3f;
	private float _lasttime = 10f;

	public void FreeRoam(){
		Vector3 randomDirection = Random.insideUnitSphere * _roamRange;
		randomDirection += _startpos;
		NavMeshHit hit;
		// Snaps the random point to the nearest NavMesh position within _roamRange.
		NavMesh.SamplePosition(randomDirection, out hit, _roamRange, 1);
		Vector3 finalPosition = hit.position;

		if(_agent.enabled){
			_agent.destination = finalPosition;
		}
		// Update keeps the current destination until the agent arrives and sets this flag again.
		_walkAgain = false;
	}
	void Start () 
	{
		_startpos = transform.position;
		_agent = GetComponent<NavMeshAgent>();
		_Player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!_Player){
			_Player = GameObject.FindGameObjectWithTag("Player");
		}
		if(dead) 
		{
			// Disabling the agent makes this block run only on the first dead frame.
			if(_agent.enabled)
			{
				_agent.enabled = false;
				_agent.speed = 0f;
				print("Im dead now");
				Destroy(_normalSpiderModel);
				_DeadBodyModel.SetActive(true);
			}
		} 


		else if( Aggressive == false)
		{
			if(!_agent.pathPending)
			{
				if(_agent.enabled && _agent.remainingDistance <= _agent.stoppingDistance)
				{
					if(!_agent.hasPath || _agent.velocity.sqrMagnitude <= 1f)
					{
                    	_walkAgain = true;
                    }
                }

            }
            if(_walkAgain == true)
            	{
					FreeRoam();
            	}
		}
		else if(_Player)
		{
			_agent.destination = _Player.transform.position;
			if(_agent.velocity.sqrMagnitude <= 0.2f)
			{
				GetComponentInChildren<Animation>().Play("Spider_Attack");
				// _lasttime starts at 10, so the first stopped frame deals damage at once. After
				// that, time only builds up while the spider is stopped.
				if(_lasttime >= _timeAttack)
				{
					_lasttime = 0f;
					_Player.GetComponent<vp_DamageHandler>().Damage(1f); 
				}
				else 
				{
					_lasttime += Time.deltaTime;

				}

			}
			else
			{
			GetComponentInChildren<Animation>().Play("Spider_walk");
			}
		}


	}

	public void DoHit(int damage)
	{
		// Any hit, even one that doesn't kill, switches the spider to chasing for good.
		Aggressive = true;
		hp -= damage;
		if(hp<=0){
			dead = true;
		}
	}
}
