/*
 * Resists body roll between a left and a right wheel. Each physics step it measures each wheel's
 * suspension travel and pushes the two sides with a force proportional to the difference.
 */
using UnityEngine;

public class TransmissionAntiRollBar : MonoBehaviour
{
    public float AntiRoll = 5000.0f;
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    [HideInInspector]
    public Rigidbody rigidbodyCashed;
    
    // Use this for initialization
    void Start()
    {
        rigidbodyCashed = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        WheelHit hit;
        // Travel runs from 0 when fully compressed to 1 when fully extended. A wheel off the
        // ground counts as 1, so lifting one wheel gives the largest force on the other.
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL)
            travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;

        bool groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR)
            travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;

        // With AntiRoll 5000, travelL 0.8 and travelR 0.3 give 2500, which pushes the extended
        // left wheel down and the compressed right wheel up. Equal travel gives no force.
        float antiRollForce = (travelL - travelR) * AntiRoll;

        if (groundedL)
            rigidbodyCashed.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
        if (groundedR)
            rigidbodyCashed.AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);
    }
}
