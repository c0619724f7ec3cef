using UnityEngine;

/// <summary>
/// Viewport camera is capable of syncing viewable area of a target camera to the top left and bottom right corners provided.
/// This is extremely useful when attempting to create coordinate transforms that blend 3D and 2D. For example let's say that
/// you wanted to create DragRigidbody2D script -- a script that blends 2D and 3D by allowing the user to click-drag physics-
/// driven rigidbodies. To do so, a simple dragging script won't suffice, because the scene is using MainCamera (with
/// orthographic size of 3) and NGUI's UI Root (with size of say 600). The difference in magnitudes means that as you drag
/// an object with the mouse, the camera movement is going to be 200 times smaller (2 * 3 / 600 = 0.01). Your mouse delta
/// would produce negligible object movement. Sure you could multiply that delta by 200 to compensate, but what if the user
/// resizes the window? What if they change their own UI root's manual size? You would have to wastefully recalculate that
/// scaling factor every Update in case it changed or had to hook it to multiple notifications. If this is done in a billboard
/// scenario, you would not only need to calculate the delta, but then also transform it within the billboard's coordinate
/// system (double the fun).
/// Solution? Create another camera and parent it to your UI Root game object as a sibling to the UICamera. Attach this
/// script to it then specify the source camera (the 3D camera). Specify the top-left and bottom-right corners of the viewable
/// space, and you're done! Let NGUI worry about its own coordinate system. You can now use MainCamera.ScreenToWorldPoint on
/// this camera to get values in world coordinates that map exactly to the dragging delta of your mouse.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Falls back to Camera.main when no source camera is assigned. With ExecuteInEditMode this
	/// also runs in the editor.
	/// </summary>
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Runs in LateUpdate so the corners have already moved this frame. Nothing happens unless both
	/// corners are set.
	/// </summary>
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// World coordinates for the screen corners
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The viewport origin is bottom-left, so x comes from the top-left corner and y from
			// the bottom-right. Example: on a 1000x1000 screen, tl (100,500) and br (300,200) give
			// rect (0.1, 0.2, 0.2, 0.3).
			float x = tl.x / Screen.width;
			float y = br.y / Screen.height;
			float w = (br.x - tl.x) / Screen.width;
			float h = (tl.y - br.y) / Screen.height;

			Rect rect = new Rect(x, y, w, h);
			// The orthographic size scales with the rect height. For example, fullSize 1 and
			// height 0.3 give a size of 0.3.
			float min = fullSize * rect.height;

			// Values are assigned only when they differ, which avoids rewriting the camera every
			// frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != min) mCam.orthographicSize = min;
		}
	}
}
