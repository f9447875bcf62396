/*
 * Runs a gearbox with reverse (-1), neutral (0) and gears 1 to 5, driven by keyboard keys or
 * pointer presses. SetGear and CalcNextGear only write a pending gear into gearNext. Update
 * commits that gear to gearNumber once more than delay seconds have passed since the last shift,
 * then pushes it to the Animator's GearNumber integer and announces it. Input of both kinds is
 * ignored unless Start found all seven gear transforms assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ManualGearboxUnity : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// When false, Update skips the key checks, so only pointer presses change gear.
    /// </summary>
    public bool isKeyboard = true;
    public KeyCode keyCodeGearUp = KeyCode.R;
    public KeyCode keyCodeGearDown = KeyCode.F;
    public Transform gearR;
    public Transform gearN;
    public Transform gear1;
    public Transform gear2;
    public Transform gear3;
    public Transform gear4;
    public Transform gear5;
    /// <summary>
    /// Committed gear, from -1 for reverse to 5; it starts at 0, neutral.
    /// </summary>
    private int gearNumber;
    private Animator animator;
    private bool isChecked;
    /// <summary>
    /// Requested gear that is waiting out the shift delay; it equals gearNumber when nothing is
    /// pending.
    /// </summary>
    private int gearNext;
    /// <summary>
    /// Seconds since the last committed shift. It keeps counting while idle, so after a pause a new
    /// request can commit in the same Update.
    /// </summary>
    private float timer;
    private float delay = 0.5f;

    /// <summary>
    /// Event type that carries the new gear number, so listeners can be wired in the Inspector.
    /// </summary>
    [System.Serializable] public class GearboxUnityEvent : UnityEvent<int> { }

    [SerializeField]
    public GearboxUnityEvent OnGearboxPress = new GearboxUnityEvent();

    /// <summary>
    /// Presses are ignored until Start has checked the gear transforms.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (isChecked)
        {
            CalcNextGear(eventData.position);
        }
    }

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        // All seven are required because CalcNextGear reads the positions of whichever gears the
        // current one can move to.
        if (gearR != null && gearN != null && gear1 != null && gear2 != null && gear3 != null && gear4 != null && gear5 != null)
        {
            isChecked = true;
        }
        else
        {
            Debug.LogWarning("Some 'gear' variables did not assign.");
        }
    }

    void Update()
    {
        if (isChecked)
        {
            // Keyboard control
            if (isKeyboard)
            {
                // The keys step by one through SetGear, so they follow the same allowed moves. For
                // example, down from 0 requests -1 and is accepted, while up from 5 requests 6 and
                // is rejected.
                if (Input.GetKeyDown(keyCodeGearUp))
                {
                    SetGear(gearNumber + 1);
                }
                else if (Input.GetKeyDown(keyCodeGearDown))
                {
                    SetGear(gearNumber - 1);
                }
            }

            timer += Time.deltaTime;

            // Gear-shift delay
            if (timer > delay)
            {
                if (gearNext > gearNumber)
                {
                    gearNumber = gearNext;
                    animator.SetInteger("GearNumber", gearNumber);
                    timer = 0f;
                    SendMessageOnGearbox();
                }
                else if (gearNext < gearNumber)
                {
                    gearNumber = gearNext;
                    animator.SetInteger("GearNumber", gearNumber);
                    timer = 0f;
                    SendMessageOnGearbox();
                }
            }
        }
    }

    /// <summary>
    /// Picks the target gear from the pointer position, using the nearest of the gears the current
    /// one can move to. Ties fall to the last branch of each case. From reverse, the only move is
    /// to neutral, whatever the position.
    /// </summary>
    private void CalcNextGear(Vector3 pos)
    {
        int gear = 0;

        if (gearNumber == -1)
        {
            gear = 0;
        }
        else if (gearNumber == 0)
        {
            // From neutral, a press nearest gear 2's transform gives 2, while a press nearest
            // reverse, or tied between 1 and 2, gives -1.
            float dist1 = Vector3.Distance(gear1.position, pos);
            float dist2 = Vector3.Distance(gear2.position, pos);
            float distR = Vector3.Distance(gearR.position, pos);

            if (dist1 < dist2 && dist1 < distR)
            {
                gear = 1;
            }
            else if (dist2 < dist1 && dist2 < distR)
            {
                gear = 2;
            }
            else
            {
                gear = -1;
            }
        }
        else if (gearNumber == 1)
        {
            float distN = Vector3.Distance(gearN.position, pos);
            float dist2 = Vector3.Distance(gear2.position, pos);

            if (distN < dist2)
            {
                gear = 0;
            }
            else
            {
                gear = 2;
            }
        }
        else if (gearNumber == 2)
        {
            float distN = Vector3.Distance(gearN.position, pos);
            float dist1 = Vector3.Distance(gear1.position, pos);
            float dist3 = Vector3.Distance(gear3.position, pos);

            if (dist1 < distN && dist1 < dist3)
            {
                gear = 1;
            }
            else if (distN < dist3 && distN < dist1)
            {
                gear = 0;
            }
            else
            {
                gear = 3;
            }
        }
        else if (gearNumber == 3)
        {
            float distN = Vector3.Distance(gearN.position, pos);
            float dist2 = Vector3.Distance(gear2.position, pos);
            float dist4 = Vector3.Distance(gear4.position, pos);

            if (dist2 < distN && dist2 < dist4)
            {
                gear = 2;
            }
            else if (distN < dist4 && distN < dist2)
            {
                gear = 0;
            }
            else
            {
                gear = 4;
            }
        }
        else if (gearNumber == 4)
        {
            float distN = Vector3.Distance(gearN.position, pos);
            float dist3 = Vector3.Distance(gear3.position, pos);
            float dist5 = Vector3.Distance(gear5.position, pos);

            if (dist3 < distN && dist3 < dist5)
            {
                gear = 3;
            }
            else if (distN < dist5 && distN < dist3)
            {
                gear = 0;
            }
            else
            {
                gear = 5;
            }
        }
        else if (gearNumber == 5)
        {
            float distN = Vector3.Distance(gearN.position, pos);
            float dist4 = Vector3.Distance(gear4.position, pos);

            if (distN < dist4)
            {
                gear = 0;
            }
            else
            {
                gear = 4;
            }
        }

        // Written directly without SetGear, but the choices above match SetGear's allowed moves.
        gearNext = gear;
    }

    /// <summary>
    /// Invokes the serialized event when it is set. Otherwise it sends OnGearbox with the gear to
    /// components on this GameObject, and no receiver is required.
    /// </summary>
    private void SendMessageOnGearbox()
    {
        if (OnGearboxPress != null)
        {
            OnGearboxPress.Invoke(gearNumber);
        }
        else
        {
            SendMessage("OnGearbox", gearNumber, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Change gear.
    /// </summary>
    /// <returns>True if set. False if cannot be set.</returns>
    public bool SetGear(int index)
    {
        // Starting from the current gear means a rejected request leaves gearNext untouched.
        int gear = gearNumber;
        bool accepted = false;

        // Transmission Restrictions
        if (gearNumber == -1 && index == 0)
        {
            gear = 0;
            accepted = true;
        }
        else if (gearNumber == 0)
        {
            if (index == 1 || index == 2 || index == -1)
            {
                gear = index;
                accepted = true;
            }
        }
        else if (gearNumber == 1)
        {
            if (index == 0 || index == 2)
            {
                gear = index;
                accepted = true;
            }
        }
        else if (gearNumber == 2)
        {
            if (index == 0 || index == 1 || index == 3)
            {
                gear = index;
                accepted = true;
            }
        }
        else if (gearNumber == 3)
        {
            if (index == 0 || index == 2 || index == 4)
            {
                gear = index;
                accepted = true;
            }
        }
        else if (gearNumber == 4)
        {
            if (index == 0 || index == 3 || index == 5)
            {
                gear = index;
                accepted = true;
            }
        }
        else if (gearNumber == 5)
        {
            if (index == 0 || index == 4)
            {
                gear = index;
                accepted = true;
            }
        }

        // Acceptance only queues the gear; the commit, the animator update and the event happen
        // later in Update, after the delay.
        if (accepted)
        {
            gearNext = gear;
        }

        return accepted;
    }

    /// <summary>
    /// Returns the committed gear, not one still waiting out the delay.
    /// </summary>
    public int GetGear()
    {
        return gearNumber;
    }
}
