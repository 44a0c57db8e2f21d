/*
 * At start, places cubes over the grid x 0 to 9, z 0 to 9 at y 0 by instantiating copies of newly
 * created primitive cubes.
 */
using UnityEngine;

public class CubeGen : MonoBehaviour {

	void Start () {
		for(int i=0;i<10;i++){
			Instantiate(GameObject.CreatePrimitive(PrimitiveType.Cube),new Vector3(i,0,0),new Quaternion(0,0,0,0));
			for(int q=0; q<10; q++){
				Instantiate(GameObject.CreatePrimitive(PrimitiveType.Cube),new Vector3(i,0,q),new Quaternion(0,0,0,0));	
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
