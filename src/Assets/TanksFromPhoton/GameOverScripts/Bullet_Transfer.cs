/*
 * Runs only on the owning client. Near another avatar, U spawns a networked Cube that is destroyed
 * 0.3 seconds later. WarmogsProc runs every second. Once about 30 seconds pass without a 17mm
 * bullet entering the trigger, it heals the parent avatar by 10 each second, up to 500.
 */
using System.Collections;
using UnityEngine;
using Photon.Pun;

public class Bullet_Transfer : MonoBehaviour
{
    PhotonView PV;
    GameObject TransferCube;
    bool NearPlayer;
    int Regentimer;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        // Remote copies remove this component, so input and healing are handled only by the owner.
        if(!PV.IsMine) Destroy(this);
        InvokeRepeating("WarmogsProc",0f,1f);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U)&&NearPlayer==true)
        {
            TransferCube = PhotonNetwork.Instantiate("Cube", transform.position, transform.rotation, 0);
            StartCoroutine(DestroyCube(TransferCube));
            
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Avatar")
        {
           this.GetComponentInParent<AvatarCom>().Gametext.text = "Pres U to give bullets";
           NearPlayer = true;
        }
        else if(other.gameObject.name=="17mm(Clone)"){
			// Any 17mm hit restarts the regeneration countdown from zero.
			Regentimer = 0;
		}

    }
    void OnTriggerStay(Collider other)
    {
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Avatar") return;
        this.GetComponentInParent<AvatarCom>().Gametext.text = "";
        NearPlayer = false;
    }
    public void WarmogsProc()
    {   
        Regentimer++;
        if(Regentimer>=30)
        {
            this.GetComponentInParent<AvatarCom>().currentHealth+=10;
            // The clamp keeps health within 0 to 500, so 495 plus 10 becomes 500.
            this.GetComponentInParent<AvatarCom>().currentHealth = Mathf.Clamp((float)this.GetComponentInParent<AvatarCom>().currentHealth,0f,500f);
        }
        
    }
    IEnumerator DestroyCube(GameObject cube)
    {
        yield return new WaitForSeconds(0.3f);
        PhotonNetwork.Destroy(cube);
    }
}
