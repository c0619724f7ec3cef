/*
 * Coroutine helpers that run a timer for a set duration, report progress each frame, then call an
 * end callback. They are static, so the caller has to start them with StartCoroutine on some
 * MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineUtil : MonoBehaviour
{
    /// <summary>
    /// Waits a frame before adding the first deltaTime. The reported progress can therefore go past
    /// 1 on the last frame: with duration 1, elapsed 0.98 plus a 0.05 frame gives 1.03. A duration
    /// of zero or less skips the loop, so only endCallback runs, at once.
    /// </summary>
    public static IEnumerator TimeThread(float duration, Action<float> frameCallback, Action endCallback)
    {
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            yield return 0;

            elapsedTime += Time.deltaTime;

            if (frameCallback != null)
            {
                frameCallback(elapsedTime / duration);
            }
        }

        if (endCallback != null)
        {
            endCallback();
        }
    }

    /// <summary>
    /// Same loop as TimeThread, but it counts with RealTime.deltaTime instead of Time.deltaTime.
    /// </summary>
    public static IEnumerator RealTimeThread(float duration, Action<float> frameCallback, Action endCallback)
    {
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            yield return 0;

            elapsedTime += RealTime.deltaTime;

            if (frameCallback != null)
            {
                frameCallback(elapsedTime / duration);
            }
        }

        if (endCallback != null)
        {
            endCallback();
        }
    }
}
