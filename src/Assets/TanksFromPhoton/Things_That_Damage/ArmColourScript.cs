/*
 * Sets the colour of this object's MeshRenderer material. ChangeColour calls NetworkColour
 * directly, so the change stays local. NetworkColour is also marked as an RPC target.
 */
using UnityEngine;
using Photon.Pun;

public class ArmColourScript : MonoBehaviour
{
    PhotonView PV;
    MeshRenderer MR;
    void Start()
    {
        MR = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void ChangeColour(Color colour)
    {
        NetworkColour(colour);
    }
    #region Networkingcolour
    [PunRPC]
    public void NetworkColour(Color colour)
    {
        MR.material.color = colour;
    }
    #endregion
}
