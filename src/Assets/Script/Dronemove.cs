/*
 * Flies the avatar for its owning client by moving it along its own axes with a
 * CharacterController while keys are held. Other scripts can freeze it with youdeadson, or start
 * DeathTimer, which frees it again after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
public class Dronemove : MonoBehaviour
{
    private PhotonView PV;
    private bool ded = false;
    private CharacterController CC;
    private AvatarSetup AS;
    public float movespeed = 1f;
    public float jumpSpeed = 8.0F;
    public float gravity = 30.0F;
    public float rotatespeed;
    private Vector3 moveDirection = Vector3.zero;
    void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        AS = GetComponent<AvatarSetup>();
        if (Playerinfo.PI.role == 0)
        {
            Debug.Log("Yo this dude doesn't need gravity");
        }
    }
    void Update()
    {
        // Only the owner's copy reads input here, so other clients' copies are not moved by this
        // script.
        if (PV.IsMine && !ded)//So we don't move if dead
        {
            if (!ded && PV.IsMine)
            {
                CC.Move(moveDirection * Time.deltaTime);


                // Each key moves movespeed units per second, scaled by Time.deltaTime, and held
                // keys add up. With movespeed 1, holding W and D covers about 1.41 units per
                // second diagonally in open space.
                if (Input.GetKey(KeyCode.W))
                {
                    CC.Move(transform.forward * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.A))
                {
                    CC.Move(-transform.right * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.S))
                {
                    CC.Move(-transform.forward * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.D))
                {
                    CC.Move(transform.right * Time.deltaTime * movespeed);
                }
                // Q and E move along the avatar's own up axis, so a tilted drone climbs or sinks
                // at an angle.
                if (Input.GetKey(KeyCode.Q))
                {
                    CC.Move(transform.up * Time.deltaTime * movespeed);
                }
                if (Input.GetKey(KeyCode.E))
                {
                    CC.Move(-transform.up * Time.deltaTime * movespeed);
                }
            }
            else 
            { //keep it upright
                float dirx = transform.eulerAngles.y;
                transform.rotation = Quaternion.Euler(30, dirx, 0);
            }
        }
    }
    private void move()
    {
    }
    
    public void youdeadson(bool isdead)
    {
        ded = isdead;
    }

    /// <summary>
    /// Must run as a coroutine. It never sets ded itself and only clears it after five seconds.
    /// </summary>
    public IEnumerator DeathTimer()
    {
        Debug.Log("You're dead, just give it a moment");
        yield return new WaitForSeconds(5);
        ded = false;
        Debug.Log(ded);
    }
}
