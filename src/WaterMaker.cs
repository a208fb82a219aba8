/*
 * Turns water, wood and a cup into a cup of water over a fire. With all three present, the fire is
 * shown and timer counts down from timeForCup. At zero, the inputs are cleared, ready is set and
 * the filled cup is shown. When it is rainy and cloudy with no Raft-layer roof within 5 units
 * above, the wood is removed after a short delay. SetStuff syncs the child objects to the flags
 * and notifies SaveLoadManager, and tutorial flags are cleared as steps are met.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PROJECT.Scripts;
using FMODUnity;
using System.Xml.Serialization;

public class WaterMaker : MonoBehaviour
{
  public float timer;
  public float timeForCup = 20f;

  public bool gotWater;
  public bool gotWood;
  public bool gotCup;
  public bool ready;

  public GameObject wood;
  public GameObject water;
  public GameObject fire;
  public GameObject cup;
  public GameObject cupWater;
  public int cupCond;

  public bool runInEditMode;

  public SaveLoadManager slManager;

  private bool coroutine;
  /// <summary>
  /// True when the burning sound has not yet been started for the current fire; Update starts the
  /// sound and clears it, and finishing or dousing sets it again.
  /// </summary>
  private bool doOnce = true;

  private WeatherMaster wm;

  [EventRef]
  public string FMODEvent_work;
  FMOD.Studio.EventInstance FMODEventInstance_work;

  [EventRef]
  public string FMODEvent_pshh;
  FMOD.Studio.EventInstance FMODEventInstance_pshh;

  private void Awake()
  {
    // Both objects are found by exact name, so scenes must contain "WeatherMaster" and
    // "SAVE_MANAGER".
    wm = GameObject.Find("WeatherMaster").GetComponent<WeatherMaster>();
    slManager = GameObject.Find("SAVE_MANAGER").GetComponent<SaveLoadManager>();
    FMODEventInstance_work = RuntimeManager.CreateInstance(FMODEvent_work);
    FMODEventInstance_pshh = RuntimeManager.CreateInstance(FMODEvent_pshh);
  }

  private void OnDestroy()
  {
    FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    FMODEventInstance_work.release();
    FMODEventInstance_pshh.release();
  }
  void Start()
  {
    StartCoroutine(WM_Update());
  }

  public void SetStuff()
  {
    if (gotWater)
    {
      water.SetActive(true);
    }
    else
    {
      water.SetActive(false);
    }
    if (gotWood)
    {
      wood.SetActive(true);
    }
    else
    {
      wood.SetActive(false);
    }
    // Before the cup is ready, its mesh follows gotCup and the water in it stays hidden; once
    // ready, both are shown even though gotCup was cleared.
    if (!ready)
    {
      if (gotCup)
      {
        cup.SetActive(true);
      }
      else
      {
        cup.SetActive(false);
      }

      if (cupWater.activeInHierarchy)
      {
        cupWater.SetActive(false);
      }
    }
    else
    {
      cup.SetActive(true);
      cupWater.SetActive(true);
    }
    slManager.WatermakersUpdate();
  }

  /// <summary>
  /// Runs a single check, not a loop. It acts only after the burning sound has started (doOnce
  /// false); after 1 to 2.5 real seconds it removes the wood, which puts the fire out, and resets
  /// the timer to full.
  /// </summary>
  IEnumerator RoofCheck()
  {
    if (!Physics.Raycast(transform.position, Vector3.up, 5, LayerMask.GetMask("Raft")) && doOnce == false)
    {
      yield return new WaitForSecondsRealtime(Random.Range(1f, 2.5f));
      doOnce = true;
      gotWood = false;
      SetStuff();
      timer = timeForCup;
      StopCoroutine(RoofCheck());
    }
    yield return new WaitForSecondsRealtime(1);
  }
  IEnumerator WM_Update()
  {
    slManager.WatermakersUpdate();
    yield return new WaitForSeconds(0.1f);
  }


  void Update()
  {
    if (TutorialManager.waterMaker == true)
    {
      if (gotWood == true && gotCup == true)
      {
        TutorialManager.waterMaker = false;
      }

    }

    if (gotWater == true && gotWood == true && gotCup == true)
    {
      if (fire.activeSelf == false)
      {
        fire.SetActive(true);
      }
      if (TutorialManager.watermakerFire == true)
      {
        TutorialManager.watermakerFire = false;
      }

      // The return leaves Update entirely, so while paused the timer, sound, weather and
      // completion steps below are all skipped.
      while (WeatherMaster.pause)
      {
        return;
      }

      timer -= Time.deltaTime;

      // While sleeping, the timer is held at 1 each frame, so the cup cannot finish during sleep.
      if (Interactions.isSleeping)
      {
        timer = 1f;
      }
    }
    else
    {
      if (fire.activeSelf == true)
      {
        fire.SetActive(false);
        FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        FMODEventInstance_pshh.start();
        FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
      }
      // A missing input resets the timer to the full timeForCup, so progress is not kept.
      timer = timeForCup;
    }



    if (doOnce == true && fire.activeInHierarchy == true)
    {
      FMODEventInstance_work.start();
      FMODEventInstance_work.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));

      doOnce = false;
    }

    if (wm.cloudiness > 0.8f && wm.rainy == true && fire.activeSelf == true)
    {
      StartCoroutine(RoofCheck());
    }

    // This stops every coroutine on this component, including pending RoofCheck waits. Cloudiness
    // from 0.7 to 0.8 neither starts nor stops them.
    if (wm.cloudiness < 0.7f)
    {
      StopAllCoroutines();
    }

    // For example, with timeForCup 20 at 60 frames per second, deltaTime is about 0.0167, so the
    // cup is done after about 1200 unpaused frames.
    if (timer <= 0)
    {
      FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
      FMODEventInstance_pshh.start();
      FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));

      doOnce = true;
      gotWater = false;
      gotWood = false;
      gotCup = false;
      ready = true;
      cupWater.SetActive(true);
      if (TutorialManager.fire == true)
      {
        TutorialManager.fire = false;
      }
      SetStuff();
      timer = timeForCup;

    }

  }
}
