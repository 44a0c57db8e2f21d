/*
 * Exploding pig enemy. It roams around where it spawned until the player is within sight, then
 * chases. Close enough, it starts to glow, swell and raise the charging sound's pitch for about
 * three seconds, then explodes. The blast hurts the player once, damages workers and sets off any
 * pigs in range, and each pig's guard flag stops the chain from coming back. Being shot also makes
 * it explode, and then the kill is counted.
 */
using UnityEngine;
using Steamworks;

public class PigHandler : MonoBehaviour
{
    public AudioClip[] _death;

    /// <summary>
    /// Audio source on this object; its volume comes from the gameplay UI slider.
    /// </summary>
    private AudioSource _charging;

    public Spawner mSpawner;

    public GameObject _explosion;


    [Range(0, 100)]
    public int _damage = 5;

    [Range(0, 1000)]
    public int _roamRange = 15;

    public string _targetTag = "Player";

    [Range(0, 100)]
    public int _eyeSight = 10;

    [Range(0, 100)]
    public int _expRange = 3;
    [Range(0, 100)]
    public int _explosionRad = 10;

    public GameObject _player;

    private Vector3 _startPos;

    public bool _targetAqquired;

    private NavMeshAgent _agent;

    private bool _walkAgain = true;

    private Material pigMat;

    /// <summary>
    /// Seconds spent charging; the pig explodes once this goes past 3.
    /// </summary>
    public float ColorCode;

    /// <summary>
    /// Base scale taken from the local z scale in Start; the charge growth is added to it.
    /// </summary>
    private float startfloat = 1;



    #region slerp
    /// <summary>
    /// Fields for moving the pig along an arc between two points with Vector3.Slerp.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    private float startTime;
    private float journeyTime = 5.0f;
    private Vector3 center;
    private Vector3 startRelCenter;
    private Vector3 endRelCenter;

    private bool Exploding;
    /// <summary>
    /// Guards GoBoomLittlePiggy so each pig explodes only once, including when chain blasts reach
    /// it again.
    /// </summary>
    public bool once;
    #endregion

    void Start()
    {
        _charging = GetComponent<AudioSource>();

        _charging.volume = FindObjectOfType<GameplayUI>()._slider2.value;


        pigMat = GetComponentInChildren<SkinnedMeshRenderer>().material;

        _startPos = transform.position;

        _player = GameObject.FindGameObjectWithTag(_targetTag);

        _agent = GetComponent<NavMeshAgent>();

        // Only z is read, and the swelling scales all three axes from that one value.
        startfloat = transform.localScale.z;

    }

    /// <summary>
    /// The arc center sits one unit below the midpoint. For example, from (0,0,0) to (4,0,0) the
    /// center is (2,-1,0), giving relative ends (-2,1,0) and (2,1,0), so the path bows upward.
    /// </summary>
    void SlerpStart()
    {
        startTime = Time.time;
        startPos = transform.position;
        endPos = _player.transform.position;

        center = (startPos + endPos) * 0.5f;

        center -= new Vector3(0f, 1f, 0f);

        startRelCenter = startPos - center;
        endRelCenter = endPos - center;
    }

    void SlerpMove()
    {
        // The fraction of the journey that is completed
        float fracComplete = (Time.time - startTime) / journeyTime;
        // Slerp runs around the origin, so it uses points relative to center and then adds center
        // back. After 2.5 of the 5 seconds fracComplete is 0.5.
        transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracComplete);

        transform.position += center;
    }

    void Update()
    {

        // A zero delta means the game is paused (time scale 0), so the pig does nothing.
        if (Time.deltaTime <= 0)
        { 
            return;

        }

        if (Exploding) {

			ColorCode+=Time.deltaTime;
			// Channel values start above 3 and keep rising, so the material brightens well past
			// plain white as the charge builds.
			pigMat.color = new Color(3+ColorCode, 3+ColorCode, 3+ColorCode);
			// Pitch rises by a growing step each frame, so the whine speeds up toward the blast.
			_charging.pitch+=ColorCode / 100f;

			// Growth is ColorCode/5; with base 1 the pig reaches about 1.6 when ColorCode passes 3
			// and it explodes.
			transform.localScale = new Vector3(startfloat+(ColorCode/5f),startfloat+(ColorCode/5f),startfloat+(ColorCode/5f));

			if (ColorCode > 3) {

				GoBoomLittlePiggy (false);

			}
			

		}
      
        if (!_player)
            _player = GameObject.FindGameObjectWithTag(_targetTag);

        // Once the player is seen, nothing here clears the flag, so the pig keeps chasing.
        if (_targetAqquired)
        {
            // Looks at the player's x and z at the pig's own height, so it turns without tilting.
            transform.LookAt(new Vector3(_player.transform.position.x, transform.position.y, _player.transform.position.z));

            if (_agent.enabled)
                _agent.destination = _player.transform.position;

            Debug.DrawLine(transform.position, _player.transform.position, Color.red);


            // The charge sound starts once, when the pig first comes in range.
            if (Vector3.Distance(transform.position, _player.transform.position) < _expRange)
            {

                // Play is called only on the first frame in range, because Exploding is set right
                // after.
                if (!Exploding)
                    _charging.Play();

				Exploding = true;

            }
        }
        else {

            float dist = Vector3.Distance(transform.position, _player.transform.position);


            // Within sight range the pig switches to chasing from the next frame on.
            if (dist < _eyeSight)
            {
                _targetAqquired = true;
            }
            else {

                if (_walkAgain == true)
                {

                    FreeRoam();
                }
                else {
                    Debug.DrawLine(transform.position, _agent.destination, Color.green);

                    // A new roam point is chosen only when no path is being computed, the pig is
                    // within stopping distance, and it has no path or moves at 1 unit per second
                    // or less.
                    if (!_agent.pathPending)
                    {
                        if (_agent.remainingDistance <= _agent.stoppingDistance)
                        {
                            if (!_agent.hasPath || _agent.velocity.sqrMagnitude <= 1f)
                            {
                                _walkAgain = true;
                            }
                        }
                    }
                }

            }

        }
    }

    bool _hasPlayerHit;

    /// <summary>
    /// DidPlayerShoot is passed down the chain, so pigs set off by a shot pig are counted as kills
    /// too.
    /// </summary>
    public void GoBoomLittlePiggy(bool DidPlayerShoot)
    {

        if (once)
            return;

        // Set before the blast, so when this pig's own collider or a neighbour's blast calls back
        // here it returns at once and the recursion ends.
        once = true;

        if (DidPlayerShoot) {

            PlayerPrefs.SetInt("PigKills", PlayerPrefs.GetInt("PigKills",0)+1);
            FindObjectOfType<GameplayUI>().IncreaseKillCount(1);

        }

        Collider[] col = Physics.OverlapSphere(transform.position, _explosionRad);

        foreach (Collider c in col)
        {

            // A player with several colliders in the sphere is still damaged only once per blast.
            if (c.gameObject.tag.Equals("Player") && !_hasPlayerHit)
            {

                c.GetComponent<vp_DamageHandler>().Damage(_damage);
                _hasPlayerHit = true;

            }

            if (c.GetComponent<WorkerHandler>())
            {

                int t = 0;
                // Each worker caught in the blast adds one to the Steam stat "PigBoomCount".
                SteamUserStats.GetStat("PigBoomCount", out t);
                SteamUserStats.SetStat("PigBoomCount", t+1);

                c.GetComponent<WorkerHandler>().DamageMe(_damage);



            }

            if (c.GetComponent<PigHandler>())
            {
                
                c.GetComponent<PigHandler>().GoBoomLittlePiggy(DidPlayerShoot);
            }


        }

        GetComponentInChildren<PigSplosion>().Explosion();
        // The explosion effect is detached so it survives when this object is destroyed below.
        GetComponentInChildren<PigSplosion>().transform.parent = null;

        Instantiate(_explosion, transform.position, _explosion.transform.rotation);

  
        // The spawner is told so its unit count goes down.
        if(mSpawner)
            mSpawner.RemoveUnit();

        Destroy(gameObject);

    }

    void FreeRoam()
    {

        // A random point within _roamRange of the spawn point, snapped to the nearest NavMesh spot
        // within the same distance on area mask 1.
        Vector3 randomDirection = Random.insideUnitSphere * _roamRange;

        randomDirection += _startPos;

        NavMeshHit hit;

        NavMesh.SamplePosition(randomDirection, out hit, _roamRange, 1);

        Vector3 finalpos = hit.position;

        _agent.destination = finalpos;

        // Roaming waits until this destination is reached before picking another.
        _walkAgain = false;

    }

}
