/*
 * Feeds the owner's HUD. Start copies the starting HP and ammo from AvatarSetup, and Update shows
 * ammo and clamped health on the local copy only. For avatars owned by other clients, Start hides
 * and removes the health, cooldown and notifier widgets. Grandtimer's loop on the master writes
 * timeronTop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Photon.Pun;

public class UIManager : MonoBehaviour
{
    private PhotonView PV;
    private AvatarSetup AS;
    public Text HPtext;
    public Slider healthbar;
    public double currentHealth;
    public Image healthcolour;
    public Text CDtext;
    public Slider cooldownbar;
    public Text notifier;

    public Text AmmoText;
    public int Ammo = 0;

    public Text Gametext;

    GameObject pauseUI;

    Button Disconnect;

    public Text timeronTop;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        AS = GetComponent<AvatarSetup>();
        currentHealth = AS.HP;
        healthbar.maxValue = AS.HP;
        Ammo = AS.Ammo;
        // Remote copies lose these widgets, so only the owner sees its own bars. AmmoText stays,
        // but Update returns early for non-owners.
        if (!PV.IsMine)
        {
            healthbar.gameObject.SetActive(false);
            HPtext.gameObject.SetActive(false);
            healthcolour.gameObject.SetActive(false);
            DestroyImmediate(healthcolour);
            Destroy(HPtext);
            Destroy(healthcolour);
            cooldownbar.gameObject.SetActive(false);
            CDtext.gameObject.SetActive(false);
            Destroy(cooldownbar);
            Destroy(CDtext);
            Destroy(notifier);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!PV.IsMine) return;
        //If our ammunition is enabled, do the following:
        //Display current ammunition (from Avatar Setup script)
       if (AmmoText.enabled)
            AmmoText.text = "" + Ammo;

        // Clamping before the text is built keeps the shown value within 0 to AS.HP. For example,
        // 130 with an HP of 100 displays "100".
        currentHealth = Mathf.Clamp((float)currentHealth, 0, AS.HP);
        HPtext.text = currentHealth.ToString("f0");
    }
}
