/*
 * Coordinates the five runes and the reward for hitting all of them. The master client picks which
 * rune is lit and checks the round timer once a second to switch the spinbit mode. It also relays
 * hits so numhit rises together on every client. When numhit reaches five, each client gives
 * double damage to one team's avatars and the master broadcasts Lightitup. After five seconds the
 * bonus is removed, all runes are reset and a new rune is lit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class powerunemain : MonoBehaviour
{
    [SerializeField]
    private int numhit;
    [SerializeField]
    private bool fronback;
    public GameObject[] powerunes = new GameObject[5];
    public GameObject[] doubleTeam = new GameObject[5];

    PhotonView PV;

    int selectedrune;

    GameObject SyncTimer;
    spinbit SB;

    // Start is called before the first frame update
    void Start()
    {
        numhit = 0;
        SB = GetComponent<spinbit>();
        if (PhotonNetwork.IsMasterClient)
        {
            // PV is fetched only on the master, which is also the only client that sends this
            // component's RPCs.
            PV = GetComponent<PhotonView>();
            selectedrune = Random.Range(0, 4);

            InvokeRepeating("SpinbitCheck", 0, 1f);
        }

        //If it does not get the SyncTimer
        if (SyncTimer == null)
        {
            SB.spinmode = 2;
        }
        else
        {
            SB.spinmode = 1;
            print("Found a player");
        }
    }

    private void Update()
    {
        if(Input.GetKey(KeyCode.N))
        {
            // Holding N forces the five-hit reward path.
            numhit = 5;
        }

        if (numhit >= 5)
        {
            CancelInvoke("callPickone");
            Debug.Log("Nice");
            // Replaces the array with every Avatar-tagged object; DoubleADTimer later clears the
            // flag on this same set.
            doubleTeam = GameObject.FindGameObjectsWithTag("Avatar");
            Debug.Log(doubleTeam.Length);
            for (int i = 0; i < doubleTeam.Length; i++)
            {
                if (doubleTeam[i].GetComponent<AvatarCom>() != null)
                {
                    Debug.Log("This be a player ni-; powerunemain.cs");
                    // fronback true rewards team 1; false rewards team 2.
                    if (fronback == true && doubleTeam[i].GetComponent<AvatarCom>().Team == 1)
                    {
                        doubleTeam[i].GetComponent<AvatarCom>().doubledamage = true;
                        Debug.Log("Are we even getting to ehre; powerunemain");
                        Debug.Log(doubleTeam[i].GetComponent<AvatarCom>().Team);
                    }
                    else if(fronback == false && doubleTeam[i].GetComponent<AvatarCom>().Team == 2)
                    {
                        doubleTeam[i].GetComponent<AvatarCom>().doubledamage = true;
                        Debug.Log(doubleTeam[i].GetComponent<AvatarCom>().Team);
                    }
                    
                    
                }
            }
            if (PhotonNetwork.IsMasterClient) PV.RPC("Lightitup", RpcTarget.All);
            // Reset at once so the reward runs once per five hits rather than every frame.
            numhit = 0;
        }

    }

    public void UpdateScore()
    {
        // UpdateScor runs on every client, but only the master relays the hit, so numhit goes up
        // by one per hit on every client.
        if (PhotonNetwork.IsMasterClient) PV.RPC("Updas", RpcTarget.All);
    }

    [PunRPC]
    public void Updas()
    {
        numhit++;
    }

    public int getnumhit()
    {
        return numhit;
    }

    [PunRPC]
    public void Lightitup()
    {
        foreach(GameObject rune in powerunes)
        {
            rune.GetComponent<powerune>().StartCoroutine("blingbling");
        }
        StartCoroutine("DoubleADTimer");
    }

    [PunRPC]
    public void Spinmode(int spinmode)
    {
        SB.spinmode = spinmode;
    }

    [PunRPC]
    public void setnumhit(int hits)
    {
        numhit = hits;
    }

    IEnumerator DoubleADTimer()
    {
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < doubleTeam.Length; i++)
        {
            if (doubleTeam[i] == null || doubleTeam[i].GetComponent<AvatarCom>() == null) continue;
            doubleTeam[i].GetComponent<AvatarCom>().doubledamage = false;
        }
        Debug.Log("Ad revereted");
        StopCoroutine("DoubleADTimer");


        foreach (GameObject rune in powerunes)
        {
            rune.GetComponent<powerune>().Pickone(0);
        }
        callPickone();
    }

    public void SpinbitCheck()
    {
        if(SyncTimer == null)
        {
            SyncTimer = GameObject.FindWithTag("Avatar");
        }
        else
        {
            // The avatar's top timer text must be a whole number of seconds, since int.Parse
            // throws otherwise; with one check per second, the mode changes when the timer shows
            // 420, 360, 240 or 180.
            int timeinsec = int.Parse(SyncTimer.GetComponent<AvatarCom>().timeronTop.text);
            switch(timeinsec)
            {
                case 240:
                    PV.RPC("Spinmode", RpcTarget.All, 1);
                    break;

                case 180:
                    PV.RPC("Spinmode", RpcTarget.All, 3);
                    break;


                case 420:
                    PV.RPC("Spinmode", RpcTarget.All, 2);
                    callPickone();
                    break;


                case 360:
                    PV.RPC("Spinmode", RpcTarget.All, 2);
                    break;

                default:
                    break;
            }
        }
    }

    public void callPickone()
    {
        if (getnumhit() >= 5 || !PhotonNetwork.IsMasterClient)
        {
            return;
        }
        // A previous rune that was not hit is switched off, so only one rune is lit at a time.
        if (powerunes[selectedrune].GetComponent<powerune>().Returnhit() == false)
        {
            powerunes[selectedrune].GetComponent<powerune>().Pickone(0);
        }
        // Redraws from 0 to 4 until it lands on a rune whose hit flag is clear, so at least one of
        // the five must be unhit.
        do
        {
            selectedrune = Random.Range(0, 5);
        }
        while (powerunes[selectedrune].GetComponent<powerune>().Returnhit() != false);
        powerunes[selectedrune].GetComponent<powerune>().Pickone(1);
   
    }
}
