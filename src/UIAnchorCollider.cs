using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run while editing too, which is why the isEditor branches below
/// reapply position and scale every frame.
/// </summary>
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
		// The platform is read once, so mIsWindows is fixed for the object's lifetime.
		mIsWindows = Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor;

		if (uiCamera == null) FindUICamera();
		RecalcScale();
		Update();
	}

	void Update ()
	{
		// Anchoring is skipped while an Animation plays, so it does not overwrite the animated
		// position.
		if (mAnim != null && mAnim.enabled && mAnim.isPlaying) return;

		bool hasCamera = false;
		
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

		// vector becomes the anchor point, vector2 stays the screen centre and point2 is the
		// bottom-left corner; all three are in screen pixels.
		float x = (this.mRect.xMin + this.mRect.xMax) * 0.5f;
		float y = (this.mRect.yMin + this.mRect.yMax) * 0.5f;
		Vector3 vector = new Vector3(x, y, 0f);
		Vector3 vector2 = new Vector3(x, y, 0f);
		Vector3 point2 = new Vector3(this.mRect.xMin, mRect.yMin, 0f);
		if (side != Side.Center)
		{
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
			{
				vector.x = mRect.xMax;
			}
			else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
			{
				vector.x = x;
			}
			else
			{
				vector.x = mRect.xMin;
			}
			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
			{
				vector.y = mRect.yMax;
			}
			else if (side == Side.Left || side == Side.Center || side == Side.Right)
			{
				vector.y = y;
			}
			else
			{
				vector.y = mRect.yMin;
			}
		}

		float width = mRect.width;
		float height = mRect.height;

		// The offset is applied to all three points, so their differences and the collider size
		// stay the same. Example: 0.1 on a 1000 px wide screen moves everything 100 px right.
		vector.x += relativeOffset.x * width;
		vector.y += relativeOffset.y * height;
		vector2.x += relativeOffset.x * width;
		vector2.y += relativeOffset.y * height;
		point2.x += relativeOffset.x * width;
		point2.y += relativeOffset.y * height;

		if (hasCamera)
		{
			if (uiCamera.orthographic)
			{
				// With an orthographic camera the points snap to whole pixels before the optional
				// half-pixel shift left and up.
				vector.x = Mathf.RoundToInt(vector.x);
				vector.y = Mathf.RoundToInt(vector.y);
				vector2.x = Mathf.RoundToInt(vector2.x);
				vector2.y = Mathf.RoundToInt(vector2.y);
				point2.x = Mathf.RoundToInt(point2.x);
				point2.y = Mathf.RoundToInt(point2.y);

				if (halfPixelOffset && mIsWindows)
				{
					vector.x -= 0.5f;
					vector.y += 0.5f;
					vector2.x -= 0.5f;
					vector2.y += 0.5f;
					point2.x -= 0.5f;
					point2.y += 0.5f;
				}
			}

			vector = uiCamera.ScreenToWorldPoint(vector);
			vector2 = uiCamera.ScreenToWorldPoint(vector2);
			point2 = uiCamera.ScreenToWorldPoint(point2);
		}
		else
		{
			vector.x = Mathf.RoundToInt(vector.x);
			vector.y = Mathf.RoundToInt(vector.y);
			vector2.x = Mathf.RoundToInt(vector2.x);
			vector2.y = Mathf.RoundToInt(vector2.y);
			point2.x = Mathf.RoundToInt(point2.x);
			point2.y = Mathf.RoundToInt(point2.y);
		}

		// The object's own depth is kept, whatever depth the screen-to-world conversion produced.
		vector.z = mTrans.position.z;
		vector2.z = mTrans.position.z;
		point2.z = mTrans.position.z;
		// The object sits midway between anchor and centre. Example: on a 1000x600 screen, Right
		// puts it at x=750 with a 500x600 collider, covering the right half.
		Vector3 vector4 = (vector + vector2) / 2f;

		// In the editor the position and size are reapplied even when nothing moved, because scale
		// may have been edited.
		if (mTrans.position != vector4 || Application.isEditor)
		{
			this.mTrans.position = vector4;

			float num3 = vector2.x - point2.x;
			float num4 = vector2.y - point2.y;

			if (Application.isEditor)
			{
				RecalcScale();
			}

			if (side == Side.Right || side == Side.Left)
			{
				// Dividing by the accumulated hierarchy scale turns the world-space size into the
				// collider's local size.
				mCollider.size = new Vector3(num3 / scaleX, num4 * 2f / scaleY, 0f);
			}
			else if (side == Side.Top || side == Side.Bottom)
			{
				mCollider.size = new Vector3(num3 * 2f / scaleX, num4 / scaleY, 0f);
			}
			else
			{
				mCollider.size = new Vector3(num3 / scaleX, num4 / scaleY, 0f);
			}
		}
	}

	/// <summary>
	/// This multiplies local scales up to the root and ignores rotation. At runtime it only runs
	/// from Start, so later scale changes are not picked up.
	/// </summary>
	void RecalcScale()
	{
		scaleX = this.mTrans.localScale.x;
		scaleY = this.mTrans.localScale.y;

		for (Transform trans = mTrans; trans.parent != null; trans = trans.parent)
		{
			scaleX *= trans.parent.localScale.x;
			scaleY *= trans.parent.localScale.y;
		}
	}

	/// <summary>
	/// Returns true only when the UIRoot has a child named "Camera" with a Camera component. It
	/// caches the root and sets uiCamera, so later frames use it directly.
	/// </summary>
	bool FindUICamera ()
	{
		if (mRoot == null)
		{
			UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			if (uiRoot != null) mRoot = uiRoot.transform;
		}

		if (mRoot != null)
		{
			Transform transform = mRoot.FindChild("Camera");

			if (transform != null)
			{
				uiCamera = transform.GetComponent<Camera>();
				if (uiCamera != null) return true;
			}
		}
		return false;
	}
}
