/*
 * Grants a player experience on a 12 second timer and raises the avatar's health and weapon heat
 * allowance once the total passes the first threshold. Start reads the role and loadout from
 * AvatarSetup. Passive adds to the total, and Levelup writes the bonuses into AvatarSetup and
 * AvatarCom.
 */
using UnityEngine;
using Photon.Pun;

public class Experience : MonoBehaviour
{
    private PhotonView PV;
    private int exp;
    private AvatarCom AC;
    private AvatarSetup AS;
    private int[] levels = new int[2] { 30, 60 };
    bool infan = true;
    private int[] types;

    // Start is called before the first frame update
    void Start()
    {
        AS = GetComponent<AvatarSetup>();
        AC = GetComponent<AvatarCom>();
        types = new int[2];
        // Role 3 raises the thresholds to 80 and 120 and doubles the passive gain to 4 per tick.
        if (AS.returnchar() == 3)//hero
        {
            levels[0] = 80;
            levels[1] = 120;
            infan = false;
        }
        types[0] = AS.Chassis_type;
        types[1] = AS.Barrel_type;
        InvokeRepeating("Passive", 12f, 12f);
    }

    void Add_exp(int amt)
    {
        exp += amt;
    }
    void Passive()
    {
        int before = exp;
        if (infan)
        {
            exp += 2;
        }
        else
        {
            exp += 4;
        }
        // Levelup is reached only while the total had not yet passed the threshold, so the bonus
        // lands once. An infantry total goes from 30 to 32 on the 16th tick and passes 30, and
        // every later tick starts above 30.
        if (before <= levels[0]) Levelup();
    } 

    void Levelup()
    {
        if (exp > levels[0])
        {
            if (types[0] == 0)
            {
                AS.HP += 50f;
            }
            else if (types[0] == 1)
            {
                AS.HP += 100f;
            }
            else
            {
                AS.HP += 150f;
            }
            if (types[1] == 0)
            {
                AC.cooldownLimit += 125f;
                AC.cooldownPerSecond += 10f;
            }
            else if (types[1] == 1)
            {
                AC.cooldownLimit += 50f;
                AC.cooldownPerSecond += 20f;
            }
            else
            {
                AC.cooldownLimit += 50f;
                AC.cooldownPerSecond += 10f;
                AC.bulletspeed = 50f;
            }

        }
    }
}
