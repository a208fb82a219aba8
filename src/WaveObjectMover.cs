/*
 * Makes an object bob and roll on waves. A coroutine started in Start samples two sine waves one
 * unit apart on x, driven by WeatherMaster.ioTime. It raises the object by their average above a
 * stored base position and rolls it around z by their difference. ResetTransform replaces that
 * base (height 1, yaw 25), and the running loop uses it on its next step.
 */
using UnityEngine;
using System.Collections;

public class WaveObjectMover : MonoBehaviour
{
    public Pickable pickScript;

    public float multiplier = 1;
    public bool randomizeRotation;
    public bool randomizeHeight;
    private float rnd;
    private Vector3 thisPosition;
    private Vector3 thisRotation;
    private Vector3 thisTransformPosition;
    public bool runInEditMode;

    // Use this for initialization
    void Start()
    {
        // rnd is a fixed height offset: random in -0.2..0.2 when randomizeHeight is set, otherwise
        // -0.025.
        rnd = (randomizeHeight) ? (Random.value * 2 - 1) * 0.2f : -0.025f;
        thisPosition = transform.position;
        thisTransformPosition = thisPosition;
        if (randomizeRotation)
        {
            transform.eulerAngles = transform.eulerAngles + new Vector3(0, Random.value * 360, 0);
        }
        thisRotation = transform.eulerAngles;
        StartCoroutine(SineWave());
    }

    IEnumerator SineWave()
    {
        while (true)
        {
            // Only y of thisTransformPosition changes in the loop, so x stays at the base x.
            float h1 = Mathf.Sin(thisTransformPosition.x - 1 + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
            float h2 = Mathf.Sin(thisTransformPosition.x + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer + rnd;
            // For example, h1 0.1, h2 0.3 and multiplier 1 give a height 0.2 above the base.
            thisTransformPosition = thisPosition + new Vector3(0, (h1 + h2) * 0.5f, 0) * multiplier;
            transform.position = thisTransformPosition;
            // h2 - h1 must stay within -1..1 or Asin gives NaN.
            transform.eulerAngles = thisRotation + new Vector3(0, 0, Mathf.Rad2Deg * Mathf.Asin((h2 - h1) / 1) * multiplier);
            // The loop runs once per frame, after rendering, for as long as the object lives.
            yield return new WaitForEndOfFrame();
        }
    }

    public void ResetTransform()
    {
        thisPosition = new Vector3(
            gameObject.transform.position.x,
            1,
            gameObject.transform.position.z);
        thisTransformPosition = gameObject.transform.position;
        thisRotation = new Vector3(0, 25, 0);
    }
}
