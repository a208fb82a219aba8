/*
 * Keeps the dome under the camera on x and z with its height pinned at 0, in edit mode too. If
 * none is assigned at Start, it uses the main camera.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SkyDome : MonoBehaviour
{
    public Transform camTransform;

	void Start ()
    {
        if (camTransform == null && Camera.main != null)
        {
            camTransform = Camera.main.transform;
        }
	}

    void Update ()
    {
        if (camTransform != null)
        {
            this.transform.position = new Vector3(camTransform.position.x, 0, camTransform.position.z);
        }
    }
}
