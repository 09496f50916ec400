/*
 * Drives the camera for avatars, for the overhead icon camera and for objects without a
 * PhotonView. Mouse input accumulates yaw and pitch, and LateUpdate applies them after movement.
 * The camera either follows target plus offset with pitch clamped to 45 degrees either way, or,
 * when detached, turns only PlayerView. Right mouse cycles a scope, and stopcamerafollow freezes
 * the view for five seconds before DeathTimer restores the avatar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

public class camerafollow : MonoBehaviour
{
   public float smoothsp = 0.8f;
   public Transform target;
   public Vector3 offset;
   public float speedH = 2f;
   public float speedv = 2f;
   public bool icon;
   private bool ded;

    private float yaw =0f;
    private float pitch =0f;
    private PhotonView PV;
    public Camera PlayerView;
    public Camera ZoomView;
    public bool detached;
    [SerializeField] GameObject Scope;
    private float sety;
    [SerializeField] private Image ScopeImage;
    private int scopes =0;
    // Start is called before the first frame update
    void Start()
    {   
        
        PV = GetComponent<PhotonView>();
        if(ScopeImage!=null) ScopeImage.enabled = false;
        detached = false;
        // Icon cameras drop all view references, which also keeps the scope from reacting in
        // Update.
        if(icon)
        {
            PlayerView = null;
            Scope = null;
            ZoomView = null;
        }
        // The role-3 view is raised by 0.2 units.
        if(Playerinfo.PI.role==3&&!icon)
        {   
            PlayerView.transform.position += new Vector3(0,0.2f,0);
        }
        if(Scope!=null) Scope.SetActive(false);
        if(PV!=null)
        {
            // Remote copies lose their zoom camera and scope, so only the owner can scope in.
            if(!PV.IsMine)
            {
            Destroy(ZoomView);
            Destroy(Scope);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {   
        if(Input.GetMouseButtonDown(1)&&Scope!=null&&ZoomView!=null)
         {
             // scopes counts clicks. At 0 the FOV becomes 15 and the scope shows, at 1 it becomes
             // 10, at 2 it becomes 7.5, and at 3 the scope hides and the count returns to 0.
             switch(scopes)
             {    
                 case 3:
                    Scope.SetActive(false);
                    ScopeImage.enabled = false;
                    scopes = 0;
                    break;
                 case 2:
                    ZoomView.fieldOfView = 7.5f;
                    scopes++;
                    break;
                 case 1:
                    ZoomView.fieldOfView = 10f;
                    scopes++;
                    break;
                 case 0:
                    ZoomView.fieldOfView = 15f;
                    Scope.SetActive(true);
                    ScopeImage.enabled = true;
                    scopes++;
                    break;   
             }
         }
    }
    void LateUpdate()
    {
        // Without a PhotonView, the camera follows the target with no pitch clamp.
        if(PV==null) 
        {
            yaw += speedH*Input.GetAxis("Mouse X");
            pitch -= speedv*Input.GetAxis("Mouse Y");
            transform.position = target.position+offset;
            transform.eulerAngles = new Vector3(pitch,yaw,0);
        }
        else if(PV.IsMine)
        {
            yaw += speedH*Input.GetAxis("Mouse X");
            pitch -= speedv*Input.GetAxis("Mouse Y");
            if(icon)
            {
           transform.position = new Vector3 (target.position.x,12,target.position.z);        
           transform.eulerAngles = new Vector3(90,0,0);
            }
            else if(ded==false)
            {
                if(detached)
                { 
                    // Only clamped pitch applies, and yaw stays at this object's own. Accumulated
                    // yaw keeps changing and is applied once the camera is attached again.
                    PlayerView.transform.eulerAngles =new Vector3(Mathf.Clamp(pitch,-45,45),transform.eulerAngles.y,0);
                    Debug.Log(sety);
                }
                else
                {
                transform.position = target.position+offset;
                transform.eulerAngles = new Vector3(Mathf.Clamp(pitch,-45,45),yaw,0);
                }
                
            }
        }
        
    }

    public void stopcamerafollow()
    {
        ded = true;
        StartCoroutine(DeathTimer());
    }
    IEnumerator DeathTimer()
    {
        yield return new WaitForSeconds(5);
        ded = false;
        // After five seconds, HP resets to 200 and the avatar's ded flag clears, so following
        // resumes.
        GetComponent<AvatarSetup>().HP = 200f;
        GetComponent<AvatarCom>().ded = false;
    } 
}
