/*
 * Stores device flags, a position and an offset; enabling it performs no other action.
 */
using UnityEngine;
using UnityEngine.UI;

public class IosGuiFix : MonoBehaviour
{
  public bool ifIpad;
  public bool ifIphone;
  public Vector3 position;
  public Vector3 offset;

  private bool done = false;

  void OnEnable()
  {
    if (done)
      return;
  }

}
