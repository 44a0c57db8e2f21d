/*
 * Breaks this object's mesh into one standalone GameObject per triangle, each with a physics body
 * pushed outward from this object's position. It then hides the skinned renderer and destroys the
 * original after a short delay. ExplodePart is the entry point. It starts the SplitMesh coroutine,
 * which builds every fragment within one frame before its only wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitMeshIntoTriangles : MonoBehaviour {

	IEnumerator SplitMesh () {
		MeshFilter MF = GetComponent<MeshFilter>();
		SkinnedMeshRenderer MR = GetComponent<SkinnedMeshRenderer>();

		Mesh M = MF.mesh;
		Vector3[] verts = M.vertices;
		Vector3[] normals = M.normals;
		Vector2[] uvs = M.uv;

		for(int submesh = 0; submesh < M.subMeshCount; submesh++){
			int [] indices = M.GetTriangles(submesh);

			for(int i = 0; i < indices.Length; i+=3){
				Vector3[] newVerts = new Vector3[3];
				Vector3[] newNormals = new Vector3[3];
				Vector2[] newUvs  = new Vector2[3];
				for(int n = 0; n < 3; n++){
					int index = indices[i + n];
					newVerts[n] = verts[index];
					newUvs[n] = uvs[index];
					newNormals[n] = normals[index];
				}

				Mesh mesh = new Mesh();
				mesh.vertices = newVerts;
				mesh.normals = newNormals;
				mesh.uv = newUvs;
				// Each triangle is listed in both windings, 0-1-2 and 2-1-0, so the fragment has a
				// face on each side.
				mesh.triangles = new int[] {0,1,2, 2, 1, 0};

				GameObject GO = new GameObject("Triangle " + (i/3));
				GO.transform.position = transform.position;
				GO.transform.rotation = transform.rotation;
				// The material index follows the submesh index, so triangles from submesh 1 take
				// MR.materials[1].
				GO.AddComponent<MeshRenderer>().material = MR.materials[submesh];
				GO.AddComponent<MeshFilter>().mesh = mesh;
				GO.AddComponent<BoxCollider>();
				GO.AddComponent<Rigidbody>().AddExplosionForce(100.0f, transform.position, 30.0f);
				// Each fragment lives between 5 and 10 seconds.
				Destroy(GO, 5.0f + Random.Range(0, 5.0f));
			}
		}
		MR.enabled = false;
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject);
	}

	public void ExplodePart()
	{
		StartCoroutine(SplitMesh());
	}
}
