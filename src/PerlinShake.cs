/*
 * Shakes the main camera around its resting position for duration seconds, offsetting x and y by
 * noise samples scaled by magnitude and faded out over the second half. PlayShake restarts the
 * coroutine, and setting test triggers one shake from the inspector.
 */
using UnityEngine;
using System.Collections;
using Util;

public class PerlinShake : MonoBehaviour {
    public bool test;
    public float duration = 0.5f;
    public float speed = 1.0f;
    public float magnitude = 0.1f;
    private Vector3 originalCamPos;
    private bool shaking;
    public void PlayShake()
    {
        // Stopping first keeps a single shake coroutine moving the camera.
        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    void Update()
    {
        if(test)
        {
            test = false;
            PlayShake();
        }
    }
    IEnumerator Shake()
    {
        float elapsed = 0.0f;

        // A shake that restarts a running one keeps the first one's starting position.
        if (!shaking)
        {
            originalCamPos = Camera.main.transform.position;
        }
        shaking = true;

        // A random start offset sends each shake along a different noise path.
        float randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);
        while (elapsed < duration)
        {
            elapsed += UnityEngine.Time.deltaTime;

            float percentComplete = elapsed / duration;
            // damper stays 1 for the first half, then falls linearly to 0: at 75% complete, 2 ×
            // 0.75 − 1 = 0.5, so damper is 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);
            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
            yield return null;
        }
        // reset
        Camera.main.transform.position = originalCamPos;
        shaking = false;
    }
}
