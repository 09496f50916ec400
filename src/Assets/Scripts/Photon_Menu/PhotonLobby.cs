/*
 * Drives the matchmaking menu on Photon. It connects on Start and shows the start button once the
 * master server is reached. On click it tries a random room, and creates a randomly named one if
 * none can be joined. While searching, the cancel button stays active, and the failure callbacks
 * check that before they retry.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class PhotonLobby : MonoBehaviourPunCallbacks
{
    public static PhotonLobby lobby;

    public GameObject optionalstartbutton;
    public GameObject optionalcancelbutton;

    void Awake()
    {
        lobby = this;
        // Stays hidden until OnConnectedToMaster, so matchmaking can't start before a connection
        // exists.
        optionalstartbutton.SetActive(false);
    }

    void Start()
    {
        PhotonNetwork.ConnectUsingSettings();   
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("Connected");
        optionalstartbutton.SetActive(true);
        // Makes scenes loaded by the master client load for the other room members too.
        PhotonNetwork.AutomaticallySyncScene = true;
    }

    public void OnStatrclick()
    {
        Debug.Log("Looking for match...");
        optionalstartbutton.SetActive(false);
        optionalcancelbutton.SetActive(true);
        PhotonNetwork.JoinRandomRoom();
    }

    public void OnCancel()
    {
        Debug.Log("Cancelled looking for match.");
        optionalcancelbutton.SetActive(false);
        optionalstartbutton.SetActive(true);
        PhotonNetwork.LeaveRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("Failed to join");
        // Keeps searching only if the player has not pressed cancel in the meantime.
        if(optionalcancelbutton.activeSelf) CreateRoom();
    }

    void CreateRoom()
    {
        // Room names are "Room" plus 0 to 9999; if a name clashes, creation fails and
        // OnCreateRoomFailed tries a new number.
        int randomRoomNum = Random.Range(0, 10000);
        RoomOptions roomOptions = new RoomOptions
        {
            IsVisible = true,
            IsOpen = true,
            MaxPlayers = (byte)MultiplayerSettings.multiplayerSetting.maxPlayers
        };
        PhotonNetwork.CreateRoom("Room" + randomRoomNum, roomOptions);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Debug.Log("Can't create room");
        if(optionalcancelbutton.activeSelf) CreateRoom();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
