/*
 * Holds an object against one side or corner of a UI camera's pixel rectangle and sizes its
 * BoxCollider to cover the matching part of the screen, in edit mode too. Each Update computes
 * three screen points: the chosen anchor, the screen centre and the bottom-left corner. It shifts
 * them by relativeOffset, converts them to world space and places the object midway between anchor
 * and centre. The collider size is divided by the hierarchy scale from RecalcScale, and updates
 * are skipped while an Animation on the object is playing.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class UIAnchorCollider : MonoBehaviour
{
	/// <summary>
	/// Which part of the screen the object will be anchored to.
	/// </summary>

	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	// Which part of the screen the object will be anchored to
	public Side side = Side.Center;

	// What camera will be used as a reference point for the screen size
	public Camera uiCamera;

	// Whether a half-pixel offset is applied on Windows with an orthographic camera
	public bool halfPixelOffset = true;

	// Offset applied as a fraction of the screen size
	public Vector2 relativeOffset = Vector2.zero;

	bool mIsWindows;
	Transform mTrans;
	/// <summary>
	/// Product of the x and y scales of this transform and all its parents. The collider size is
	/// divided by these so it spans the intended world size.
	/// </summary>
	float scaleX = 1f;
	float scaleY = 1f;
	Animation mAnim;
	Rect mRect;
	Transform mRoot;
	BoxCollider mCollider;

	void Awake ()
	{
		mTrans = transform;
		mAnim = GetComponent<Animation>();
		mRect = new Rect();
		
		mCollider = (BoxCollider)GetComponent<Collider>();
	}

	void Start ()
	{
		mIsWindows = Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor;

		if (uiCamera == null) FindUICamera();
		RecalcScale();
		Update();
	}

	void Update ()
	{
		// Leaves the position to a playing animation instead of overwriting it each frame.
		if (mAnim != null && mAnim.enabled && mAnim.isPlaying) return;

		bool hasCamera = false;
		
		// Retries FindUICamera every frame until a camera is found; until then nothing moves.
		if (uiCamera != null)
		{
			hasCamera = true;
			mRect = uiCamera.pixelRect;
		}
		else if (FindUICamera())
		{
			hasCamera = true;
			mRect = uiCamera.pixelRect;
		}
		else return;

		// The anchor starts at the screen centre; all three points are in screen pixels.
		float x = (this.mRect.xMin + this.mRect.xMax) * 0.5f;
		float y = (this.mRect.yMin + this.mRect.yMax) * 0.5f;
		Vector3 anchor = new Vector3(x, y, 0f);
		Vector3 center = new Vector3(x, y, 0f);
		Vector3 bottomLeft = new Vector3(this.mRect.xMin, mRect.yMin, 0f);
		// From the side, x picks the right edge, the centre or the left edge, and y picks the top,
		// middle or bottom. For example, TopRight on an 800x600 rect at the origin gives
		// (800,600).
		if (side != Side.Center)
		{
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
			{
				anchor.x = mRect.xMax;
			}
			else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
			{
				anchor.x = x;
			}
			else
			{
				anchor.x = mRect.xMin;
			}
			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
			{
				anchor.y = mRect.yMax;
			}
			else if (side == Side.Left || side == Side.Center || side == Side.Right)
			{
				anchor.y = y;
			}
			else
			{
				anchor.y = mRect.yMin;
			}
		}

		float width = mRect.width;
		float height = mRect.height;

		// relativeOffset is a fraction of the screen, so (0.1,0) on an 800-wide rect shifts every
		// point 80 pixels right.
		anchor.x += relativeOffset.x * width;
		anchor.y += relativeOffset.y * height;
		center.x += relativeOffset.x * width;
		center.y += relativeOffset.y * height;
		bottomLeft.x += relativeOffset.x * width;
		bottomLeft.y += relativeOffset.y * height;

		if (hasCamera)
		{
			if (uiCamera.orthographic)
			{
				// For orthographic cameras, points snap to whole pixels; the optional half-pixel
				// shift applies only on Windows.
				anchor.x = Mathf.RoundToInt(anchor.x);
				anchor.y = Mathf.RoundToInt(anchor.y);
				center.x = Mathf.RoundToInt(center.x);
				center.y = Mathf.RoundToInt(center.y);
				bottomLeft.x = Mathf.RoundToInt(bottomLeft.x);
				bottomLeft.y = Mathf.RoundToInt(bottomLeft.y);

				if (halfPixelOffset && mIsWindows)
				{
					anchor.x -= 0.5f;
					anchor.y += 0.5f;
					center.x -= 0.5f;
					center.y += 0.5f;
					bottomLeft.x -= 0.5f;
					bottomLeft.y += 0.5f;
				}
			}

			anchor = uiCamera.ScreenToWorldPoint(anchor);
			center = uiCamera.ScreenToWorldPoint(center);
			bottomLeft = uiCamera.ScreenToWorldPoint(bottomLeft);
		}
		else
		{
			anchor.x = Mathf.RoundToInt(anchor.x);
			anchor.y = Mathf.RoundToInt(anchor.y);
			center.x = Mathf.RoundToInt(center.x);
			center.y = Mathf.RoundToInt(center.y);
			bottomLeft.x = Mathf.RoundToInt(bottomLeft.x);
			bottomLeft.y = Mathf.RoundToInt(bottomLeft.y);
		}

		// The screen points carried z 0 into ScreenToWorldPoint; the object's own z replaces it,
		// so only x and y change.
		anchor.z = mTrans.position.z;
		center.z = mTrans.position.z;
		bottomLeft.z = mTrans.position.z;
		// For TopRight on 800x600 this is (600,450) in screen terms, the centre of the top-right
		// quarter.
		Vector3 midpoint = (anchor + center) / 2f;

		// In the editor the position and collider are refreshed every frame, even when unchanged,
		// and the hierarchy scale is recomputed.
		if (mTrans.position != midpoint || Application.isEditor)
		{
			this.mTrans.position = midpoint;

			// Centre minus bottom-left is half the screen in world units. Left and Right get a
			// half-width, full-height box; Top and Bottom get full width by half height; corners
			// and Center get half by half. For example, Right on 800x600 covers the right 400x600
			// pixels.
			float halfWidth = center.x - bottomLeft.x;
			float halfHeight = center.y - bottomLeft.y;

			if (Application.isEditor)
			{
				RecalcScale();
			}

			if (side == Side.Right || side == Side.Left)
			{
				mCollider.size = new Vector3(halfWidth / scaleX, halfHeight * 2f / scaleY, 0f);
			}
			else if (side == Side.Top || side == Side.Bottom)
			{
				mCollider.size = new Vector3(halfWidth * 2f / scaleX, halfHeight / scaleY, 0f);
			}
			else
			{
				mCollider.size = new Vector3(halfWidth / scaleX, halfHeight / scaleY, 0f);
			}
		}
	}

	void RecalcScale()
	{
		scaleX = this.mTrans.localScale.x;
		scaleY = this.mTrans.localScale.y;

		// Walks up to the root, multiplying in each parent's local x and y scale.
		for (Transform trans = mTrans; trans.parent != null; trans = trans.parent)
		{
			scaleX *= trans.parent.localScale.x;
			scaleY *= trans.parent.localScale.y;
		}
	}

	bool FindUICamera ()
	{
		// mRoot is cached once found, so later calls only repeat the child lookup.
		if (mRoot == null)
		{
			UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			if (uiRoot != null) mRoot = uiRoot.transform;
		}

		if (mRoot != null)
		{
			// Looks for a direct child named "Camera" and stores its Camera component in uiCamera,
			// returning true only when that component exists.
			Transform child = mRoot.FindChild("Camera");

			if (child != null)
			{
				uiCamera = child.GetComponent<Camera>();
				if (uiCamera != null) return true;
			}
		}
		return false;
	}
}
