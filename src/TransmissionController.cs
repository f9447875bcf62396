/*
 * Drives a wheeled Rigidbody from steer, throttle and brake inputs. Move(steer, accelerate, brake)
 * stores the inputs, and each FixedUpdate applies them to the front and rear WheelColliders and
 * copies each collider's pose onto its visual wheel. The inputs are then zeroed, so callers must
 * call Move before every physics step or the vehicle drops into the idle braking case. Start pairs
 * each collider with the visual transform at the same index and requires centerOfMass to be set.
 */
using UnityEngine;

public class TransmissionController : MonoBehaviour
{
    /// <summary>
    /// Each collider array must be no longer than the matching visual array, because Start indexes
    /// both with the same i.
    /// </summary>
    public WheelCollider[] WheelColFront;
    public WheelCollider[] WheelColRear;
    public Transform[] wheelsFront;
    public Transform[] wheelsRear;
    public Transform centerOfMass;
    public float wheelOffset = 0.1f;
    public float wheelRadius = 0.13f;

    public float maxSteerAngle = 30.0f;
    public float maxAccelerate = 25.0f;
    public float maxBrake = 50.0f;

    [HideInInspector]
    public Rigidbody rigidbodyCashed;

    /// <summary>
    /// Front wheels come first, then rear wheels starting at offset WheelColFront.Length.
    /// </summary>
    protected WheelData[] wheels;

    private float accelerate = 0.0f;
    private float steer = 0.0f;
    private float brake = 0.0f;

    public class WheelData
    {
        public Transform wheelTransform;
        public WheelCollider wheelCollider;
        public Vector3 wheelStartPos;
        public float rotation;
    }

    // Use this for initialization
    void Start() 
    {
        rigidbodyCashed = GetComponent<Rigidbody>();
        // Uses the marker's localPosition, which matches the Rigidbody's local space only when the
        // marker is its direct child.
        rigidbodyCashed.centerOfMass = centerOfMass.localPosition;
        
        wheels = new WheelData[ WheelColFront.Length + WheelColRear.Length ];
        for ( int i = 0; i < WheelColFront.Length; i++ )
            wheels[ i ] = SetupWheels( wheelsFront[ i ], WheelColFront[i] );

        for ( int i = 0; i < WheelColRear.Length; i++ )
            wheels[ i + WheelColFront.Length ] = SetupWheels( wheelsRear[ i ], WheelColRear[i] );
    }

    void FixedUpdate()
    {
        Move();
        UpdateWheels();
        accelerate = 0.0f;
        steer = 0.0f;
        brake = 0.0f;
    }

    public void Move(float pSteer, float pAccelerate, float pBrake)
    {
        steer = pSteer;
        accelerate = pAccelerate;
        brake = pBrake;
    }

    private void Move()
    {
        foreach (WheelCollider WCol in WheelColFront)
        {
            // Steering is set every step, so zero steer recentres the front wheels; for example,
            // steer 0.5 with maxSteerAngle 30 gives 15 degrees.
            WCol.steerAngle = steer * maxSteerAngle;
        }

        // Braking takes priority over throttle. Brake scales maxBrake and removes that fraction of
        // the current motor torque, so brake 0.5 on 25 torque leaves 12.5.
        if (brake > 0)
        {
            foreach (WheelCollider WCol in WheelColFront)
            {
                WCol.brakeTorque = brake * maxBrake;
                WCol.motorTorque -= WCol.motorTorque * brake;
            }
            foreach (WheelCollider WCol in WheelColRear)
            {
                WCol.brakeTorque = brake * maxBrake;
                WCol.motorTorque -= WCol.motorTorque * brake;
            }
        }
        else if (accelerate != 0.0f)
        {
            foreach (WheelCollider WCol in WheelColFront)
            {
                WCol.brakeTorque = 0.0f;
                WCol.motorTorque = accelerate * maxAccelerate;
            }
            foreach (WheelCollider WCol in WheelColRear)
            {
                WCol.brakeTorque = 0.0f;
                WCol.motorTorque = accelerate * maxAccelerate;
            }
        }
       else
       {
            // With no input, only the rear wheels get full brake and zero motor torque. The front
            // wheels keep the torque and brake they had from the previous step.
            foreach (WheelCollider WCol in WheelColRear)
            {
                WCol.brakeTorque = maxBrake;
                WCol.motorTorque = 0.0f;
            }
        }
    }

    private WheelData SetupWheels( Transform wheel, WheelCollider wcol )
    {
        return new WheelData() {
            wheelTransform = wheel,
            wheelCollider = wcol,
            wheelStartPos = wheel.transform.localPosition
        };
    }

    private void UpdateWheels()
    {
        foreach ( WheelData wd in wheels )
        {
            Vector3 wheelColPosition;
            Quaternion wheelColRotation;
            // Copies the collider's simulated world position and rotation onto the visual wheel
            // transform.
            wd.wheelCollider.GetWorldPose( out wheelColPosition, out wheelColRotation );
            wd.wheelTransform.position = wheelColPosition;
            wd.wheelTransform.rotation = wheelColRotation;
        }
    }
}
