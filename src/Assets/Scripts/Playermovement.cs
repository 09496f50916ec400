/*
 * Moves the locally owned avatar with a CharacterController, using the horizontal and vertical
 * input axes, gravity and a sprint key. In Start, copies owned by other clients disable their
 * controller and this script. Stopmovement marks the avatar dead. Update then starts DeathTimer
 * every frame, but only one timer runs at a time; it waits 10 seconds and then lets movement
 * resume. Collision normals are kept as a flattened slope vector that is added to diagonal
 * movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class Playermovement : MonoBehaviour
{
    PhotonView PV;
    CharacterController CC;
    public float rotatespeed = 0;

    private bool ded = false; //check if dead
    public float jumpSpeed = 8.0f;
    public float gravity = 17.0f;

    public float movespeed = 0;

    [SerializeField]
    Vector3 moveDirection = Vector3.zero;
    AvatarSetup AS;

    private Vector3 SlopeAngle;

    public bool detached = false;

    private bool is_Timing = false; //makes sure repsawn timer coroutine only called once
    private int Respawn_Time = 10;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        AS = GetComponent<AvatarSetup>();
        detached = false;
        if(!PV.IsMine)
        {
            CC.enabled = false;
            this.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!PV.IsMine)
            {return;}

        if(ded == false) {
            if(detached){
                return;
            }
            // Gravity builds up only while airborne. On the ground, the assignments below
            // overwrite it.
            moveDirection.y -= gravity * Time.deltaTime;
            if(CC.isGrounded)
            {
                float horiAxis = Input.GetAxis("Horizontal");
                float vertAxis = Input.GetAxis("Vertical");
                
                // Input is rebuilt from scratch on each grounded frame. In the air, the horizontal
                // direction from the last grounded frame is kept.
                moveDirection = horiAxis * transform.right + vertAxis * transform.forward;

                // The slope push applies only while both axes are held, for example forward plus
                // strafe.
                if(Input.GetAxis("Horizontal") != 0 && Input.GetAxis("Vertical") != 0)
                {
                    moveDirection += SlopeAngle;
                }
                
                // While grounded, the built-up gravity is replaced by a small constant downward
                // value.
                moveDirection.y = -1;    
            }

            if(Input.GetKey(KeyCode.LeftShift))
            {
                movespeed = 4f;
            }else
            {
                movespeed = 2f;
            }
            // The speed of 2 or 4 scales the whole vector, including its y part. For example, with
            // no input on the ground the move is (0,-2,0) times deltaTime, and (0,-4,0) times
            // deltaTime with shift held.
            CC.Move(moveDirection * Time.deltaTime * movespeed);
            

        } else {
            // This runs every frame while dead. The is_Timing guard in DeathTimer makes the extra
            // coroutines end at once.
            StartCoroutine(DeathTimer());
        }

    }

    /// <summary>
    /// Keeps the last hit normal with y set to zero, so only its horizontal lean away from the
    /// surface is added to movement.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
     {
         SlopeAngle = hit.normal;
         SlopeAngle.y = 0;
         
         Debug.DrawRay(hit.point, SlopeAngle, Color.red);
         Debug.DrawRay(hit.point, hit.normal, Color.blue);
     }

    void move()
    {
    }

    void rotate()
    {
    }

    public void Stopmovement(bool isdead) {
        ded = isdead;

        if(ded) {
            Debug.Log("Dead");
        }
    }

    public IEnumerator DeathTimer() {
        // Respawn_Time counts whole seconds from 10 down to 0, then is reset for the next death.
        if (!is_Timing) { //if is_Timing is false, allow coroutine.
            is_Timing = true; //will not charge/ be able to use again until all is_Timing becomes false.
            Debug.Log("You're dead, just give it a moment");

            while (Respawn_Time > 0) {
                yield return new WaitForSeconds(1);
                Respawn_Time--;
            }
            ded = false;
            Respawn_Time = 10;
            is_Timing = false;
        }
    }
}
