/*
 * Tracks health and triggers the end of the game for a base or a station. A base starts at 5000
 * and a station at 2000, and the UI bar and text are refreshed every frame. When a station falls
 * to 1 or below, it makes its linked base vulnerable. When a base reaches 0, GameOver runs and the
 * master client spawns the networked Endgame object. Damage goes through TakeDamage, which syncs
 * the new value with a buffered RPC.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

public class Base : MonoBehaviour
{
    public int basehealth;
    private bool Isgameover;
    [SerializeField] private bool Invuln;
    PhotonView PV;
    [SerializeField] private bool IStation;
    [SerializeField] private Base myBase;
    GameObject EndgameObject;
    public Slider UIHealthbar;
    public Text UIHealthtext;
    #region start/update
    void Start()
    {   
        if(!IStation) basehealth = 5000;
        else basehealth = 2000;
        PV = GetComponent<PhotonView>();
        // Every base starts invulnerable and stays so until its station falls.
        Invuln = true;
        if(UIHealthbar!=null||UIHealthtext!=null)
        {
            UIHealthbar.value = basehealth;
            UIHealthtext.text = basehealth.ToString();
        }
        if(basehealth<=1&&IStation)
        {
            myBase.makeInvuln(false);
        }
    }
    void Update()
    {   
        if(Input.GetKey(KeyCode.I)&&IStation&&PhotonNetwork.IsMasterClient) basehealth=0;
        if(UIHealthbar!=null||UIHealthtext!=null)
        {
            UIHealthbar.value = basehealth;
            UIHealthtext.text = basehealth.ToString();
        }
        if(basehealth<=1&&IStation)
        {
            myBase.makeInvuln(false);
        }
        // GameOver sets Isgameover, so this block runs once per client and Endgame is spawned
        // once.
        if(basehealth<=0 && !IStation && !Isgameover)
        {
            GameOver();
            if(PhotonNetwork.IsMasterClient) EndgameObject = PhotonNetwork.Instantiate("Endgame",transform.position,transform.rotation,0);
        }
        
    }
    #endregion
    #region DAMAGE
    public void TakeDamage(float AD)
    {
        // Stations always take damage, while bases take damage only after makeInvuln(false).
        if(!Invuln || IStation)
        {   
            Debug.Log("oof");
            // The cast truncates AD, so 12.7 damage removes 12.
            basehealth-=(int)AD;
            PV.RPC("telleveryone",RpcTarget.AllBufferedViaServer,basehealth);
        }
    }
    #endregion
    #region networking
    [PunRPC]
     void GameOver()
    {
         Debug.Log("Well done, it's dead now. Just like my GPA dream");
         Isgameover = true;
    }
     [PunRPC]
    void telleveryone(int ad)
    {   
        basehealth =ad;
        if(UIHealthbar!=null) UIHealthbar.value = ad;
    }
    #endregion
    #region functions
    public bool Istation()
    {
        return IStation;
    }
    public bool Isinvuln()
    {
        return Invuln;
    }
    public void makeInvuln(bool state)
    {
        Invuln = state;
    }
    #endregion
}
