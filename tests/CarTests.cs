/*
 * Checks TransmissionController and TransmissionAntiRollBar on a four-wheel car that xUnit builds
 * afresh for each test: a body at height 0.6, with a wheel collider at each corner and a visual
 * wheel paired with each. Each test drives the car through Move or an added anti-roll bar and then
 * Host.Step. It then reads the steer angles and torques off the colliders, the poses off the
 * visuals, and the forces that the Rigidbody recorded.
 */
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    readonly GameObject car;
    readonly TransmissionController transmission;
    readonly WheelCollider[] colliders = new WheelCollider[4];
    readonly Transform[] visuals = new Transform[4];

    public CarTests()
    {
        car = new GameObject("Car");
        car.transform.position = new Vector3(0f, 0.6f, 0f);
        car.AddComponent<Rigidbody>();
        transmission = car.AddComponent<TransmissionController>();
        transmission.centerOfMass = Child("centerOfMass", car.transform, Vector3.zero);
        for (int i = 0; i < 4; i++)
        {
            // Index 0 and 2 go to x -0.5, index 1 and 3 to x 0.5, front at z 1 and rear at z -1.
            // At y 0.6 each centre lies within the 0.8 reach (radius 0.5 plus suspension 0.3) that
            // GetGroundHit needs.
            colliders[i] = Child("WheelCollider", car.transform, new Vector3(i % 2 - 0.5f, 0f, i < 2 ? 1f : -1f)).gameObject.AddComponent<WheelCollider>();
            visuals[i] = Child("Wheel", car.transform, Vector3.zero);
        }
        transmission.WheelColFront = new[] { colliders[0], colliders[1] };
        transmission.WheelColRear = new[] { colliders[2], colliders[3] };
        transmission.wheelsFront = new[] { visuals[0], visuals[1] };
        transmission.wheelsRear = new[] { visuals[2], visuals[3] };
    }

    [Fact]
    public void SteersTheFrontWheelsSetsTorquesAndMovesTheVisualWheels()
    {
        transmission.Move(1f, 1f, 0f);
        Host.Step(dt);

        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i < 2 ? 30f : 0f, colliders[i].steerAngle);
            Assert.Equal(25f, colliders[i].motorTorque);
            Assert.Equal(0f, colliders[i].brakeTorque);
            Assert.Equal(colliders[i].transform.position, visuals[i].position);
            // GetWorldPose adds steerAngle to the yaw, so a front wheel should show 30 degrees and
            // a rear one 0.
            Assert.Equal(colliders[i].steerAngle, visuals[i].rotation.eulerAngles.y, 0.001f);
        }
    }

    [Fact]
    public void BrakeComesBeforeThrottleAndIdleBrakesTheRearWheels()
    {
        transmission.Move(0f, 1f, 0f);
        Host.Step(dt);
        transmission.Move(0f, 1f, 0.5f);
        Host.Step(dt);
        Assert.All(colliders, c => Assert.Equal((12.5f, 25f), (c.motorTorque, c.brakeTorque)));

        // This step has no Move call before it. The front wheels are expected to keep 12.5 and 25,
        // while the rear ones switch to no motor torque and a brake of 50.
        Host.Step(dt);
        Assert.Equal((12.5f, 25f), (colliders[0].motorTorque, colliders[0].brakeTorque));
        Assert.Equal((0f, 50f), (colliders[2].motorTorque, colliders[2].brakeTorque));
    }

    [Theory]
    [InlineData(0f, 1f / 3f, true)]
    [InlineData(0.5f, 1f, false)]
    public void AntiRollBarPushesTheWheelsApartByTheirTravel(float rightHeight, float travelR, bool groundedR)
    {
        TransmissionAntiRollBar bar = car.AddComponent<TransmissionAntiRollBar>();
        bar.WheelL = colliders[0];
        bar.WheelR = colliders[1];
        // The left wheel now sits 0.5 above the ground, one radius, which the test takes as travel
        // 0. The right wheel at 0.6 is 0.1 higher, a third of the 0.3 suspension. At 1.1 it is
        // past the 0.8 reach, so it gets travel 1, no ground hit and no force of its own.
        colliders[0].transform.localPosition += new Vector3(0f, -0.1f, 0f);
        colliders[1].transform.localPosition += new Vector3(0f, rightHeight, 0f);
        // The host skips a disabled Behaviour, so only the bar can add forces in this step.
        transmission.enabled = false;
        Host.Step(dt);

        var forces = car.GetComponent<Rigidbody>().forces;
        Assert.Equal(groundedR ? 2 : 1, forces.Count);
        float antiRollForce = (0f - travelR) * bar.AntiRoll;
        Near(new Vector3(0f, -antiRollForce, 0f), forces[0].force);
        Near(colliders[0].transform.position, forces[0].position);
        if (groundedR) Near(new Vector3(0f, antiRollForce, 0f), forces[1].force);
    }
}
