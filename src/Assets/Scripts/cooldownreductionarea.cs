/*
 * A trigger zone whose state picks what happens to avatars entering it. State 1 marks artillery
 * avatars as in the zone. State 2 clears the runic timer text and gives 3 ammo to avatars within 3
 * units, except role 4. States 3 and 4 speed up cooldowns five- or threefold. OnTriggerExit undoes
 * the multipliers and the zone flag, so each entry must be matched by an exit for
 * cooldownPerSecond to get back to its old value.
 */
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
            // Any object tagged Avatar is expected to carry AvatarCom here.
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

                    // The sphere is centred on the zone, not on the entering avatar, so every
                    // avatar nearby is stocked again on each entry.
                    Collider[] nearby = Physics.OverlapSphere(transform.position, 3f);
                    foreach(Collider near in nearby)
                    {
                        if (near.GetComponent<AvatarCom>() != null)
                        {
                            if (near.GetComponent<AvatarCom>().myrole() != 4)
                            {
                                near.GetComponent<AvatarCom>().stockAmmo(3);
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
