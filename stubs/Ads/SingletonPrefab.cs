// Stands in for SingletonPrefab<T>, the base of the CyneVik settings objects: one instance per
// type, found in the scene or made on first use.
using UnityEngine;

public class SingletonPrefab<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    /// <summary>
    /// The scene's object of type T; a new object named after T carries one if the scene has none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
