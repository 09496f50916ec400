/*
 * Holds a mineral's size flag, read through Big, and a public Dropped flag. On start it switches
 * off gravity on the mineral's Rigidbody.
 */
using UnityEngine;
using Photon.Pun;

public class Big_mineral : MonoBehaviour
{   
    Rigidbody rb;
    PhotonView PV;
    [SerializeField] private bool big;
    public bool Dropped = false;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        PV = GetComponent<PhotonView>();
        rb.useGravity = false;
    }

    public bool Big()
    {
        return big;
    }
    
}
