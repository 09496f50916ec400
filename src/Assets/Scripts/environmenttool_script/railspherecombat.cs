/*
 * Holds a 600-point health pool. TakeDamage lowers it locally and then sends the result to all
 * clients by RPC; negative damage heals.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class railspherecombat : MonoBehaviour
{
    public PhotonView PV;
    public GameObject Sentry;

    public float currentHealth;
    [SerializeField]
    private TextMesh displayHealth;

    private int cooldownLimit;
    private int cooldownPerSecond;

    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        currentHealth = 600;
    }

    // Update is called once per frame
    void Update()
    {
        currentHealth = Mathf.Clamp(currentHealth, 0, 600);
    }

    public void TakeDamage(float AD)
    {
        // Healing is ignored at full health; overhealing is clamped back by Update, e.g. 580
        // healed by 50 becomes 630, then 600.
        if (AD < 0 && currentHealth >= 600)
            return;

        Debug.Log("This does triggers right");
        currentHealth -= AD;
        PV.RPC("NetworkDamage", RpcTarget.All, currentHealth);
    }

    [PunRPC]
    void NetworkDamage(float AD)
    {
        currentHealth = AD;
    }

    
}
