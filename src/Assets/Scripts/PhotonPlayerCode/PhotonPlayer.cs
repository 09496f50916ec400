/*
 * Represents one networked player and spawns its in-game avatar once a team is known. In Start the
 * owner asks the master client for a team. On the master, RPC_Team takes the current team number
 * from gamesetup, flips it for the next requester and sends the result, buffered, to the other
 * clients. While no avatar exists, Update then instantiates a prefab at a gamesetup spawn point
 * chosen by team and Playerinfo role.
 */
using UnityEngine;
using System.IO;
using Photon.Pun;

public class PhotonPlayer : MonoBehaviour
{
    public PhotonView PV;
    public GameObject myAvatar;
    public int myTeam;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();

   // Only the owner sends the request, so each player causes one RPC_Team call on the master.
   if (PV.IsMine){
        PV.RPC("RPC_Team", RpcTarget.MasterClient);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //check your team and assign it, may be performed one, then stop checin
        if(myAvatar == null && myTeam != 0){
            // Role 7 spawns a spectator at SPP[0] for any team. Unlike the other branches, it has
            // no ownership check.
            if(Playerinfo.PI.role == 7){
                myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "Spectator"), gamesetup.GS.SPP[0].position, gamesetup.GS.SPP[0].rotation, 0);
            } else
            if(myTeam == 1){
                if(PV.IsMine){
                if(Playerinfo.PI.role == 0){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[0].position, gamesetup.GS.otherSPP[0].rotation, 0);
                }else if(Playerinfo.PI.role == 2){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[1].position, gamesetup.GS.otherSPP[1].rotation, 0);
                }else if(Playerinfo.PI.role == 6){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.missilo[0].position, gamesetup.GS.missilo[0].rotation, 0);
                 }else{
                    // Roles other than 0, 2 and 6 spawn at the team's first point, but with a
                    // rotation built from (0,180,0) instead of the point's own rotation.
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[0].position, Quaternion.LookRotation(new Vector3(0,180,0)), 0);
                    Debug.Log("This is my spawnpoint right?");
                 }
                }
            }else{
                if(PV.IsMine){
                if(Playerinfo.PI.role == 0){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[0].position, gamesetup.GS.otherSPP[0].rotation, 0);
                }else if(Playerinfo.PI.role == 2){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[1].position, gamesetup.GS.SPP[1].rotation, 0);
                }else if(Playerinfo.PI.role == 6){
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.missilo[1].position, gamesetup.GS.missilo[1].rotation, 0);
                }
                else{
                    myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[0].position, Quaternion.LookRotation(new Vector3(0,180,0)), 0);
                }
                }

            }
        }
    }

        [PunRPC]
        void RPC_Team()
        {
            // The master reads teamnum before UTeam flips it, so requesters alternate: while
            // teamnum is 1, they get 1, then 2, then 1, and so on.
            myTeam = gamesetup.GS.teamnum;
            gamesetup.GS.UTeam();
            // Only the master's copy set myTeam directly. Every other copy, including the owner's
            // when the owner is not the master, gets the team through this buffered call.
            PV.RPC("RPC_Sendteam", RpcTarget.OthersBuffered, myTeam);
        }
        [PunRPC]
        void RPC_Sendteam(int team)
        {
            myTeam = team;
        }
    
}
