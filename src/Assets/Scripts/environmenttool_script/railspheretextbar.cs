using UnityEngine;

public class railspheretextbar : MonoBehaviour
{

    public railspherecombat RSC;
    TextMesh bruh;
    // Start is called before the first frame update
    void Start()
    {
        RSC = GetComponentInParent<railspherecombat>();
        bruh = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        bruh.text = RSC.currentHealth.ToString();
        if (RSC.currentHealth <= 0)
        {
            bruh.text = "*_*";
        }

        else if (RSC.currentHealth > 0)
        {
            bruh.text = RSC.currentHealth.ToString();
        }
    }
}
