using UnityEngine;
using UnityEngine.UI;


public class CameraSwitch : MonoBehaviour
{
    //Array to store objects to swap between.
    public GameObject[] objects;
    //References the Text GameObject of MenuTextBox_1.
    public Text text;
    //The object that is currently active.
    private int m_CurrentActiveObject;
    /// <summary>
    /// objects must be non-empty and text assigned; this shows the current name without changing
    /// which object is active.
    /// </summary>
    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        //Determine which camera to make active.
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;
        
        //Go through the array, turning off active and turning on the next active.
        for (int i = 0; i < objects.Length; i++)
        {
            // Leaves exactly one object active.
            objects[i].SetActive(i == nextactiveobject);
        }
        //Set the new current active object.
        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
