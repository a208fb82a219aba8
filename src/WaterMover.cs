/*
 * Keeps this object under the character by snapping it to the character's whole-unit X and Z while
 * keeping its own Y; it moves only when those whole values change.
 */
using UnityEngine;

public class WaterMover : MonoBehaviour
{

  public Transform charTrans;

  private Vector3 prevCharPos;
  private Vector3 currCharPos;

  void Start()
  {
    // The (int) cast truncates toward zero, so 3.7 gives 3 and -3.7 gives -3; the step at zero
    // covers the span from -1 to 1.
    prevCharPos = new Vector3((int)charTrans.position.x, transform.position.y, (int)charTrans.position.z);
  }
  void Update()
  {
    currCharPos = new Vector3((int)charTrans.position.x, transform.position.y, (int)charTrans.position.z);
    if (currCharPos != prevCharPos)
    {
      transform.position = currCharPos;
      prevCharPos = currCharPos;
    }
  }
}
