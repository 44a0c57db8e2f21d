/*
 * Counts kills against maxKillCount for a spawner core. Each frame in which cureentKillCount
 * differs from the last seen value raises the target height by one step and calls _dmg.Alteration.
 * At the limit it counts one spawner down in KeyStoneExitHandler, removes the child particle
 * system and slows the monitored spawners; Update eases _SpawnCore toward the target.
 */
using UnityEngine;
using UnityEngine.UI;
public class DisableSpawner : MonoBehaviour {
	public GameObject _Effect;
	public MeshRenderer _ChildMeshRend;
	public GameObject[] SpawnerstoMonitor;
	private  bool[] _spawncompleted;
	public Totem_DamageHandler _dmg;
	public int maxKillCount=50;
	public GameObject _SpawnCore;
	public float _bottomvalue;
	public Vector3 _bottomVal;
	private Vector3 _startpos;
	public int cureentKillCount;
	private int TempKillCount;
	private bool finished;
	private bool isLevel6;
	private float time;



	public void EnableMesh(){
		_Effect.SetActive(true);
		GetComponent<MeshRenderer>().enabled=true;
		_ChildMeshRend.enabled=true;
		GetComponent<MeshCollider>().enabled=true;
		if(!GetComponent<NavMeshObstacle>()){
			gameObject.AddComponent<NavMeshObstacle>();
		}

	}


	public void SpawnThing(){ 

		if(cureentKillCount!=TempKillCount){
			TempKillCount=cureentKillCount;
			// The height rises by one step per frame with a change, however many kills arrived;
			// for example, _bottomvalue 10 and maxKillCount 50 give 0.2 per step.
			_bottomVal.y+=(_bottomvalue/maxKillCount);

			_dmg.Alteration();

		}

		if(cureentKillCount>=maxKillCount){
			if(!finished){
				FindObjectOfType<KeyStoneExitHandler>().SpawnersDown++;
				Destroy(GetComponentInChildren<ParticleSystem>().gameObject);
				foreach(GameObject s in SpawnerstoMonitor){
					if(s!=null){
						s.GetComponent<Spawner>().SlowMeDown();
					}
				}

			}
			finished=true;

		}




	}
	/// <summary>
	/// Marks the slot of the matching monitored spawner; the _spawncompleted array is created in
	/// Start, so Start must run first.
	/// </summary>
	public void FinishedSpawnCycle(GameObject go){


		for(int i=0;i<SpawnerstoMonitor.Length;i++){
			if(go==SpawnerstoMonitor[i]){
				if(_spawncompleted[i]){
					continue;
				}
				_spawncompleted[i]=true;
				break;
			}
		}
	}

	public void GoBoom(){
		GetComponentInParent<Spawner>().enabled=	false;
		Destroy(this.transform.parent.gameObject,5);
	}
	void Start(){
		_startpos= _SpawnCore.transform.localPosition;
		_bottomVal=Vector3.zero;

		if(Application.loadedLevelName.Contains("Level_6")){
			isLevel6=true;
		}

		_dmg.amount=SpawnerstoMonitor.Length;
		_spawncompleted=new bool[SpawnerstoMonitor.Length];

	}
	// Update is called once per frame
	void Update () {

		if(finished){
			_bottomVal.y=_bottomvalue;
		}else{
			SpawnThing();
		}

		 // Lerping by Time.deltaTime*0.5 from the current height, with x and z at 0, closes a
		 // small fraction of the gap each frame.
		 _SpawnCore.transform.localPosition= Vector3.Lerp(new Vector3(0, _SpawnCore.transform.localPosition.y, 0),_bottomVal,Time.deltaTime*0.5f);

	}
}
