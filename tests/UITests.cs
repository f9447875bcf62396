/*
 * Checks where UIAnchorCollider puts its object and how large it makes its BoxCollider, using a
 * 1000 by 600 orthographic camera under a UIRoot. Expected positions are in camera pixels: Right
 * fills the right half, centred at (750, 300), Top the top half and BottomLeft the lower-left
 * quarter.
 */
using UnityEngine;
using Xunit;
using Side = UIAnchorCollider.Side;

public class UITests : SceneTest
{
    readonly Transform root;
    readonly Camera uiCamera;

    public UITests()
    {
        // Default to a platform without the half-pixel shift; the rounding theory overrides this.
        Application.platform = RuntimePlatform.LinuxPlayer;
        root = new GameObject("UI Root").AddComponent<UIRoot>().transform;
        uiCamera = Child("Camera", root, Vector3.zero).gameObject.AddComponent<Camera>();
        uiCamera.pixelRect = new Rect(0f, 0f, 1000f, 600f);
        uiCamera.orthographic = true;
    }

    UIAnchorCollider Anchor(Side side, bool animated = false)
    {
        GameObject anchorObject = Child("Anchor", root, Vector3.zero).gameObject;
        // Marked as playing, so the anchor is expected to leave the object alone.
        if (animated) anchorObject.AddComponent<Animation>().isPlaying = true;
        UIAnchorCollider anchor = anchorObject.AddComponent<UIAnchorCollider>();
        anchor.side = side;
        return anchor;
    }

    void Placed(UIAnchorCollider anchor, float x, float y, float width, float height)
    {
        // One frame lets the anchor place itself before both checks.
        Host.Step(dt);
        Near(new Vector3(x, y, 0f), anchor.transform.position);
        Near(new Vector3(width, height, 0f), anchor.GetComponent<BoxCollider>().size);
    }

    [Theory]
    [InlineData(Side.Right, 750f, 300f, 500f, 600f)]
    [InlineData(Side.Top, 500f, 450f, 1000f, 300f)]
    [InlineData(Side.BottomLeft, 250f, 150f, 500f, 300f)]
    public void PlacesItsObjectAndSizesItsColliderForItsSideWithTheRootsCamera(Side side, float x, float y, float width, float height)
    {
        Placed(Anchor(side), x, y, width, height);
    }

    [Fact]
    public void OffsetMovesItAndParentScaleShrinksTheCollider()
    {
        root.localScale = new Vector3(2f, 2f, 1f);
        UIAnchorCollider anchor = Anchor(Side.Right);
        // 0.1 of the 1000-pixel width moves the centre from 750 to 850, and the root's scale of 2
        // halves the collider from 500 by 600 to 250 by 300.
        anchor.relativeOffset = new Vector2(0.1f, 0f);

        Placed(anchor, 850f, 300f, 250f, 300f);
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, true, 499.5f, 300.5f, 500f, 300f)]
    [InlineData(RuntimePlatform.LinuxPlayer, true, 500f, 300f, 500f, 300f)]
    [InlineData(RuntimePlatform.WindowsPlayer, false, 500.5f, 300.5f, 500.5f, 300.5f)]
    public void OrthographicCameraRoundsToPixelsWithTheHalfPixelOnWindowsAlone(RuntimePlatform platform, bool orthographic, float x, float y, float width, float height)
    {
        Application.platform = platform;
        uiCamera.orthographic = orthographic;
        // Odd sizes put the centre at (500.5, 300.5); an orthographic camera is expected to round
        // this to (500, 300) on Linux but give x 499.5 on Windows, and without orthographic
        // nothing is rounded.
        uiCamera.pixelRect = new Rect(0f, 0f, 1001f, 601f);

        Placed(Anchor(Side.Center), x, y, width, height);
    }

    [Fact]
    public void PlayingAnimationKeepsItsPlace()
    {
        UIAnchorCollider anchor = Anchor(Side.Right, true);
        Host.Step(dt);

        // The position stays at the origin and the collider keeps a size of one.
        Assert.Equal(Vector3.zero, anchor.transform.position);
        Assert.Equal(Vector3.one, anchor.GetComponent<BoxCollider>().size);
    }
}
