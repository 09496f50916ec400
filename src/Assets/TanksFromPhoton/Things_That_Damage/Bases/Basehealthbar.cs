using UnityEngine;
using Photon.Pun;


public class Basehealthbar : MonoBehaviour
{
    public Base Besa;
    int timescalled;
    TextMesh bruh;
    // Start is called before the first frame update
    void Start()
    {   
        timescalled = 0;
        bruh = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {   
        if(!this.GetComponentInParent<Base>().Istation()&&this.GetComponentInParent<Base>().Isinvuln())
        {
            bruh.text = "Invulnerable";
        }
        else if(!(Besa.basehealth>0))
        {   

            bruh.text = "*_*";
        }
        else{
            bruh.text = Besa.basehealth.ToString();
        }
    }

    [PunRPC]
    private void DecreaseHealthbar()
    {
    }

    
}
