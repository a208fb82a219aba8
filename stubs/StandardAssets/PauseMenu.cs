// Stands in for Unity Standard Assets' PauseMenu, which SceneAndURLLoader closes before a scene load.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public bool menuOn;

    /// <summary>
    /// Closes the menu and lets game time run again.
    /// </summary>
    public void MenuOff()
    {
        menuOn = false;
        Time.timeScale = 1f;
    }
}
