using UnityEngine;

public class railspheretextbar : MonoBehaviour
{

    public railspherecombat RSC;
    TextMesh healthText;
    // Start is called before the first frame update
    void Start()
    {
        // Needs railspherecombat on this object or a parent, and a TextMesh on this one.
        RSC = GetComponentInParent<railspherecombat>();
        healthText = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        healthText.text = RSC.currentHealth.ToString();
        // At zero or below, "*_*" replaces the number.
        if (RSC.currentHealth <= 0)
        {
            healthText.text = "*_*";
        }

        else if (RSC.currentHealth > 0)
        {
            healthText.text = RSC.currentHealth.ToString();
        }
    }
}
