using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
   public GameObject Infan1;
   public GameObject Infan2;
   public GameObject Hero1;
   public GameObject Hero2;

   public Dropdown Choice1;
   public Dropdown Choice2;
   // Start is called before the first frame update
   void Start()
   {
       Infan1.SetActive(false);
       Infan2.SetActive(false);
       Hero1.SetActive(false);
       Hero2.SetActive(false);
   }

   //role: 0 is light, 1 is Inf, 2 is HE, 3 is Hero3
   public void OnSelectRole(int rol)
   {   
        // The role is only stored when Playerinfo.PI exists, but the panels below are toggled
        // either way.
        if(Playerinfo.PI != null)
        {
            Playerinfo.PI.role = rol;
            PlayerPrefs.SetInt("MyChar", rol); //0, light, 1: inf, 2: HE, 3: HERO            
        }

        // Hide every dropdown first so only the chosen role's pair stays visible. Roles 0 and 2
        // show none.
        Infan1.SetActive(false);
        Infan2.SetActive(false);
        Hero1.SetActive(false);
        Hero2.SetActive(false);


        //Chasis: inf==0, he==1, hero==2, local for Inf are 0-2, local for hero are 0-1
        //barrel: inf==3, he==4, hero==5, local for Inf and Hero are 1-4
            if(rol == 1)
            { //INF
                Infan1.SetActive(true);
                Infan2.SetActive(true);
                //role 1
            } // local
            
            if(rol == 3)
            { //Hero
                Hero1.SetActive(true);
                Hero2.SetActive(true);
                //role 3
            } // local
    }

    /// <summary>
    /// Uses the same "Chassis" and "Barrel" keys as OnHero, so whichever of the two runs last
    /// decides the saved values.
    /// </summary>
    public void OnInfantry()
    {
        Choice1 = Infan1.GetComponent<Dropdown>();
        Choice2 = Infan2.GetComponent<Dropdown>();

        PlayerPrefs.SetInt("Chassis", Choice1.value);
        PlayerPrefs.SetInt("Barrel", Choice2.value);
    }

    public void OnHero()
    {
        Choice1 = Hero1.GetComponent<Dropdown>();
        Choice2 = Hero2.GetComponent<Dropdown>();

        PlayerPrefs.SetInt("Chassis", Choice1.value);
        PlayerPrefs.SetInt("Barrel", Choice2.value);
    }
}
