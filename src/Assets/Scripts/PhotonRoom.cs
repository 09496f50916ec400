/*
 * Drives the lobby and the move into the game scene for the room this client joined. With
 * delayStart off, joining starts the transition at once. With it on, OnJoinedRoom and
 * OnPlayerEnteredRoom count the waiting players and arm countdowns that Update runs. StartGame has
 * only the master load the game scene after half a second. When that scene loads, each client
 * creates its network player directly or reports to the master, which tells everyone to create
 * players once all have reported.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine.SceneManagement;

public class PhotonRoom : Photon.Pun.MonoBehaviourPunCallbacks, IInRoomCallbacks
{
    public static PhotonRoom room;
    PhotonView PV;
    public bool Game;
    public int currentScence;
    public GameObject ST;

    Photon.Realtime.Player[] photonPlayers;
    public int waitingPlayers;
    public int numInRoom;
    public int playingPlayers;

    bool readytoCount;
    bool readytoStart;

    public float startingTime;
    float lessThanMaxPlayers;
    float atMaxPlayers;
    float timetoStart;

    void Awake() 
    {
          Application.targetFrameRate = 60;
        // A newer instance destroys the existing object and takes its place. MultiplayerSettings
        // does the opposite and keeps the first instance.
        if(PhotonRoom.room == null)
        {
            PhotonRoom.room = this;
        }else
        {
            if(PhotonRoom.room != this){
                Destroy(PhotonRoom.room.gameObject);
                PhotonRoom.room = this;
            }
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public override void OnEnable() 
    {
        base.OnEnable();
        PhotonNetwork.AddCallbackTarget(this);
        // Each subscription is removed again in OnDisable, so a disabled or destroyed instance
        // stops receiving scene-load calls.
        SceneManager.sceneLoaded += Onfinishedload;
    }

    public override void OnDisable() 
    {
        base.OnDisable();
        PhotonNetwork.RemoveCallbackTarget(this);
        SceneManager.sceneLoaded -= Onfinishedload;
    }

    void Start()
    {
        PV = GetComponent<PhotonView>();
        readytoCount = false;
        readytoStart = false;
        // startingTime is the countdown used while the room is not full. The full-room countdown
        // starts at 10 here, but restartTimer sets it to 6.
        lessThanMaxPlayers = startingTime;
        atMaxPlayers = 10;
        timetoStart = startingTime;
    }

    void Update()
    {
        if(MultiplayerSettings.multiplayerSetting.delayStart)
        {
            // While only one player is present, Update cancels any countdown and resets its values
            // every frame.
            if(waitingPlayers == 1){
                restartTimer();
            }
            if(Game == false)
            {
                // While the room is full, atMaxPlayers counts down and the other two timers copy
                // it. Otherwise the startingTime countdown runs once two or more players are
                // present.
                if(readytoStart)
                {
                    atMaxPlayers -= Time.deltaTime;
                    lessThanMaxPlayers = atMaxPlayers;
                    timetoStart = lessThanMaxPlayers;
                }else if(readytoCount)
                {
                    lessThanMaxPlayers -= Time.deltaTime;
                    timetoStart = lessThanMaxPlayers;
                } 
                Debug.Log("Time to start" + timetoStart);    
                // StartGame sets Game to true, so this check fires only on the frame the countdown
                // reaches 0.
                if(timetoStart <= 0 ){
                    ST.GetComponent<SceneTransition>().startTransition();
                    StartGame();
                }
            }
        }
        

    }

    public override void OnJoinedRoom(){
        base.OnJoinedRoom();
        Debug.Log("Joined!");
        photonPlayers = PhotonNetwork.PlayerList;
        waitingPlayers = photonPlayers.Length;
        numInRoom = waitingPlayers;
        // The nickname is the player count at the moment of joining. For example, the third client
        // to join is named "3".
        PhotonNetwork.NickName = numInRoom.ToString();
        if(MultiplayerSettings.multiplayerSetting.delayStart ){
            Debug.Log("Waiting for the room and the players");
            // Two or more players arm the partial countdown. Reaching maxPlayers also arms the
            // full-room countdown, and only the master closes the room to new joiners.
            if(waitingPlayers > 1){
                readytoCount = true;
            } if(waitingPlayers == MultiplayerSettings.multiplayerSetting.maxPlayers ){
                readytoStart = true;
                if(!PhotonNetwork.IsMasterClient){
                    return;
                }
                PhotonNetwork.CurrentRoom.IsOpen = false;
            }
        }else{
            ST.GetComponent<SceneTransition>().startTransition();
            StartGame();
        }
        
    }

    public override void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer){
        base.OnPlayerEnteredRoom(newPlayer);
        Debug.Log("Someone else joined");
        photonPlayers = PhotonNetwork.PlayerList;
        // The count goes up by one rather than being read from the list length. It depends on
        // OnJoinedRoom setting the starting value and OnPlayerLeftRoom lowering it.
        waitingPlayers ++;
        if(MultiplayerSettings.multiplayerSetting.delayStart){
            Debug.Log("Waiting for more room and players?");
            if(waitingPlayers > 1){
                readytoCount = true;
            }if(waitingPlayers == MultiplayerSettings.multiplayerSetting.maxPlayers ){
                readytoStart = true;
                if(!PhotonNetwork.IsMasterClient){
                    return;
                }
                PhotonNetwork.CurrentRoom.IsOpen = false;
            }            
        }
    }

    /// <summary>
    /// Every client sets Game, which stops the countdown in Update. Only the master closes the room
    /// and schedules the level load.
    /// </summary>
    void StartGame(){
        Game = true;
        if(!PhotonNetwork.IsMasterClient){
            return;
        }
            if(MultiplayerSettings.multiplayerSetting.delayStart){
                PhotonNetwork.CurrentRoom.IsOpen = false;
            }
            StartCoroutine(WaitForHoweverLongForTheTransition());
    }

    public void OnQuit()
    {   
        ST.GetComponent<SceneTransition>().startTransition();
        Application.Quit();
    }

    /// <summary>
    /// Clears both countdowns and resets the timers. The full-room timer restarts at 6 seconds
    /// rather than the 10 set in Start.
    /// </summary>
    void restartTimer(){
        lessThanMaxPlayers = startingTime;
        timetoStart = startingTime;
        atMaxPlayers = 6;
        readytoCount = false;
        readytoStart = false;
    }

    /// <summary>
    /// Only the build index of the game scene triggers anything. Loading any other scene leaves the
    /// state unchanged.
    /// </summary>
    void Onfinishedload(Scene s, LoadSceneMode m){
        currentScence = s.buildIndex;
        if(currentScence == MultiplayerSettings.multiplayerSetting.multiScene) {
            Game = true;
            if(MultiplayerSettings.multiplayerSetting.delayStart){
                // With a delayed start, each client reports to the master, and the master's
                // playingPlayers counts the reports.
                PV.RPC("RPC_LoadedGameScene", RpcTarget.MasterClient);
            }else 
                RPC_CreatePlayer();
        }
    }

    [PunRPC]
    void RPC_LoadedGameScene(){
        playingPlayers++;
        // Players are created only once the reports equal the current player count. For example,
        // with 3 players, the third report sends RPC_CreatePlayer to everyone.
        if(playingPlayers == PhotonNetwork.PlayerList.Length){
            PV.RPC("RPC_CreatePlayer", RpcTarget.All);
        }
    }

    [PunRPC]
    void RPC_CreatePlayer(){
        // Each client instantiates its own network player at this object's position, so each
        // client owns one PhotonPlayer.
        PhotonNetwork.Instantiate(System.IO.Path.Combine("PhotonPrefabs","PhotonNetworkPlayer"),transform.position, Quaternion.identity, 0);
    }

    public override void OnPlayerLeftRoom(Photon.Realtime.Player otherPlayer){
        base.OnPlayerLeftRoom(otherPlayer);
        Debug.Log(otherPlayer.NickName+"ragequit.");
        // Game decides which counter drops for the leaver: playingPlayers after the start,
        // waitingPlayers in the lobby.
        if(Game) playingPlayers--;
        else waitingPlayers--;
    }

    /// <summary>
    /// Gives the transition started before StartGame half a second. The InRoom check skips the load
    /// if the client has left in the meantime.
    /// </summary>
    IEnumerator WaitForHoweverLongForTheTransition()
    {
        yield return new WaitForSeconds(0.5f);
        if(PhotonNetwork.InRoom) PhotonNetwork.LoadLevel(MultiplayerSettings.multiplayerSetting.multiScene); 
    }
}
