/*
 * Copies the camera's rotation and places itself far back along the light's direction from the
 * camera, in edit mode too. Nothing moves until camTransform is set.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Sun : MonoBehaviour
{
    public Light directionalLight;
    public Transform litTransform;
    public Transform camTransform;
   
    void Start()
    {
        if(directionalLight != null)
        {
            litTransform = directionalLight.transform;
        }
    }

    void Update()
    {
        if (!camTransform)
            return;

        // litTransform is retried every frame, in case the light is assigned after Start.
        if (litTransform == null && directionalLight != null)
        {
            litTransform = directionalLight.transform;
        }
        
        transform.eulerAngles = camTransform.eulerAngles;
        
        if(directionalLight != null)
        {
            // The position is 2500 units opposite the light's forward, toward where the light
            // comes from, then lowered by 10.
            transform.position = camTransform.position - litTransform.forward * 2500 - new Vector3(0, 10, 0);
        }
    }

}
