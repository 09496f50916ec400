/*
 * Keeps a gold balance and shows it on a TextMesh. Gold starts at 200. GPS adds 100 each minute
 * for four minutes and then a final 200. Buy subtracts a cost, and an engineer entering the
 * trigger hands over its minerals, which U redeems for gold. Every change is sent through the
 * Broadcast RPC, buffered via the server, so clients that join later still receive the latest
 * value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
public class Economy : MonoBehaviour
{
    public int Gold;
    PhotonView PV;
    [SerializeField] private TextMesh EconText;
    int closeto = -1;
    void Start()
    {   
       Gold = 200;
       PV = GetComponent<PhotonView>();
       StartCoroutine("GPS");
       EconText.text = Gold+"";
    }

    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.U)&&closeto>-1)
        {
            // Minerals above four convert in blocks of four for 300 each, and the rest for 75
            // each. For example, 9 becomes 5 (+300), then 1 (+600), then 0 (+675). Exactly 4 gives
            // 300.
            while(closeto>4){
                Gold += 300;
                closeto-=4;
            }
            while(closeto>0){
                Gold+=75;
                closeto--;
            }
            PV.RPC("Broadcast",RpcTarget.AllBufferedViaServer,Gold);
            
        }
    }

    IEnumerator GPS()
    {
        for(int i=0;i<4;i++)
        {
        yield return new WaitForSeconds(60);
        Gold += 100;
        PV.RPC("Broadcast",RpcTarget.AllBufferedViaServer,Gold);
        }
        Gold+=200;
        PV.RPC("Broadcast",RpcTarget.AllBufferedViaServer,Gold);
    }

    /// <summary>
    /// Type 1 costs 50 per batch and type 2 costs 75 per batch. Any other type costs a flat 400,
    /// whatever the batch count.
    /// </summary>
    public void Buy(int batches,int type_of_bullet)
    {
        if(type_of_bullet == 1)
        {
            Gold -= (50*batches);
            
        }
        else if(type_of_bullet == 2)
        {
            Gold -= (75*batches);
            
        }
        else
        {
            Gold -= 400;
            
        }
        PV.RPC("Broadcast",RpcTarget.AllBufferedViaServer,Gold);
    }

    
    [PunRPC]
    private void Broadcast(int g)
    {
        Gold = g;
        EconText.text = g+"";
    }

     private void OnTriggerEnter(Collider other) {
         if(other.GetComponent<AvatarCom>() == null) return;
        else if(other.GetComponent<AvatarCom>().myrole() == 4) 
        {
            other.GetComponent<AvatarCom>().Gametext.text = "\n If you don't press U you can't redeem your minerals";
            // The engineer's whole count is taken and cleared on entry, not when U is pressed.
            closeto = other.GetComponent<Engineer>().Count();
            other.GetComponent<Engineer>().Clear();
             
        }
    }

    /// <summary>
    /// Any collider leaving, not only the engineer, resets the pending count to -1.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        closeto =-1;
    }
}
