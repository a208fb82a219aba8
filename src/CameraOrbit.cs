/*
 * Places the object at the target's x and z at height 2, then spins it in place about world up by
 * speed degrees each frame.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour {

	public Transform lookAtPoint;
	public float speed = 0.1f;

	private void OnEnable() {
		transform.position = new Vector3(lookAtPoint.position.x, 2, lookAtPoint.position.z);
	}

	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (Vector3.up, speed, Space.World);
	}
}
