/*
 * A patrolling sentry. Its owner moves it back and forth between a and b and, while it has a
 * target and health left, fires twin bullets every 0.15 seconds. Firing is an RPC to all clients,
 * so every client spawns its own local 17mm bullets. Each bullet carries 10 damage and a reference
 * to this sentry's railspherecombat. Targets arrive through Shoot and getObject. Incoming 17mm or
 * 42mm bullets damage the sentry through railspherecombat.
 */
using UnityEngine;
using Photon.Pun;

public class Sentry_script : MonoBehaviour
{
    PhotonView PV;
    private railspherecombat RS;
    private CharacterController CC;
    public float movespeed;

    private Vector3 moveDirection = Vector3.zero;
    private GameObject prefab;

    public float attackrate = 1f/100;
    private float startZ;
    [SerializeField] private bool HasTarget = false;
    public Transform bulletorg;
    public int bulletspeed;

    public int Team;

    public Vector3 a;
    public Vector3 b;
    public GameObject ObjectToShoot;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        CC = GetComponent<CharacterController>();
        RS = GetComponent<railspherecombat>();
        prefab = Resources.Load("17mm") as GameObject;
        bulletspeed = 30;
        startZ = transform.position.z;
    }

    void FixedUpdate()
    {
        if(!PV.IsMine) return;
        // PingPong gives one-second legs. At t=0.5 the sentry is halfway, at t=1 it is at b, and
        // at t=1.5 it is halfway back.
        if(RS.currentHealth>0) transform.position = Vector3.Lerp(a,b,Mathf.PingPong(Time.time,1));
        if(Time.time >= attackrate && HasTarget && RS.currentHealth>0){
            // attackrate starts at 0.01, so the first volley can fire almost at once, and later
            // volleys follow every 0.15 seconds.
            attackrate = Time.time + 0.15f;
            // Two RPCs, one for each barrel.
            PV.RPC("Networkshoot",RpcTarget.All);
            PV.RPC("Networkshoot2",RpcTarget.All);
        }
    }
    public void Shoot(bool yesno)
    {
        HasTarget = yesno;
    }

    public void getObject(GameObject GO) 
    {
        ObjectToShoot = GO;
        // Aims the barrel origin on this client only.
        bulletorg.LookAt(GO.transform);
    }

    [PunRPC]
    public void SetObject(Transform GO)
    {
        bulletorg.LookAt(GO);
    }
    

    [PunRPC] 
    public void Networkshoot() {

        GameObject m_Bullet = Instantiate(prefab);
        // The offset is in bulletorg's local space, so the barrels at x of plus or minus 0.2
        // follow its rotation.
        m_Bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0.2f,0.10f,0.43f));
        Rigidbody m_Rigidbody = m_Bullet.GetComponent<Rigidbody>();
        m_Rigidbody.velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
        m_Bullet.GetComponent<bulletinfo>().AD = 10;  
        m_Bullet.tag = "railspherebullets"; 
        m_Bullet.GetComponent<bulletinfo>().RS = GetComponent<railspherecombat>();
        Destroy(m_Bullet,3);
    }

    [PunRPC] 
    public void Networkshoot2() {

        GameObject m_Bullet = Instantiate(prefab);
        m_Bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(-0.2f,0.10f,0.43f));
        Rigidbody m_Rigidbody = m_Bullet.GetComponent<Rigidbody>();
        m_Rigidbody.velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
        m_Bullet.GetComponent<bulletinfo>().AD = 10;   
        m_Bullet.tag = "railspherebullets";
        m_Bullet.GetComponent<bulletinfo>().RS = GetComponent<railspherecombat>();
        Destroy(m_Bullet,3);
    }

    void OnTriggerEnter(Collider other)
    {
       
       if(other.gameObject.name=="17mm(Clone)"||other.gameObject.name=="42mm(Clone)"){
           // The damage comes from the hitting bullet's bulletinfo.AD.
           if(GetComponent<railspherecombat>()!=null) GetComponent<railspherecombat>().TakeDamage(other.GetComponent<bulletinfo>().AD);
           
        }

    }

}
