/*
 * Runs two wall torch slots, right and left: their meshes, flames, burn timers and two FMOD
 * sounds. hasTorches and activeTorch use the same code for placed torches and lit flames: 0 for
 * none, 1 for right, 2 for left and 3 for both. Lighting a slot starts a burn coroutine that takes
 * 1 off its timer each second. During rain with high cloudiness, the burn coroutine starts a roof
 * check that puts the flame out when no Raft-layer collider is within 5 units above. CheckTorch
 * and CheckFire rebuild the codes from object states and notify SaveLoadManager. Init restores the
 * scene from saved codes and timers.
 */
using PROJECT.Scripts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class WallTorchController : MonoBehaviour 
{
  /// <summary>
  /// slm is told of every code change through TorchUpdate, and wm supplies rain, cloudiness and the
  /// pause flag.
  /// </summary>
  public SaveLoadManager slm;
  public WeatherMaster wm;


  public GameObject triggerRight;
  public GameObject triggerLeft;

  public GameObject torchRight;
  public GameObject torchLeft;

  public GameObject fireRight;
  public GameObject fireLeft;

  public int hasTorches;
  public int activeTorch;

  /// <summary>
  /// Each burn tick subtracts 1 and then waits one scaled second, so 300 gives about 300 seconds of
  /// flame, plus any time spent paused.
  /// </summary>
  public float burnTime = 300;
  public float timerR;
  public float timerL;
  

  public Material fired;
  /// <summary>
  /// True while a roof-check loop runs for that side; this keeps a second loop from starting and
  /// ends the running one once cleared.
  /// </summary>
  private bool doOnceR;
  private bool doOnceL;
  private Coroutine burnR;
  private Coroutine burnL;


  [EventRef]
  public string FMODEvent_work;
  /// <summary>
  /// The burning sound is shared by both slots, so putting out either side stops it, even if the
  /// other side still burns.
  /// </summary>
  FMOD.Studio.EventInstance FMODEventInstance_work;

  [EventRef]
  public string FMODEvent_pshh;
  FMOD.Studio.EventInstance FMODEventInstance_pshh;

  /// <summary>
  /// The instances are created in Awake, so they exist before Init, UseTorch or RemoveTorch can
  /// play them.
  /// </summary>
  private void Awake()
  {
    FMODEventInstance_work = RuntimeManager.CreateInstance(FMODEvent_work);
    FMODEventInstance_pshh = RuntimeManager.CreateInstance(FMODEvent_pshh);
}

  /// <summary>
  /// Only the burning sound is stopped before release; the put-out sound is just released.
  /// </summary>
  private void OnDestroy()
  {
    FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    FMODEventInstance_work.release();
    FMODEventInstance_pshh.release();
  }
  /// <summary>
  /// Restores visuals from saved fields: first the meshes from hasTorches, then the flames from
  /// activeTorch and the timers, then the material of spent torches. For example, hasTorches 2
  /// hides the right mesh and shows the left one; a code outside 0 to 3 leaves both meshes as they
  /// are.
  /// </summary>
  public void Init()
  {
    switch (hasTorches)
    {
      case 0:
        {
          if (torchRight.activeSelf == true)
          {
            torchRight.SetActive(false);
          }
          if (torchLeft.activeSelf == true)
          {
            torchLeft.SetActive(false);
          }
          break;
        }
      case 1:
        {

          if (torchRight.activeSelf == false)
          {
            torchRight.SetActive(true);
          }
          if (torchLeft.activeSelf == true)
          {
            torchLeft.SetActive(false);
          }
          break;
        }
      case 2:
        {

          if (torchRight.activeSelf == true)
          {
            torchRight.SetActive(false);
          }
          if (torchLeft.activeSelf == false)
          {
            torchLeft.SetActive(true);
          }
          break;
        }
      case 3:
        {

          if (torchRight.activeSelf == false)
          {
            torchRight.SetActive(true);
          }
          if (torchLeft.activeSelf == false)
          {
            torchLeft.SetActive(true);
          }
          break;
        }
    }

    // A side that was burning when saved, with its timer above zero, is relit here.
    if (fireRight.activeSelf == false && timerR > 0 && (activeTorch == 1 || activeTorch == 3))
    {
      fireRight.SetActive(true);
      burnR = StartCoroutine(RightTorchBurn());
    }

    if (fireLeft.activeSelf == false && timerL > 0 && (activeTorch == 2 || activeTorch == 3))
    {
      fireLeft.SetActive(true);
      burnL = StartCoroutine(LeftTorchBurn());

    }

    // A timer at 0 or below marks the torch as spent, which includes a slot emptied by
    // RemoveTorch, since that sets the timer to 0.
    if (timerR <= 0)
    {
      torchRight.GetComponent<MeshRenderer>().material = fired;
    }

    if (timerL <= 0)
    {
      torchLeft.GetComponent<MeshRenderer>().material = fired;
    }

  }

  /// <summary>
  /// Checks once per real second while doOnceR is true. If nothing on the Raft layer lies within 5
  /// units above, it waits 1 to 2.5 real seconds without checking again and then puts the right
  /// flame out. The real-time waits are not scaled by Time.timeScale.
  /// </summary>
  IEnumerator RoofCheckR()
  {
    while (doOnceR == true)
    {
      if (!Physics.Raycast(torchRight.transform.position, Vector3.up, 5, LayerMask.GetMask("Raft")) && doOnceR == true)
      {
        yield return new WaitForSecondsRealtime(Random.Range(1f, 2.5f));
        doOnceR = false;
        // activeTorch is set before the flame goes out, and it drops the right side.
        // RightTorchBurn's loop therefore ends at its next check and runs its own ending, where
        // the flame is already off.
        if (fireLeft.activeSelf == true)
        {
          activeTorch = 2;
        }
        else
        {
          activeTorch = 0;
        }
        if (fireRight.activeSelf == true)
        {
          fireRight.SetActive(false);
          FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
          FMODEventInstance_pshh.start();
          FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
        }
      }
      yield return new WaitForSecondsRealtime(1);
    }
  }

  IEnumerator RoofCheckL()
  {
    while (doOnceL == true)
    {
      if (!Physics.Raycast(torchLeft.transform.position, Vector3.up, 5, LayerMask.GetMask("Raft")) && doOnceL == true)
      {
        yield return new WaitForSecondsRealtime(Random.Range(1f, 2.5f));
        doOnceL = false;

        if (fireRight.activeSelf == true)
        {
          activeTorch = 1;
        }
        else
        {
          activeTorch = 0;
        }

        if (fireLeft.activeSelf == true)
        {
          fireLeft.SetActive(false);
          FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
          FMODEventInstance_pshh.start();
          FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
        }
      }
      yield return new WaitForSecondsRealtime(1);
    }
  }


  /// <summary>
  /// For example, with timerR 3 and creative mode off, the timer goes 3 to 2, 2 to 1 and 1 to 0
  /// with a one-second wait after each step. The loop then ends, the torch gets the fired material,
  /// the flame goes out with the put-out sound, and CheckFire recomputes the codes. In creative
  /// mode the timer never falls, so only a change of activeTorch ends the loop.
  /// </summary>
  IEnumerator RightTorchBurn()
  {
    while ((activeTorch == 1 || activeTorch == 3) && timerR > 0)
    {
      // While paused it waits frame by frame and neither ticks nor checks the weather.
      while (WeatherMaster.pause)
      {
        yield return null;
      }

      if (SaveLoadManager.isCreative == false)
      {
        timerR -= 1;
      }
      if (doOnceR == false)
      {
        // A roof check starts only when it is rainy and cloudiness is above 0.72, and only when
        // none is already running for this side.
        if (wm.rainy == true && wm.cloudiness > 0.72f)
        {
          doOnceR = true;
          StartCoroutine(RoofCheckR());
        }
      }

      yield return new WaitForSeconds(1f);
    }

    if (timerR <= 0)
    {
      torchRight.GetComponent<MeshRenderer>().material = fired;
    }


    if (fireRight.activeSelf == true)
    {
      fireRight.SetActive(false);
      FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
      FMODEventInstance_pshh.start();
      FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
    }
    // Clearing the flag lets a running RoofCheckR loop end at its next pass.
    doOnceR = false;
    CheckFire();
  }

  /// <summary>
  /// Mirrors RightTorchBurn for the left slot, with activeTorch 2 or 3 and timerL.
  /// </summary>
  IEnumerator LeftTorchBurn()
  {
    while ((activeTorch == 2 || activeTorch == 3) && timerL > 0)
    {
      while (WeatherMaster.pause)
      {
        yield return null;
      }

      if (SaveLoadManager.isCreative == false)
      {
        timerL -= 1;
      }

      if (doOnceL == false)
      {
        if (wm.rainy == true && wm.cloudiness > 0.72f)
        {
          doOnceL = true;
          StartCoroutine(RoofCheckL());
        }
      }

      yield return new WaitForSeconds(1f);
    }

    if (timerL <= 0)
    {
      torchLeft.GetComponent<MeshRenderer>().material = fired;
    }
    if (fireLeft.activeSelf == true)
    {
      fireLeft.SetActive(false);
      FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
      FMODEventInstance_pshh.start();
      FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
    }
    doOnceL = false;
    CheckFire();
  }

  /// <summary>
  /// torch 1 is the right slot and 2 the left; a torch added starts with burnTime, and adding to a
  /// slot that is already filled changes nothing.
  /// </summary>
  public void AddTorch(int torch)
  {
    switch (torch)
    {
      case 1:
        {
          if (hasTorches == 0)
          {
            torchRight.SetActive(true);
            hasTorches = 1;
            // The timer is reset to a full burnTime, but the flame is not lit; UseTorch does that.
            timerR = burnTime;
          }
          else if (hasTorches == 2)
          {
            torchRight.SetActive(true);
            hasTorches = 3;
            timerR = burnTime;
          }
          break;
        }
      case 2:
        {
          if (hasTorches == 0)
          {
            torchLeft.SetActive(true);
            hasTorches = 2;
            timerL = burnTime;
          }
          else if (hasTorches == 1)
          {
            torchLeft.SetActive(true);
            hasTorches = 3;
            timerL = burnTime;
          }
          break;
        }
    }
  }

  /// <summary>
  /// Puts out the flame with the put-out sound, hides the mesh, zeroes the timer and recomputes
  /// activeTorch. For example, hasTorches 3 with torch 1 becomes 2; removing from an empty slot
  /// does nothing. The zero timer also ends a running burn loop for that side at its next check.
  /// </summary>
  public void RemoveTorch(int torch)
  {
    switch (torch)
    {
      case 1:
        {
          if (hasTorches == 1)
          {
            if (fireRight.activeSelf == true)
            {
              fireRight.SetActive(false);
              FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
              FMODEventInstance_pshh.start();
              FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            }
            torchRight.SetActive(false);
            hasTorches = 0;
            timerR = 0;
            CheckFire();

          }
          else if (hasTorches == 3)
          {
            if (fireRight.activeSelf == true)
            {
              fireRight.SetActive(false);
              FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
              FMODEventInstance_pshh.start();
              FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            }
            torchRight.SetActive(false);
            hasTorches = 2;
            timerR = 0;
            CheckFire();

          }

          break;
        }
      case 2:
        {
          if (hasTorches == 2)
          {
            if (fireLeft.activeSelf == true)
            {
              fireLeft.SetActive(false);
              FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
              FMODEventInstance_pshh.start();
              FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            }
            torchLeft.SetActive(false);
            hasTorches = 0;
            timerL = 0;
            CheckFire();
          }
          else if (hasTorches == 3)
          {
            if (fireLeft.activeSelf == true)
            {
              fireLeft.SetActive(false);
              FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
              FMODEventInstance_pshh.start();
              FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            }
            torchLeft.SetActive(false);
            hasTorches = 1;
            timerL = 0;
            CheckFire();
          }
          break;
        }
    }
  }

  /// <summary>
  /// Toggles a slot's flame: it lights when the flame is out and fuel remains, and it puts out the
  /// flame when lit; a spent torch that is out stays out.
  /// </summary>
  public void UseTorch(int torch)
  {
    switch (torch)
    {
      case 1:
        {
          if (fireRight.activeSelf == false && timerR > 0)
          {
            fireRight.SetActive(true);
            FMODEventInstance_work.start();
            FMODEventInstance_work.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            // CheckFire must run before the burn coroutine starts, because that coroutine runs at
            // once up to its first yield and its loop requires activeTorch to already include this
            // side.
            CheckFire();
            burnR = StartCoroutine(RightTorchBurn());
          }
          else if (fireRight.activeSelf == true)
          {
            fireRight.SetActive(false);
            FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            FMODEventInstance_pshh.start();
            FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            CheckFire();
            // Stopping the coroutine skips its ending, so the remaining timerR is kept for
            // relighting and the torch does not get the fired material.
            StopCoroutine(burnR);
          }
          break;
        }
      case 2:
        {
          if (fireLeft.activeSelf == false && timerL > 0)
          {
            fireLeft.SetActive(true);
            FMODEventInstance_work.start();
            FMODEventInstance_work.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            CheckFire();
            burnL = StartCoroutine(LeftTorchBurn());
          }
          else if (fireLeft.activeSelf == true)
          {
            fireLeft.SetActive(false);
            FMODEventInstance_work.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            FMODEventInstance_pshh.start();
            FMODEventInstance_pshh.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            CheckFire();
            StopCoroutine(burnL);
          }
          break;
        }
    }
  }

  /// <summary>
  /// Derives hasTorches from which meshes are active; for example, right active and left inactive
  /// give 1.
  /// </summary>
  public void CheckTorch()
  {
    if (torchRight.activeSelf == true)
    {
      if (torchLeft.activeSelf == true)
      {
        hasTorches = 3;
      }
      else
      {
        hasTorches = 1;
      }
    }
    else if (torchLeft.activeSelf == true)
    {
      hasTorches = 2;
    }
    else
    {
      hasTorches = 0;
    }
    slm.TorchUpdate();
  }

  /// <summary>
  /// Derives activeTorch from which flames are active in the same way, then notifies the save
  /// manager.
  /// </summary>
  public void CheckFire()
  {
    if (fireRight.activeSelf == true)
    {
      if (fireLeft.activeSelf == true)
      {
        activeTorch = 3;
      }
      else
      {
        activeTorch = 1;
      }
    }
    else if (fireLeft.activeSelf == true)
    {
      activeTorch = 2;
    }
    else
    {
      activeTorch = 0;
    }

    slm.TorchUpdate();
  }



}
