/*
 * Drops a key at the position of a killed orc once the live orc count falls below five percent of
 * the highest count seen. CountCheck starts a coroutine that refreshes that highest count, waits
 * for the end of the frame, then recounts living WorkerHandler objects and rolls for the drop.
 * keyDropped limits this to one key.
 */
using System.Collections;
using UnityEngine;


public class KeyDrop : MonoBehaviour
{

    public GameObject key;

    /// <summary>
    /// Holds the highest orc count seen, since UpdateTotal only ever raises it.
    /// </summary>
    float totalOrcCount;
    int currentOrcCount;
    bool keyDropped;

    WorkerHandler[] orcs;
    void Start()
    {
        orcs = FindObjectsOfType<WorkerHandler>();
        totalOrcCount = orcs.Length;

    }

    public void UpdateTotal()
    {
        orcs = FindObjectsOfType<WorkerHandler>();
        if (orcs.Length > totalOrcCount)
        {
            totalOrcCount = orcs.Length;
        }
    }
    void CheckOrcCount(Vector3 killedOrcPos)
    {
        if (!keyDropped)
        {
            currentOrcCount = FindObjectsOfType<WorkerHandler>().Length;
            Debug.Log("current " + currentOrcCount);
            Debug.Log("total " + totalOrcCount);
            Debug.Log(Mathf.Ceil(totalOrcCount / 100f) * 5f);
            // With a total of 60, the threshold is ceil(3) = 3. At 2 orcs left, the drop chance is
            // 1 in 3. At 0 left, Random.Range(0, 1) always returns 0, so the key always drops.
            if (currentOrcCount < Mathf.Ceil((totalOrcCount / 100f) * 5) && Random.Range(0, currentOrcCount + 1) == 0)
            {
                keyDropped = true;
                GameObject spawnedKey = Instantiate(key);
                spawnedKey.transform.position = killedOrcPos;
            }
        }
    }
    public void CountCheck(Vector3 pos)
    {
        StartCoroutine(OrcCountCheckDelay(pos));
    }
    public IEnumerator OrcCountCheckDelay(Vector3 pos)
    {
        UpdateTotal();
        // After the wait, an orc Destroyed during this frame is no longer found by the recount.
        yield return new WaitForEndOfFrame();
        CheckOrcCount(pos);
    }
}
