using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it always visible within the specified bounds.
/// For example if you place two transforms in the world, you can specify that this camera should always
/// render whatever is between them, regardless of the size of the screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;         // Camera whose frustum will be used to determine the bounds
	public Transform topLeft;           // Top-left point, relative to the main camera
	public Transform bottomRight;       // Bottom-right point, relative to the main camera
	public float fullSize = 1f;         // Orthographic size that would be used if the screen were to fit in whole.

	Camera mCam;

	/// <summary>
	/// Cache the used camera.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the rect and size of the camera.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect is normalized with its origin at the bottom-left, so x comes from
			// topLeft and y from bottomRight; swapping the markers makes width or height negative.
			Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
				(b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

			// Scaling by the height fraction keeps world units per pixel constant, e.g. fullSize 5
			// with rect height 0.5 gives orthographic size 2.5.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
