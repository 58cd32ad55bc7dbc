/*
 * Each frame, fits this camera's viewport to the screen box between two world-space markers seen
 * through the source camera. It also scales the orthographic size to match the box height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public UnityEngine.Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	public float fullSize = 1f;

	private UnityEngine.Camera mCam;

	private void Start()
	{
		this.mCam = base.camera;
		if (this.sourceCamera == null)
		{
			// Falls back to the main camera when none is assigned.
			this.sourceCamera = UnityEngine.Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (this.topLeft != null && this.bottomRight != null)
		{
			Vector3 topLeftScreen = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
			Vector3 bottomRightScreen = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
			// Viewport coordinates start at the bottom-left, so y comes from the bottom-right
			// marker. For example, on a 1000x1000 screen with markers at (100,500) and (300,200),
			// the rect is x 0.1, y 0.2, w 0.2, h 0.3.
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			// In that example, with fullSize 1 the orthographic size becomes 0.3.
			float size = this.fullSize * rect.height;
			if (rect != this.mCam.rect)
			{
				this.mCam.rect = rect;
			}
			if (this.mCam.orthographicSize != size)
			{
				this.mCam.orthographicSize = size;
			}
		}
	}
}
