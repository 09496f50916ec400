using UnityEngine;
using Photon.Pun;
public class EnemyNumberCounter : MonoBehaviour
{   
    [SerializeField] private TextMesh names;
    PhotonView PV;
    // Start is called before the first frame update
    void Start()
    {   
        names = GetComponent<TextMesh>();
        PV = GetComponent<PhotonView>();
        AssignNum();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void AssignNum()
    {
        // Uses the local player's nickname, so every instance on one client shows the same name.
        names.text = PhotonNetwork.NickName;
    }

    
}
