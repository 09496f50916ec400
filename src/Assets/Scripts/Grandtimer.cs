/*
 * Runs a match countdown that only the master client advances. Each frame it sends the remaining
 * seconds to every client's TextMesh and writes them onto the timeronTop text of each tracked
 * avatar. Start gives the master a 5-second first phase. When a phase runs out, RefreshTimes sets
 * the deadline to 180 seconds from that moment, and the next time to 420. Trigger events for
 * objects tagged Avatar fill and empty the Players list.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class Grandtimer : MonoBehaviour
{
   public TextMesh cc;
    PhotonView PV;


    //First timer is minimum duration
    double theThreeMinuteTimer;

    //SECOND timer is the amount of minutes you have nto take damage
    int timesCalled;

    int MasterTimeStamp;
    // Start is called before the first frame update
    void Start()
    {
        cc.text = "";
        PV = GetComponent<PhotonView>();
        if(PhotonNetwork.IsMasterClient){
            // Only the master sets the deadline. On other clients it stays 0, and both Update
            // branches also check IsMasterClient, so neither runs there.
            theThreeMinuteTimer = PhotonNetwork.Time + 5;
        }
        timesCalled = 0;
               
    }

    // Update is called once per frame
    void Update()
    {   
        Debug.Log("Grandtimer says there are "+ Players.Count + " people");
        if(theThreeMinuteTimer - PhotonNetwork.Time > 0 && PhotonNetwork.IsMasterClient){ //havent gotten to that time, have both players
            // AllBuffered keeps each call in the room's buffer, so clients that join later replay
            // the calls sent so far.
            PV.RPC("updateClock", RpcTarget.AllBuffered, (theThreeMinuteTimer - PhotonNetwork.Time));


            foreach(GameObject P in Players){
                P.GetComponent<AvatarCom>().timeronTop.text = (theThreeMinuteTimer - PhotonNetwork.Time).ToString("f0");
            }
        }
        else if(theThreeMinuteTimer - PhotonNetwork.Time < 0 && PhotonNetwork.IsMasterClient)
        {
            // This extends the deadline once per phase. After the second extension RefreshTimes
            // changes nothing, so this branch runs every frame with a negative remaining time.
            RefreshTimes();
            PV.RPC("updateClock", RpcTarget.AllBuffered, (theThreeMinuteTimer - PhotonNetwork.Time));
            foreach(GameObject P in Players)
            {
                P.GetComponent<AvatarCom>().timeronTop.text = (theThreeMinuteTimer - PhotonNetwork.Time).ToString("f0");
            }
        }
    }

    [PunRPC]
    void updateClock(double timeleft)
    {   
        // Less than 5 seconds left, including negative values, turns the clock red. For example,
        // 4.6 shows in red as "5", because f0 rounds.
        if(timeleft < 5)
            cc.color = Color.red;
        else
            cc.color = Color.white;
        
        cc.text = "" + timeleft.ToString("f0");
    }

    /// <summary>
    /// timesCalled picks the phase: 0 gives a 180-second phase and 1 gives a 420-second phase. Any
    /// later call leaves the deadline alone.
    /// </summary>
    void RefreshTimes() {
        if(timesCalled == 0)
        {
            timesCalled++;
            theThreeMinuteTimer = PhotonNetwork.Time + 180;
        }
        else if(timesCalled == 1) 
        {
            theThreeMinuteTimer = PhotonNetwork.Time + 420;
            timesCalled++;
        }
    }

public List<GameObject> Players = new List<GameObject>();
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Avatar"){
            Players.Add(other.gameObject);
        }
    }

    /// <summary>
    /// An avatar that leaves the trigger volume is removed from Players, and then the application
    /// on this client is told to quit.
    /// </summary>
    void OnTriggerExit(Collider other){
        if(other.tag == "Avatar"){
            Players.Remove(other.gameObject);
            Application.Quit();
        }
    }
}
