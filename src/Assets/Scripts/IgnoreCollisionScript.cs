using UnityEngine;

public class IgnoreCollisionScript : MonoBehaviour
{
    [SerializeField]
    private Collider thisBox;
    // Start is called before the first frame update
    void Start()
    {
        thisBox = GetComponent<Collider>();
        // Turns off collisions between layer 11 and the Default layer for the whole scene, not
        // just this object.
        Physics.IgnoreLayerCollision(11, 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
