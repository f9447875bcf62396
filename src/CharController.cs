/*
 * Moves a CharacterController from a move vector and turns it toward a look vector. Both vectors
 * are set by OnMove and OnRotate before each Update and cleared at its end, so input must be fed
 * every frame. Shoot only raises a flag; Update spawns the shell once at least delayShoot seconds
 * have passed since the last shot, then clears the flag and the timer.
 */
using UnityEngine;

public class CharController : MonoBehaviour
{
    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    public float angleRotation = 45.0f;
    public float powerShoot = 250.0f;
    public float delayShoot = 0.5f;
    
    public Object shellPrefab;

    public Transform gun;

    /// <summary>
    /// Seconds since the last shell was spawned. It keeps counting while no shot is pending, so a
    /// Shoot after a long idle fires on the next frame.
    /// </summary>
    private float timer = 0.0f;

    private bool isShoot = false;

    private CharacterController controller;
    private Vector2 deltaMove;
    private Vector2 deltaRot;
    private Vector3 moveDirection = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (isShoot && timer >= delayShoot)
        {
            // Spawns the shell 1.8 units ahead of the gun along its forward axis, with no rotation
            // of its own.
            GameObject shellGO = (GameObject)Instantiate(shellPrefab, this.gun.position + this.gun.forward*1.8f, Quaternion.identity);

            Collider col = this.GetComponent<Collider>();
            // Stops the new shell's collider from colliding with this object's collider.
            Physics.IgnoreCollision(col, shellGO.GetComponent<Collider>());  

            Rigidbody rbody = shellGO.GetComponent<Rigidbody>();
            rbody.AddRelativeForce(gun.forward * powerShoot, ForceMode.Impulse);
            
            isShoot = false;
            timer = 0.0f;
        }

        // Velocity carries over between frames, so a jump rises and gravity builds up while
        // airborne, and there is no horizontal control while airborne.
        if (controller.isGrounded)
        {
            moveDirection = new Vector3(deltaMove.x, 0.0f, deltaMove.y);
            moveDirection *= speed;

            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;

        }

        moveDirection.y -= gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);

        // A dead zone: the body turns only when a look component exceeds 0.5 in magnitude. Lerp by
        // deltaTime*2 covers a fraction of the remaining angle each frame, e.g. about 0.033 at 60
        // fps.
        if (Mathf.Abs(deltaRot.x) > 0.5f || Mathf.Abs(deltaRot.y) > 0.5f)
        {
            Vector3 lookDirection = new Vector3(deltaRot.x, 0.0f, deltaRot.y);
            Quaternion rot = Quaternion.LookRotation(lookDirection);
            transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 2.0f);
        }


        // Cleared so that a frame without OnMove or OnRotate calls means no new ground movement
        // and no turn.
        deltaMove = Vector2.zero;
        deltaRot = Vector2.zero;
    }

    public void OnMove(Vector2 delta)
    {
        deltaMove = delta;
    }

    public void OnRotate(Vector2 rot)
    {
        deltaRot = rot;
    }

    public void Shoot() {
        isShoot = true;
    }
}
