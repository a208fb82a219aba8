// Part of the plain stand-in for the Unity engine (UI): graphics, drawing nothing; own code written from the callers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;

        public virtual Color color
        {
            get { return colorValue; }
            set
            {
                colorValue = value;
                SetVerticesDirty();
            }
        }

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    /// <summary>The vertices a graphic fills for its mesh.</summary>
    public class VertexHelper
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public int currentVertCount { get { return positions.Count; } }

        public void AddVert(Vector3 position, Color color, Vector2 uv0) { positions.Add(position); }
        public void Clear() { positions.Clear(); }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fillAmountValue = 1f;

        public Sprite sprite;

        /// <summary>Kept between 0 and 1, as the engine does.</summary>
        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }
}
