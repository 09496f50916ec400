/*
 * Keeps one persistent holder of the player's choices across scene loads and loads the saved role,
 * chassis and barrel from PlayerPrefs.
 */
using UnityEngine;

public class Playerinfo : MonoBehaviour
{
    public static Playerinfo PI;
    public int role; 
    public int chassis = -1;
    public int barrel;

    public GameObject[] allroles;

    private void OnEnable()
    {
        if (PI == null)
        {
            PI = this;
        }
        else
        {
            if (PI != this)
            {
                // The newer instance wins: the previous holder's whole GameObject is destroyed.
                Destroy(PI.gameObject);
                PI = this;
            }
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("MyChar"))
        {
            role = PlayerPrefs.GetInt("MyChar");
        }
        else
        {
            role = 0;
            PlayerPrefs.SetInt("MyChar", role);
        }

        // With no saved chassis, chassis stays -1 and barrel keeps its default.
        if (PlayerPrefs.HasKey("Chassis"))
        {
            chassis = PlayerPrefs.GetInt("Chassis");
            barrel = PlayerPrefs.GetInt("Barrel");
        }
    }
    
}
