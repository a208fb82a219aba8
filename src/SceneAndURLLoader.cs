using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    void Awake()
    {
        // A PauseMenu must sit on this object or a child, or SceneLoad throws.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    //Loads in scenes added in the Build settings. Game Over for example.
    public void SceneLoad(string sceneName)
    {
        // The menu is closed before the scene is replaced.
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }

    //Opens up outside URLs.
    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
