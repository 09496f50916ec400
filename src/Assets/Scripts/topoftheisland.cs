/*
 * Drops five minerals on a fixed schedule and lets the local engineer (role 4) standing in the
 * trigger collect them with U, newest drop first. Minerals 1 and 3 drop in random order at seconds
 * 5 and 10, then 0 and 2 in random order at 15 and 20, then 4 at 25. Big minerals give 4 through
 * Acquire; the others give 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

public class topoftheisland : MonoBehaviour
{
    public GameObject[] Minerals = new GameObject[5];
    private int j = 0;

    public List<GameObject> Droped = new List<GameObject>();

    PhotonView PV;
    bool closeto = false;
    Engineer engineer;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("This countdown has started");
        StartCoroutine("Mineral_Countdown");
        PV = GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
        // Presses are ignored while the engineer is still invoking GetMineral.
        if (closeto == true && Input.GetKeyDown(KeyCode.U) && Droped.Count > 0 && !engineer.IsInvoking("GetMineral"))
        {
            if(Droped[Droped.Count - 1].GetComponent<Big_mineral>().Big() == true)
            {
                engineer.Acquire(4);
            }
            else
            {
                engineer.Acquire(1);
            }
            Destroy(Droped[Droped.Count - 1]);
            Droped.RemoveAt(Droped.Count - 1);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<AvatarCom>() == null)
        {
            Debug.Log("Hello?");
            return;
        }

        // Only the local player's engineer turns collection on, so engineer always refers to this
        // client's avatar.
        if (other.GetComponent<AvatarCom>().myrole() == 4 && other.GetComponent<PhotonView>().IsMine)
        {
            closeto = true;
            engineer = other.GetComponent<Engineer>();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<AvatarCom>() == null)
            return;


        if(other.GetComponent<AvatarCom>().myrole() == 4)
        {
            other.GetComponent<AvatarCom>().Gametext.text = "\n Press U to get large mineral.";
        }
        
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag != "bullets" && other.GetComponent<AvatarCom>() != null && other.GetComponent<PhotonView>().IsMine)
        {
            closeto = false;
            other.GetComponent<AvatarCom>().runicTimer.text = "";
            other.GetComponent<AvatarCom>().Gametext.text = "";
        }
    }

    
    //This is setup to handle mineral drops and that's about it. 
    IEnumerator Mineral_Countdown()
    {
        for(int i = 0; i < 193; i++)
        {
            yield return new WaitForSeconds(1);

            if(i == 5)
            {
                j = Random.Range(0, 10);
                // The range is 0 to 9: 6 to 9 gives index 1 (four in ten), and 0 to 5 gives index
                // 3.
                j = j > 5 ? 1 : 3;

                StartCoroutine("Drop", Minerals[j]);
            }

            if (i == 10)
            {
                // Picks whichever of 1 and 3 was not dropped at second 5.
                j = j == 3 ? 1 : 3;

                StartCoroutine("Drop", Minerals[j]);

            }

            if(i == 15)
            {
                // Runs once with index 0, swapping Minerals[0] with Minerals[0] or Minerals[2], so
                // the next two drops come in random order.
                for(int index = 0; index < 2; index += 2)
                {
                    int tempInt = 2 * Random.Range(0, 2);

                    GameObject temp = Minerals[tempInt];
                    Minerals[tempInt] = Minerals[index];
                    Minerals[index] = temp;
                }

                j = 0;
                StartCoroutine("Drop", Minerals[j]);
            }

            if(i == 20 || i == 25)
            {
                // Second 20 drops index 2 and second 25 drops index 4, which completes all five.
                j += 2;

                StartCoroutine("Drop", Minerals[j]);
            }
        }
    }

    IEnumerator Drop(GameObject Min)
    {
        Min.GetComponent<Rigidbody>().useGravity = true;
        // The mineral is a trigger for 0.15 seconds, then solid again; it can be collected only
        // after this wait.
        Min.GetComponent<Collider>().isTrigger = true;
        yield return new WaitForSeconds(.15f);
        Min.GetComponent<Collider>().isTrigger = false;
        Droped.Add(Min);
    }

    [PunRPC]
    public void SetMinerals(GameObject toAdd)
    {
        Droped.Add(toAdd);
        Debug.Log("SetMinerals called");
    }
}
