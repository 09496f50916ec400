/*
 * For the role-3 player, G toggles a detached aiming mode. It flips the same flag here, on
 * Playermovement and on camerafollow. While detached, the vertical and horizontal axes turn this
 * object by a small step every frame.
 */
using UnityEngine;
using Photon.Pun;

public class ArtilleryMode : MonoBehaviour
{
    public bool detached = false;
    PhotonView PV;
    double rotspeed;
    public Playermovement PM;
    public camerafollow CS;
    public bool inZone;
    // Start is called before the first frame update 
    void Start()
    {
        PV = GetComponent<PhotonView>();
        PM = GetComponent<Playermovement>();
        CS = GetComponent<camerafollow>();
        rotspeed = 0.1f;
        inZone = false;
    }

    // Update is called once per frame
    void Update()
    {   
        if(Input.GetKeyDown(KeyCode.G)&&Playerinfo.PI.role==3&&PM!=null)
        {
            detached = !detached;
            // These are toggles, not assignments, so the three flags stay in step only if they
            // start out equal.
            PM.detached = !PM.detached;
            CS.detached = !CS.detached;
            if(!detached)
            {
                // The body takes the camera's world rotation, and the camera's local rotation is
                // then zeroed, so the view keeps facing the same way.
                transform.eulerAngles = GetComponent<camerafollow>().PlayerView.transform.eulerAngles;
                    GetComponent<camerafollow>().PlayerView.transform.localEulerAngles = Vector3.zero;
            }
        }
        if(detached)
        {
            transform.eulerAngles += new Vector3(-Input.GetAxis("Vertical")*(float)rotspeed,Input.GetAxis("Horizontal")*(float)rotspeed,0);
        }
    }    
}
