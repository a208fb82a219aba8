/*
 * Activates every listed GameObject once at Start; objects that are already active stay active.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnStartEnableAllInList : MonoBehaviour
{
    public List<GameObject> gameobjects_enabled_in_start;

   // Use this for initialization
    void Start ()
    {
		foreach(GameObject gameob in gameobjects_enabled_in_start)
        {
            gameob.SetActive(true);
        }
	}
}
