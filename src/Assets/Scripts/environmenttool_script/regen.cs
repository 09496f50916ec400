/*
 * A regeneration zone. Each avatar that enters gets its own healing coroutine, stored by collider,
 * so entering again restarts it and leaving stops it. Avatars of role 1 or 5 standing inside can
 * press O to restock 500 ammo after five seconds, paid through Economy. A single filled flag
 * allows one restock until some avatar enters again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class regen : MonoBehaviour
{
    private bool filled = false;
    public Economy ES;
    private Dictionary<Collider, Coroutine> healing = new Dictionary<Collider, Coroutine>();
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Avatar")
        {
            Debug.Log(other.tag);
            Coroutine previous;
            if (healing.TryGetValue(other, out previous) && previous != null)
                StopCoroutine(previous);
            healing[other] = StartCoroutine(Healwait(other));
            filled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Coroutine running;
        if (healing.TryGetValue(other, out running))
        {
            if (running != null)
                StopCoroutine(running);
            healing.Remove(other);
        }
        if (other.GetComponent<AvatarCom>() != null)
            other.GetComponent<AvatarCom>().closetoregen(false);

    }

    private void OnTriggerStay(Collider other)
    {
        if(other.GetComponent<AvatarSetup>() == null)
        {
            return;
        }


        other.GetComponent<AvatarCom>().closetoregen(true); 
        // Needs more than 50 gold at the moment of the key press; the purchase itself happens only
        // after the wait in StockWait.
        if ((other.GetComponent<AvatarSetup>().returnchar() == 1 || other.GetComponent<AvatarSetup>().returnchar() == 5) && Input.GetKeyDown(KeyCode.O) && filled == false && ES.Gold > 50)
        {
            StartCoroutine(StockWait(other));
            filled = true;
        }
    }

    IEnumerator Healwait(Collider other)
    {
        while(other.GetComponent<AvatarCom>().currentHealth < other.GetComponent<AvatarSetup>().HP)
        {
            // Each tick adds 5% of max HP every half second: at HP 200 that is 10 per tick, so
            // healing from 100 to 200 takes ten ticks, or five seconds.
            other.GetComponent<AvatarCom>().currentHealth += other.GetComponent<AvatarSetup>().HP * .05f;
            yield return new WaitForSeconds(.5f);
        }
    }

    IEnumerator StockWait(Collider other)
    {
        yield return new WaitForSeconds(5);
        ES.Buy(1, 1);
        other.GetComponent<AvatarCom>().stockAmmo(500);
        Debug.Log("Done");
    }
}
