using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
	public class PlaceTargetWithMouse : MonoBehaviour
	{
		// a simple script to move the target around with the mouse

        public GameObject setTargetOn;
        
		public float surfaceOffset = 1.5f;// this on y axis is for 'feet' to be on the ground

        void Update()
		{
            if (!Input.GetMouseButtonDown(0))
                return;
           
            // Needs a camera tagged MainCamera.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }

			// The offset follows the surface normal: 1.5 above flat ground, but sideways off a
			// wall.
			transform.position = hit.point + hit.normal*surfaceOffset;

            if (setTargetOn != null)
            {
                // The target must have a SetTarget receiver, or Unity logs an error.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
   
    }
}
