using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// Data-only component; none of its fields are assigned in this class.
/// </summary>
public class bulletinfo : MonoBehaviour
{
    public int AD;
    public railspherecombat RS;
    public PhotonPlayer a;

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
