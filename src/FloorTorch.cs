using System.Collections;
using UnityEngine;

/// <summary>
/// A torch standing on a floor. It burns like one side of a WallTorchController: 1 from the timer
/// each second, none in creative mode, held while paused, out and burnt at zero.
/// </summary>
public class FloorTorch : MonoBehaviour
{
  public SaveLoadManager slm;
  public WeatherMaster wm;

  public GameObject torch;
  public GameObject fire;

  public bool gotFat;
  public bool isActive;

  /// <summary>
  /// Seconds of light left; a new torch has the 300 of a wall torch's burnTime.
  /// </summary>
  public float timer = 300;

  public Material fired;

  /// <summary>
  /// Brings the fire in line with isActive and the saved timer, for example after loading.
  /// </summary>
  public void Init()
  {
    if (isActive && timer > 0)
    {
      fire.SetActive(true);
      StartCoroutine(TorchBurn());
    }

    if (timer <= 0)
    {
      torch.GetComponent<MeshRenderer>().material = fired;
    }
  }

  IEnumerator TorchBurn()
  {
    while (isActive && timer > 0)
    {
      while (WeatherMaster.pause)
      {
        yield return null;
      }

      if (SaveLoadManager.isCreative == false)
      {
        timer -= 1;
      }

      yield return new WaitForSeconds(1f);
    }

    if (timer <= 0)
    {
      isActive = false;
      torch.GetComponent<MeshRenderer>().material = fired;
    }

    if (fire.activeSelf == true)
    {
      fire.SetActive(false);
    }
  }
}
