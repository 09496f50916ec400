/*
 * Logs when an object with a PhotonView enters this trigger, on the master client only.
 */
using UnityEngine;
using Photon.Pun;

public class ontriggerenter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(!PhotonNetwork.IsMasterClient) return;
        PhotonView PV = other.GetComponent<PhotonView>();
        if(PV!=null)
        {
            Debug.Log("Yeet");
        }
    }
}
