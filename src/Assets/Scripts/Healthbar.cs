/*
 * Tracks the local player's health against the AvatarSetup HP value and drives a slider and a text
 * for it. Start hides and removes these widgets on copies owned by other clients, so Update only
 * acts on the owner's copy. TakeDamage lowers the value. Once it reaches zero, Update stops
 * movement, frees the cursor and asks all clients to run Deadcolour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Photon.Pun;

public class Healthbar : MonoBehaviour
{
    private PhotonView PV;
    public Text HPB;
    public Slider healthbar;
    public float currentHealth;
    public AvatarSetup AS;
    private MeshRenderer MS;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        AS = GetComponent<AvatarSetup>();
        currentHealth = AS.HP;
        healthbar.maxValue = AS.HP;
        if (!PV.IsMine)
        {   
            healthbar.gameObject.SetActive(false);
            HPB.gameObject.SetActive(false);
            DestroyImmediate(healthbar);
            Destroy(HPB);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PV.IsMine)
        {
            healthbar.maxValue = 100;
            healthbar.value = (int)currentHealth;
            HPB.text = currentHealth.ToString("f0");
            currentHealth = Mathf.Clamp(currentHealth, 0, AS.HP);
            // The clamp runs after the display update, so a value below zero shows for one frame.
            // Resetting to .1 keeps this branch from firing again until more damage arrives.
            if (currentHealth <= 0)
            {
                currentHealth = .1f;
                AS.stopmove();
                Cursor.lockState = CursorLockMode.None;
                PV.RPC("Deadcolour", RpcTarget.All);
            }
        }

    }

    /// <summary>
    /// Damage is subtracted with no floor. The owner's next Update clamps a negative result back to
    /// 0.
    /// </summary>
    public void TakeDamage(int ad)
    {
        Debug.Log("oog");
        currentHealth -= ad;
    }
    
    void Deadcolour()
    {
        MS.material.color = Color.black;
    }
}
