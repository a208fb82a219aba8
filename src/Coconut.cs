/*
 * Grows a coconut on a palm box by scaling it and, at full size, spawns a loose coconut and
 * restarts small. Begingrow resumes growth if a coconut is mid-growth, or otherwise resets it and
 * waits a random delay before Grow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coconut : MonoBehaviour
{
	public float currSize;

	public float maxSize = 0.03f;

	public float growTime = 60f;

	public int waitTimer;

	private float t;

	public WeatherMaster wm;

	public PalmBox pb;

	public GameObject coconut;

	public Transform parent;

	public bool grow;

	private void Awake()
	{
		wm = GameObject.Find("WeatherMaster").GetComponent<WeatherMaster>();
		pb = transform.parent.parent.GetComponent<PalmBox>();
	}

	private void Start()
	{
		transform.localScale = new Vector3(currSize, currSize, currSize);
	}

	private IEnumerator Grow()
	{
		// Growth pauses while the weather is paused or the palm box is dry. Each step adds 0.00001
		// every half real second, so growing from 0.001 to 0.03 takes 2900 steps, about 24 minutes
		// of growing time.
		while (currSize < maxSize)
		{
			while (WeatherMaster.pause || !pb.wet)
			{
				yield return null;
			}
			currSize += 1E-05f;
			transform.localScale = new Vector3(currSize, currSize, currSize);
			yield return new WaitForSecondsRealtime(0.5f);
		}
		currSize = 0.001f;
		transform.localScale = new Vector3(currSize, currSize, currSize);
		GameObject go = Object.Instantiate(coconut);
		go.transform.position = transform.position;
		go.transform.rotation = transform.rotation;
		go.transform.parent = parent;
		grow = false;
	}

	private IEnumerator Wait()
	{
		// Uses scaled time, unlike the real-time steps in Grow.
		yield return new WaitForSeconds(waitTimer);
		StartCoroutine(Grow());
	}

	public void Begingrow()
	{
		// A finished coconut sits at 0.001, which fails this test and takes the reset path with a
		// new delay.
		if (currSize > 0.001f && currSize < maxSize)
		{
			if (!grow)
			{
				grow = true;
				StartCoroutine(Grow());
			}
			return;
		}
		t = 0f;
		currSize = 0.001f;
		transform.localScale = new Vector3(currSize, currSize, currSize);
		// The integer Range excludes its upper bound, so the delay is 1 to 59 seconds.
		waitTimer = Random.Range(1, 60);
		if (!grow)
		{
			grow = true;
			StartCoroutine(Wait());
		}
	}
}
