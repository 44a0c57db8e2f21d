using UnityEngine;

/// <summary>
/// Stores its components on start; Update does nothing yet.
/// </summary>
public class PinPlayerToGround : MonoBehaviour {

    private Vector3 GroundedPos;
    private CharacterController _controller;

    private vp_DamageHandler _dmgHad;
    private int FallingCount;
    private float timewait;
	// Use this for initialization
	void Start () {

        _controller = GetComponent<CharacterController>();
        _dmgHad = GetComponent<vp_DamageHandler>();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
