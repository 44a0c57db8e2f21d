/*
 * Editor and play-mode preview for an OrcSpawner. It keeps an OrcPort model loaded from Resources
 * as a child, scales it to the spawner radius each frame, and draws the spawn area with marker
 * objects under a child named Markers. Update rebuilds markers only when cached ranges differ from
 * the spawner's values.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(OrcSpawner))]
public class SpawnerDisplay : MonoBehaviour
{
    GameObject Player;
    OrcSpawner orcSpawner;
    /// <summary>
    /// -1 means not drawn yet, so the first Update builds markers as long as the spawner's values
    /// differ from -1.
    /// </summary>
    int xRange = -1, zRange = -1, radius = -1;
    /// <summary>
    /// circleMarkers is indexed by degree, but only every fourth slot is filled.
    /// </summary>
    GameObject[] rectMarkers = new GameObject[4], circleMarkers = new GameObject[360];
    Vector3 spawnerPos;
    GameObject markerParent;
    public GameObject _spawnerModel;
    public GameObject cubeMarker, sphereMarker;
    public bool DisableSpawner;
    /// <summary>
    /// Set from the Inspector to recreate a missing model in Update; Update clears it after one
    /// pass.
    /// </summary>
    public bool spawnerreq;
    void Start()
    {
        Player = FindObjectOfType<Hud_Manager>().transform.parent.gameObject;
        orcSpawner = GetComponent<OrcSpawner>();
        if (_spawnerModel == null && transform.childCount < 2 && !DisableSpawner
            && _spawnerModel == null)
        {
            print("SpawnerOrcPortGeneration");
            _spawnerModel = Instantiate(Resources.Load("OrcPort")) as GameObject;
            _spawnerModel.transform.parent = transform;

        }

        if (_spawnerModel)
        {
            // Sinks the model 1.8 units below the spawner's origin.
            _spawnerModel.transform.localPosition = new Vector3(0, -1.8f, 0);
        }

        if (_spawnerModel && DisableSpawner)
        {
            Destroy(_spawnerModel);
        }
        // The stale marker group is removed; if it is not child 0, child 1 is assumed to be it. A
        // fresh spawner has only its model and nothing is removed.
        if (transform.GetChild(0).gameObject.name.Contains("Markers"))
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
        else if (transform.childCount > 1)
        {
            DestroyImmediate(transform.GetChild(1).gameObject);
        }

    }

    void Update()
    {
        if (spawnerreq)
        {
            if (_spawnerModel == null)
            {
                print("SpawnerOrcPortGeneration");
                _spawnerModel = Instantiate(Resources.Load("OrcPort")) as GameObject;
                _spawnerModel.transform.parent = transform;

            }

            if (_spawnerModel)
            {
                _spawnerModel.transform.localPosition = new Vector3(0, -1.8f, 0);
            }
            spawnerreq = false;
        }

        if (_spawnerModel)
        {
	        // The uniform scale equals the radius even in rect mode, so a radius of 10 makes the
	        // model ten times its unit size.
	        _spawnerModel.transform.localScale = new Vector3 (orcSpawner.radius, orcSpawner.radius, orcSpawner.radius);
        }
        if (orcSpawner.type == SpawnerType.rect)
        {
            if (xRange != orcSpawner.xRange || zRange != orcSpawner.zRange)
            {
                RectSpawner();
            }
        }
        if (orcSpawner.type == SpawnerType.circle)
        {
            if (radius != orcSpawner.radius)
            {
                CircleSpawner();
            }
        }
    }

    void ForBoth()
    {
        DestroyImmediate(markerParent);
        markerParent = new GameObject();
        markerParent.transform.position = transform.position;
        markerParent.transform.parent = transform;
        markerParent.name = "Markers";
        spawnerPos = transform.position;
        // Resetting all three caches means that, after a type switch, the newly active shape no
        // longer matches its cache and is rebuilt.
        xRange = zRange = radius = -1;
    }

    void RectSpawner()
    {
        ForBoth();

        if (orcSpawner.type == SpawnerType.rect)
        {
            xRange = orcSpawner.xRange;
            zRange = orcSpawner.zRange;
            // Four cubes form the rectangle's edges: with xRange 5 and zRange 3, cubes 0 and 1 sit
            // at x -5 and +5, each 6 long in z, and cubes 2 and 3 sit at z -3 and +3, each 10 long
            // in x.
            int[] dir = { -xRange, xRange, -zRange, zRange };
            for (int i = 0; i < dir.Length; i++)
            {
                rectMarkers[i] = Instantiate(cubeMarker);
                rectMarkers[i].transform.position = spawnerPos;
                rectMarkers[i].transform.parent = markerParent.transform;
            }
            for (int i = 0; i < 2; i++)
            {
                rectMarkers[i].transform.position += new Vector3(dir[i], 0, 0);
                rectMarkers[i].transform.localScale = new Vector3(.1f, .1f, 2 * zRange);
            }
            for (int i = 2; i < 4; i++)
            {
                rectMarkers[i].transform.position += new Vector3(0, 0, dir[i]);
                rectMarkers[i].transform.localScale = new Vector3(2 * xRange, .1f, .1f);
            }
        }
    }
    void CircleSpawner()
    {
        ForBoth();
        Vector3[] circlePosArr = new Vector3[360];
        radius = orcSpawner.radius;


        // Steps of 4 degrees give 90 spheres; sin drives x and cos drives z, so 0 degrees lies on
        // +z, and with radius 10 the sphere at 90 degrees sits 10 units along +x.
        for (int i = 0; i < 360; i += 4)
        {
            circlePosArr[i].x = spawnerPos.x + (radius * Mathf.Sin(i * Mathf.Deg2Rad));
            circlePosArr[i].z = spawnerPos.z + (radius * Mathf.Cos(i * Mathf.Deg2Rad));
            circlePosArr[i].y = spawnerPos.y;
            circleMarkers[i] = Instantiate(sphereMarker);
            circleMarkers[i].transform.parent = markerParent.transform;
            circleMarkers[i].transform.position = circlePosArr[i];
            circleMarkers[i].transform.localScale = new Vector3(.1f, .1f, .1f);
        }
    }

}
