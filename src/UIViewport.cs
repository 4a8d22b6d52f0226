using UnityEngine;

/// <summary>
/// Simple example script of how a camera can be made to show the specified point of interest at all times.
/// Attach this script to where you want the camera to be, and drag in the object of interest in the inspector.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Target should have the main camera's viewport.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform that will receive the viewport's values -- usually a panel used for clipping.
	/// Think of it as a window.
	/// </summary>

	public Transform topLeft, bottomRight;

	Camera mCam;

	/// <summary>
	/// Default camera size, used when the window's width is equal to 1.
	/// </summary>

	public float fullSize = 1f;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the viewport rect and the orthographic size, both derived from the clipping window's size.
	/// </summary>

	void LateUpdate ()
	{
		// If either corner is unset, the camera keeps its last rect and size.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rects are normalized 0..1 from the bottom-left, so y comes from the bottom
			// corner. Example: on 800x600 with tl (100,500) and br (300,200), the rect is x 0.125,
			// y 0.333, w 0.25, h 0.5.
			float x = tl.x / Screen.width;
			float y = br.y / Screen.height;
			float w = (br.x - tl.x) / Screen.width;
			float h = (tl.y - br.y) / Screen.height;

			// Pixel size that should ideally be used to reach the "fullSize" state
			float ideal = fullSize * h;

			// Set the new viewport rectangle
			Rect viewRect = new Rect(x, y, w, h);
			if (viewRect != mCam.rect) mCam.rect = viewRect;

			// Update the size only if it changes, so it can be hooked up into a tween
			if (mCam.orthographicSize != ideal) mCam.orthographicSize = ideal;
		}
	}
}
