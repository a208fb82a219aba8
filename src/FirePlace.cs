using UnityEngine;

/// <summary>
/// Cooks the food on the fireplace once wood and food are both in, taking timeForFood seconds. The
/// cooked food stays on, with the timer at zero, until it is taken off.
/// </summary>
public class FirePlace : MonoBehaviour
{
  public float timer;
  public float timeForFood = 20f;

  public bool gotWood;
  public bool gotFood;
  public bool gotFat;
  public int foodType;

  public GameObject wood;
  public GameObject fat;
  public GameObject food;
  public GameObject fire;

  public SaveLoadManager slManager;

  private void Awake()
  {
    slManager = SaveLoadManager.Instance;
  }

  /// <summary>
  /// Records the food type and matches the visible objects to the flags; the fire shows while wood
  /// and uncooked food are both in.
  /// </summary>
  public void SetFood(int type)
  {
    foodType = type;
    wood.SetActive(gotWood);
    fat.SetActive(gotFat);
    food.SetActive(gotFood);
    fire.SetActive(gotWood && gotFood && timer > 0);
    slManager.FurnacesUpdate();
  }

  void Update()
  {
    // With no food in, the timer waits full for the next food.
    if (!gotFood)
    {
      timer = timeForFood;
    }

    if (gotWood == true && gotFood == true && timer > 0)
    {
      if (fire.activeSelf == false)
      {
        fire.SetActive(true);
      }
      if (TutorialManager.firePlace == true)
      {
        TutorialManager.firePlace = false;
      }

      if (WeatherMaster.pause)
      {
        return;
      }

      timer -= Time.deltaTime;

      // The food is done: the wood is used up and the fire goes out.
      if (timer <= 0)
      {
        timer = 0;
        gotWood = false;
        SetFood(foodType);
      }
    }
    else if (fire.activeSelf == true)
    {
      fire.SetActive(false);
    }
  }
}
