/*
 * Turns a needle about Z toward the value given to SetValue. It moves at most valueMax per
 * smoothReverseTime seconds and clamps the value to the range 0 to valueMax.
 */
using UnityEngine;

public class MeterUnity : MonoBehaviour {
    public Transform arrow;
    public float angleZMin;
    public float angleZMax = 180f;
    public float valueMax = 1f;
    public float smoothReverseTime = 0.3f;

    private float value;
    private float nextValue;
    private float degreesPerValue;

    // Use this for initialization
    void Start () {
        // For example, 0 to 180 degrees over valueMax 1 gives 180.
        degreesPerValue = (angleZMax - angleZMin) / valueMax;
    }
	
	// Update is called once per frame
	void Update () {
        if (nextValue != value)
        {
            float sign = Mathf.Sign(nextValue - value);
            float diff = Mathf.Abs(nextValue - value);
            // Largest step for this frame. For example, valueMax 1 with 0.3 s gives about 3.33 per
            // second, so a full sweep takes 0.3 s.
            float speed = (valueMax / smoothReverseTime) * Time.deltaTime;

            if (diff > speed)
            {
                diff = speed;
            }

            float newValue = value + diff * sign;
            // Out-of-range targets are clamped, and diff is recomputed so the needle turns only by
            // how far value actually moved.
            if (newValue > valueMax)
            {
                diff = valueMax - value;
                value = valueMax;
                nextValue = valueMax;
            }
            else if (newValue < 0)
            {
                diff = value;
                value = 0;
                nextValue = 0;
            }
            else
            {
                value = newValue;
            }

            Quaternion rot = arrow.rotation;
            Vector3 euler = rot.eulerAngles;
            // The rotation is added to the current angle rather than set outright.
            arrow.rotation = Quaternion.Euler(new Vector3(euler.x, euler.y, euler.z + degreesPerValue * diff * sign));
        }
	}

    public void SetValue(float val)
    {
        nextValue = val;
    }

    public float GetValue()
    {
        return value;
    }
}
