/*
 * Halves the x and y rows of the culling matrix, doubling the width and height of the region kept
 * for rendering.
 */
using UnityEngine;

public class CamCullingMatrix : MonoBehaviour
{
	public Camera _camera;

	public void OnPreCull()
	{
		_camera.ResetCullingMatrix();

		Matrix4x4 mat = _camera.cullingMatrix;
		mat.SetRow(0, mat.GetRow(0) * 0.5f);
		mat.SetRow(1, mat.GetRow(1) * 0.5f);

		_camera.cullingMatrix = mat;
	}
}
