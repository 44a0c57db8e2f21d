/*
 * Inspector settings: x and z extents, a radius and a spawner type.
 */
using UnityEngine;

public class OrcSpawner : MonoBehaviour
{
    [Range(1, 100)]
    public int xRange;
    [Range(1, 100)]
    public int zRange;
    [Range(1, 10)]
    public int radius;

    public SpawnerType type;
}
