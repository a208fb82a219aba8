/*
 * Each frame, edit mode included, it mirrors the sun direction vertically, projects from the
 * camera to a reflection point, and publishes that point and the camera's right axis to shaders.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SUNReflection : MonoBehaviour
{
    public Transform sunTransform;
    public Transform camTransform;

    void Update()
    {
        //Reflection-heightMap in RenderTexture outside of shader
        Vector3 dir = sunTransform.position - camTransform.position;
        dir.y *= -1;
        dir = dir.normalized;

        // pos lands at height 0, because its y is cam.y minus dir.y times cam.y/dir.y.
        Vector3 pos = camTransform.position - dir * (1 / dir.y) * camTransform.position.y;
        Vector3 dir1 = camTransform.position;
        dir1.y = 0;
        //This wichtig für Refraction
        this.transform.position = camTransform.position + camTransform.forward;

        //Reflection in Shader
        Shader.SetGlobalVector("_ReflectionPosition", new Vector4(pos.x, pos.y, pos.z, 1));
        // The w component is the horizontal distance from the camera to the reflection point.
        Shader.SetGlobalVector("_CameraRight", new Vector4(camTransform.right.x, camTransform.right.y, camTransform.right.z, (dir1 - pos).magnitude));
    }
}
