/*
 * Drives a ManualGearboxUnity through key presses, SetGear calls and pointer clicks, then checks
 * the resulting gear, the Animator parameter and who is told of the shift; the last test checks
 * MeterUnity's arrow. The constructor builds one gearbox with seven gear child transforms and
 * records every OnGearboxPress value in pressed. Several tests first run 31 frames, after which a
 * shift shows on the next frame, while a second shift inside the following 30 frames does not show
 * yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GearboxTests : SceneTest
{
    readonly ManualGearboxUnity gearbox;
    /// <summary>
    /// Every value passed to OnGearboxPress, in order; the first test expects one entry per
    /// completed shift.
    /// </summary>
    readonly List<int> pressed = new List<int>();

    public GearboxTests()
    {
        GameObject gearboxObject = new GameObject("Gearbox");
        gearboxObject.AddComponent<Animator>();
        gearbox = gearboxObject.AddComponent<ManualGearboxUnity>();
        // The click cases are chosen against these points: (100,190) is 10 from gear 1, (100,110)
        // is 10 from gear 2, and (100,150) is 50 from both 1 and 2.
        gearbox.gearR = Child("R", gearbox.transform, new Vector3(50f, 200f, 0f));
        gearbox.gearN = Child("N", gearbox.transform, new Vector3(125f, 150f, 0f));
        gearbox.gear1 = Child("1", gearbox.transform, new Vector3(100f, 200f, 0f));
        gearbox.gear2 = Child("2", gearbox.transform, new Vector3(100f, 100f, 0f));
        gearbox.gear3 = Child("3", gearbox.transform, new Vector3(150f, 200f, 0f));
        gearbox.gear4 = Child("4", gearbox.transform, new Vector3(150f, 100f, 0f));
        gearbox.gear5 = Child("5", gearbox.transform, new Vector3(200f, 200f, 0f));
        gearbox.OnGearboxPress.AddListener(pressed.Add);
    }

    /// <summary>
    /// Calls the handler directly through the interface, so no event system or raycast takes part.
    /// </summary>
    void Click(float x, float y) =>
        ((IPointerDownHandler)gearbox).OnPointerDown(new PointerEventData { position = new Vector2(x, y) });

    [Fact]
    public void KeysShiftAfterTheDelayAndTellTheAnimatorAndListeners()
    {
        Run(31);
        Input.keysDown.Add(KeyCode.R);
        Host.Step(dt);
        // R is taken on the very next frame and reads back as 1 here.
        Assert.Equal(1, gearbox.GetGear());

        Input.keysDown.Add(KeyCode.F);
        Host.Step(dt);
        // F, pressed one frame after the R shift, doesn't show yet; within the next 30 frames it
        // lands and reports 0 to the Animator's GearNumber and to the listener.
        Assert.Equal(1, gearbox.GetGear());
        Run(30);
        Assert.Equal(0, gearbox.GetGear());
        Assert.Equal(0, gearbox.GetComponent<Animator>().GetInteger("GearNumber"));
        Assert.Equal(new[] { 1, 0 }, pressed);
    }

    [Fact]
    public void SetGearFollowsTheShiftPatternAndTheLastRequestWithinTheDelayWins()
    {
        Host.Step(dt);
        // Straight after the first frame, 3 and 0 are refused while 2 and then -1 are accepted;
        // only -1, the later request, is in place 30 frames on.
        Assert.False(gearbox.SetGear(3));
        Assert.False(gearbox.SetGear(0));
        Assert.True(gearbox.SetGear(2));
        Assert.True(gearbox.SetGear(-1));
        Run(30);
        Assert.Equal(-1, gearbox.GetGear());
        // From -1 the test expects 1 to be refused and 0 accepted.
        Assert.False(gearbox.SetGear(1));
        Assert.True(gearbox.SetGear(0));
    }

    [Theory]
    [InlineData(100f, 190f, 1)]
    [InlineData(100f, 110f, 2)]
    [InlineData(100f, 150f, -1)]
    public void ClickFromNeutralPicksTheNearestGearAndReverseOnATie(float x, float y, int gear)
    {
        Run(31);
        Click(x, y);
        Host.Step(dt);

        Assert.Equal(gear, gearbox.GetGear());
    }

    [Fact]
    public void MissingGearTransformWarnsAndIgnoresKeysAndClicks()
    {
        gearbox.gear5 = null;

        // With gear5 null, the warning appears during the first 31 frames, and neither the R key
        // nor a click near gear 1 moves the gear from 0.
        Assert.Contains("Some 'gear' variables did not assign.", ConsoleOutput(() => Run(31)));
        Input.keysDown.Add(KeyCode.R);
        Click(100f, 190f);
        Run(31);
        Assert.Equal(0, gearbox.GetGear());
    }

    class Receiver : MonoBehaviour
    {
        public int gear;

        /// <summary>
        /// Private and called by no shown code; the test expects the gearbox to reach it by name
        /// once OnGearboxPress is null.
        /// </summary>
        void OnGearbox(int value) => gear = value;
    }

    [Fact]
    public void WithoutTheEventAShiftIsSentAsOnGearbox()
    {
        gearbox.OnGearboxPress = null;
        Receiver receiver = gearbox.gameObject.AddComponent<Receiver>();
        Run(31);
        gearbox.SetGear(2);
        Host.Step(dt);

        Assert.Equal(2, receiver.gear);
    }

    [Theory]
    [InlineData(0.25f, 0.25f)]
    [InlineData(2f, 1f)]
    [InlineData(-1f, 0f)]
    public void MeterTurnsItsArrowTowardTheValueWithinItsRange(float target, float value)
    {
        MeterUnity meter = new GameObject("Meter").AddComponent<MeterUnity>();
        meter.arrow = Child("Arrow", meter.transform, Vector3.zero);
        // Settling at 0.5 for 30 frames first means each case moves from the middle of the range.
        meter.SetValue(0.5f);
        Run(30);
        meter.SetValue(target);
        Run(30);

        // A target of 2 reads back as 1 and -1 as 0; the arrow's x axis should be turned 180
        // degrees times the value about z, so 0.25 gives 45 degrees.
        Assert.Equal(value, meter.GetValue(), 0.0001f);
        Near(Quaternion.Euler(new Vector3(0f, 0f, 180f * value)) * new Vector3(1f, 0f, 0f), meter.arrow.rotation * new Vector3(1f, 0f, 0f));
    }
}
