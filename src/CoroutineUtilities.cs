/*
 * Coroutine that yields each frame until a delay in real seconds has passed.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtilities
{
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            // Real time ignores Time.timeScale, so pauses still end.
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }
}
