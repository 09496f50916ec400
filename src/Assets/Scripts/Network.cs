/*
 * Synchronises this object's position, its rotation and the rotation of its third child through
 * PUN serialization. The owner writes the three values on each serialization tick. Other clients
 * store them in OnPhotonSerializeView, and Update snaps the transform to them every frame. It also
 * registers for raised Photon events and maps their codes onto EventCodes.
 */
using UnityEngine;
using UnityEngine.UI;

using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
public class Network : MonoBehaviour , IOnEventCallback, IPunObservable
{

    public enum EventCodes : byte
    {
        NewPlayer,
        UpdatePlayer,
        UpdateStat
    }

    // Start is called before the first frame update
    void Start()
    {   
        PV = GetComponent<PhotonView>();
        // Outgoing packets go about 30 times a second, while observed views like this one are
        // written about 15 times a second.
        PhotonNetwork.SendRate = 30;
        PhotonNetwork.SerializationRate = 15;
    }

    private Vector3 realPosition = Vector3.zero;
    private Quaternion realRotation = Quaternion.identity;

    private Quaternion bulletorg= Quaternion.identity;
    PhotonView PV;
    void Update()
    {   
        // On remote copies the stored values are applied directly, with no interpolation, so
        // motion moves in steps at the serialization rate.
        if (PV.IsMine) return;
        transform.position = realPosition;
        transform.rotation = realRotation;
        transform.GetChild(2).rotation = bulletorg;
    }

    private void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
    }

    private void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
    }

    public void OnEvent(EventData photonEvent)
    {
        // Codes 200 and above belong to Photon's own events, so only custom codes reach the cast.
        if (photonEvent.Code >= 200)
            return;

        EventCodes e = (EventCodes)photonEvent.Code;
        // The cast assumes the payload of each custom event is an object array.
        object[] o = (object[])photonEvent.CustomData;

        switch (e)
        {
            case EventCodes.NewPlayer:
                break;
            case EventCodes.UpdatePlayer:
                break;
            case EventCodes.UpdateStat:
                break;
        }
    }

    public void NewPlayer(object[] data)
    {
    }
    public void NewPlayerReceive(object[] data)
    {
    }

    public void UpdatePlayer(object[] data)
    {
    }

    public void UpdatePlayerReceive(object[] data)
    {
    }

    public void UpdateStat(object[] data)
    {
    }

    public void UpdateStatReceive(object[] data)
    {
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
     // The read order must match the write order: position, body rotation, then the rotation of
     // child 2. If either side changes order, the casts on the receiving side fail.
     if(stream.IsWriting){
         stream.SendNext(transform.position);
         stream.SendNext(transform.rotation);
         stream.SendNext(transform.GetChild(2).rotation);
     }else {
         realPosition = (Vector3)stream.ReceiveNext();
         realRotation = (Quaternion)stream.ReceiveNext();
         bulletorg = (Quaternion)stream.ReceiveNext();
     }   
        
    }
}
