/*
 * A hit plate of a base that turns colliding projectiles into base damage through the parent
 * Base's TakeDamage.
 */
using UnityEngine;



public class Baseplates : MonoBehaviour
{
    Baseplates BP;
    [SerializeField] private int isBottom;
    // Start is called before the first frame update
    void Start()
    {
        BP = GetComponent<Baseplates>();
    }

    void OnTriggerEnter(Collider other) //used to take damage 
    {   
        Debug.Log("I'm getting hit, time to take damage");
        // The checks run in order and only the first match applies. A moving big bullet on a plate
        // with isBottom 2 deals three times AD. A can moving at 2 or faster deals a flat 1250.
        // Other big bullets deal twice AD, and plain bullets deal AD. The speed checks of 0 or
        // more only require a Rigidbody.
        if(isBottom == 2&&other.tag=="bigbullets"&&other.attachedRigidbody!=null&&other.attachedRigidbody.velocity.magnitude>=1)
        {
            BP.GetComponentInParent<Base>().TakeDamage((other.GetComponent<bulletinfo>().AD)*3);
        }
        else if(other.tag=="mycan"&&other.attachedRigidbody!=null&&other.attachedRigidbody.velocity.magnitude>=2){
            BP.GetComponentInParent<Base>().TakeDamage(1250);
        } 
        else if(other.tag=="bigbullets"&&other.attachedRigidbody!=null&&other.attachedRigidbody.velocity.magnitude>=0)
        {
             BP.GetComponentInParent<Base>().TakeDamage((other.GetComponent<bulletinfo>().AD)*2);
        }
        else if(other.tag=="bullets"&&other.attachedRigidbody!=null&&other.attachedRigidbody.velocity.magnitude>=0)
        {
             BP.GetComponentInParent<Base>().TakeDamage((other.GetComponent<bulletinfo>().AD));
        }
        // Projectiles are destroyed even when no damage branch matched, such as a slow can.
        if(other.tag=="bullets"||other.tag=="bigbullets"||other.tag=="mycan") Destroy(other.gameObject);
    }
}
