using UnityEngine;

public class cooldownreductionarea : MonoBehaviour
{
    [SerializeField]
    private int Team;
    public AvatarCom AS;
    public int state;
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Avatar")
        {
            AS = other.GetComponent<AvatarCom>();
            switch(state)
            {
                case 1:
                    if (other.GetComponent<ArtilleryMode>() != null)
                    {
                        other.GetComponent<ArtilleryMode>().inZone = true;
                    }
                    break;
                case 2:
                    AS.runicTimer.text = "";

                    Collider[] position = Physics.OverlapSphere(transform.position, 3f);
                    foreach(Collider other3 in position)
                    {
                        if (other3.GetComponent<AvatarCom>() != null)
                        {
                            if (other3.GetComponent<AvatarCom>().myrole() != 4)
                            {
                                other3.GetComponent<AvatarCom>().stockAmmo(3);
                            }
                        } 
                    }
                    break;
                case 3:
                    AS.cooldownPerSecond *= 5;
                    break;
                case 4:
                    AS.cooldownPerSecond *= 3;
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Avatar")
        {
            if (state == 3)
                other.GetComponent<AvatarCom>().cooldownPerSecond /= 5;
            else if (state == 4)
                other.GetComponent<AvatarCom>().cooldownPerSecond /= 3;
            if (other.GetComponent<AvatarCom>().runicTimer != null)
                other.GetComponent<AvatarCom>().runicTimer.text = "";
            if (other.GetComponent<ArtilleryMode>() != null)
                other.GetComponent<ArtilleryMode>().inZone = false;
        }
    }
}
