/*
 * One of five rune targets run by a parent powerunemain. The master lights a rune green through
 * Pickone. A bullet hitting a green rune that has not been hit, outside spin mode 1, broadcasts
 * UpdateScor. That turns the rune red, marks it hit, counts the hit through the parent, and asks
 * for another rune while fewer than five are hit. TurnbacktoWhite resets the colour and the hit
 * flag, which is how a rune can be picked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class powerune : MonoBehaviour
{
    MeshRenderer MS;
    public PhotonView PV;
    private bool ifImhit = false;
    public powerunemain PM;

    private Material mymat;
    public GameObject myArm;

    [SerializeField]
    private int ID;

   
    // Start is called before the first frame update
    void Start()
    {

        MS = GetComponent<MeshRenderer>();
        PV = GetComponent<PhotonView>();
        PM = GetComponentInParent<powerunemain>();
        mymat = GetComponent<Renderer>().material;
        mymat.SetColor("_EmissionColor", Color.gray);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A green material colour is what marks this rune as the lit one.
        if (MS.material.color == Color.green && GetComponentInParent<spinbit>().spinmode != 1)
        {
            if (other.CompareTag("bullets") && !ifImhit)
            {
                PV.RPC("UpdateScor", RpcTarget.All);
            }
        }
        
    } 

    [PunRPC]
    void UpdateScor()
    {
        PV.RPC("Turnred", RpcTarget.All);
        PM.UpdateScore();
        ifImhit = true;
        // The parent's callPickone does nothing on clients other than the master, so only the
        // master picks the next rune.
        if (PM.getnumhit() < 5)
        {
            Debug.Log("It's less than 5, so I have to light up another one; powerune.cs");
            PM.callPickone();
        }
        print(PM.getnumhit());
    }

    [PunRPC]
    void TurnbacktoWhite()
    {
        MS.material.color = Color.white;
        ifImhit = false;
        mymat.SetColor("_EmissionColor", Color.gray);

        if(myArm.GetComponent<ArmColourScript>() != null)
            myArm.GetComponent<ArmColourScript>().ChangeColour(Color.white);
    }

    [PunRPC]
    public void Turnred()
    {
        MS.material.color = Color.red;
        mymat.SetColor("_EmissionColor", Color.red);
    }

    [PunRPC]
    public void Rune_Turned_On()
    {
        if (GetComponentInParent<spinbit>().spinmode == 1)
            return;

        MS.material.color = Color.green;
        mymat.SetColor("_EmissionColor", Color.green);
        if (myArm.GetComponent<ArmColourScript>() != null)
            myArm.GetComponent<ArmColourScript>().ChangeColour(Color.red);
    }

    


    public void Pickone(int state)
    {
        if(state == 1)
            PV.RPC("Rune_Turned_On", RpcTarget.All);
        else
            PV.RPC("TurnbacktoWhite", RpcTarget.All);
    }

    public bool Returnhit()
    {
        return ifImhit;
    }

    IEnumerator blingbling()
    {
        // Ten steps 0.2 seconds apart alternate red and white for two seconds; the last step, 9,
        // is odd, so the rune ends white with its hit flag cleared.
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
                PV.RPC("Turnred", RpcTarget.All);
            else
                PV.RPC("TurnbacktoWhite", RpcTarget.All);

            yield return new WaitForSeconds(.2f);
        }
        StopCoroutine("blingbling");
    }
}
