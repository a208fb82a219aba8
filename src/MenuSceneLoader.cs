using UnityEngine;

//Put this component in an empty GameObject on your title or loading scene.
public class MenuSceneLoader : MonoBehaviour
{
    //Assign the title screen GameObject here. If there is none put the "MenuUI" 
    //prefab here, just drag and drop.
    public GameObject menuUI;

    //So references to its transform component can be made later.
    private GameObject m_Go;

    /// <summary>
    /// m_Go is private and not serialized, so it is null on each Awake and every loader instance
    /// spawns its own menuUI copy.
    /// </summary>
    private void Awake()
    {
        if (m_Go == null)
        {
            //If m_Go is null (no GameObject) instantiate the MenuUI.
            m_Go = Instantiate(menuUI);
        }
    }
}
