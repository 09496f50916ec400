using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

/*
Gametype Base, Where players choose their Role
 */

public class AvatarSetup : MonoBehaviour
{
    /// <summary>
    /// Sets per-role stats and the model. AvatarCom reads HP, Ammo and CooldownLimit from here.
    /// </summary>
    private PhotonView PV;
    public GameObject mychar;
    public int Charval;
    public float HP;
    public int AD;
    public Camera cam;
    public AudioListener AL;
    private Playermovement MS; //Components where we might want togle on and off maybe
    private Sentry_script MS2;
    private Dronemove MS3;
    private camerafollow CS;

    private CharacterController CC;
    private ArtilleryMode AM;
    private Engineer EN;

    public int Chassis_type;
    public int Barrel_type;

    public Slider heal;

    public Rigidbody rb;
    public GameObject EngineeringSphere;

    //Getting Skinned
    public int Ammo;
    public int CooldownLimit;
    public int cooldownps;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        MS = GetComponent<Playermovement>();
        MS2 = GetComponent<Sentry_script>();
        MS3 = GetComponent<Dronemove>();
        CS = GetComponent<camerafollow>();
        rb = GetComponent<Rigidbody>();
        CC = GetComponent<CharacterController>();
        AM = GetComponent<ArtilleryMode>();
        EN = GetComponent<Engineer>();
        // Only the Hero (role 3) turns this back on.
        AM.enabled = false; //So we don't have people start with an extra red bullet
        // These defaults stay in place for any role that RPC_AddChar does not override.
        HP = 100.0f;
        Ammo = 0;
        CooldownLimit = 240;
        cooldownps = 40;

        // With chassis 0, the inspector chassis and barrel values are kept.
        if (Playerinfo.PI.chassis > 0) //If not default model give default modifiers.
        {
            Chassis_type = Playerinfo.PI.chassis;
            Barrel_type = Playerinfo.PI.barrel;
        }

        if (PV.IsMine)
        {
            // Only the owner sends its own role. AllBuffered lets players who join later build the
            // same model.
            PV.RPC("RPC_AddChar", RpcTarget.AllBuffered, Playerinfo.PI.role); //Making sure the players model syncs up with everyone elses

        }
        else
        {
            // Remote copies lose their camera and listener, so each client keeps exactly one of
            // each.
            Destroy(cam);
            Destroy(AL);
            Debug.Log("Camera and AL destory");
        }
    }
    public void stopmove()
    {
        MS.Stopmovement(true);
        MS2.enabled = false;
        MS3.enabled = false;
        CS.stopcamerafollow();
    }

    public int returnchar()
    {
        return Charval;
    }

    [PunRPC] // Little bit different from before but it's just a unity function, each one has its onq things that happen when it starts.
    void RPC_AddChar(int whichr) //Adds characters above, the role id given by the size of the list, .... RNG
    {
        Charval = whichr; //So I can use the role triggered with the rpc elsewhere

        if (whichr == 0) //Attackers
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position + new Vector3(0, 0.05f, 0), transform.rotation, transform);
            HP = 200f;
            Destroy(EngineeringSphere);
        }
        else if (whichr == 1) //Defenders
        {
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position + new Vector3(0, -0.06f, -0.01f), transform.rotation, transform);
            HP = 200f;
            Destroy(EngineeringSphere);
        }
        else if (whichr == 2) //Support
        {
            Debug.Log("It's a drone.");
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            MS.enabled = false; //we are flying.
            MS3.enabled = true;
            Ammo = 500;
            Destroy(EngineeringSphere);
            // Layer 11 is what the enemy sentry skips.
            gameObject.layer = 11; //So the enemy sentry dosen't target you
        }
        else if (whichr == 3) //Hero
        {
            Debug.Log("Hero");
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 300f;
            CooldownLimit = 300;
            CC.radius = 0.9375f;
            AM.enabled = true;
            Destroy(EngineeringSphere);
        }
        else if (whichr == 4)//Engineer
        {            
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 500f;
            CC.radius = 0.9f;
            // The Engineer is the only role that keeps EngineeringSphere.
            EN.enabled = true;
        }
        else if (whichr == 5)//ART
        {             
            mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
            HP = 150f;
            Destroy(EngineeringSphere);
        }
        else if(whichr==6) //Art_Boss
        {            
            mychar = Instantiate(Playerinfo.PI.allroles[5], transform.position, transform.rotation, transform);
            HP = 1000f;
            Ammo = 10;
            MS2.enabled = false;
            MS3.enabled = false;
            MS.enabled = false;
            Destroy(EngineeringSphere);
        }
        else if(whichr==7) //Tank
        { 
            mychar = Instantiate(Playerinfo.PI.allroles[6], transform.position, transform.rotation, transform);
            MS.enabled = false;
            MS2.enabled = false;
            MS3.enabled = false;
            CS.enabled = false;
            // A limit of -1 makes AvatarCom.Start skip its heat reset.
            CooldownLimit = -1;
            Destroy(EngineeringSphere);

        }

        //Done WithCharacter select    
    }
}
