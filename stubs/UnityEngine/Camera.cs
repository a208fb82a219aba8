// Plain stand-in for the Unity engine's Camera: own code, written from what the game's scripts call.
// It draws nothing; it keeps its settings, works out its matrices and rays, and each frame calls the
// render messages on the behaviours of its object.
namespace UnityEngine
{
    public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredShading }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor;
        public bool allowMSAA = true;
        public bool allowHDR = true;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture;
        bool customCulling;
        Matrix4x4 culling;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.behaviours)
                {
                    if (b is Camera c && c.enableCalled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>World to view space: the engine's view space looks down -Z.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.identity;
                flip.m22 = -1f;
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        public Matrix4x4 projectionMatrix { get { return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); } }

        public Matrix4x4 cullingMatrix
        {
            get { return customCulling ? culling : projectionMatrix * worldToCameraMatrix; }
            set
            {
                culling = value;
                customCulling = true;
            }
        }

        public void ResetCullingMatrix() { customCulling = false; }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((pos.x / Screen.width * 2f - 1f) * tan * aspect, (pos.y / Screen.height * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        internal static void RenderAll()
        {
            foreach (Behaviour b in Engine.behaviours.ToArray())
            {
                if (!(b is Camera c) || !c.enableCalled) continue;
                c.gameObject.SendMessage("OnPreCull");
                c.gameObject.SendMessage("OnPreRender");
                c.gameObject.SendMessage("OnPostRender");
            }
        }
    }
}
