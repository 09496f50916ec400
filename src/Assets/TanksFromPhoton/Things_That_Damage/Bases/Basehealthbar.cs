/*
 * Shows the base's state on a TextMesh each frame. It shows Invulnerable for a shielded base, *_*
 * once Besa's health is 0 or below, and the health number otherwise.
 */
using UnityEngine;
using Photon.Pun;


public class Basehealthbar : MonoBehaviour
{
    public Base Besa;
    int timescalled;
    TextMesh healthText;
    // Start is called before the first frame update
    void Start()
    {   
        timescalled = 0;
        healthText = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {   
        // Invulnerability is read from the parent Base, but health is read from the assigned Besa
        // field.
        if(!this.GetComponentInParent<Base>().Istation()&&this.GetComponentInParent<Base>().Isinvuln())
        {
            healthText.text = "Invulnerable";
        }
        else if(!(Besa.basehealth>0))
        {   

            healthText.text = "*_*";
        }
        else{
            healthText.text = Besa.basehealth.ToString();
        }
    }

    [PunRPC]
    private void DecreaseHealthbar()
    {
    }

    
}
