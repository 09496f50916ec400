/*
 * Orbits this object around torot at speed degrees per second. rotax picks the axis: 0 is forward,
 * 1 is right and 2 is down.
 */
using UnityEngine;

public class Powerune_Rotation : MonoBehaviour
{
    public GameObject torot;
    public float speed;
    [Range(0, 2)] public int rotax;    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(rotax==0) transform.RotateAround(torot.transform.position,Vector3.forward,speed*Time.deltaTime);
        else if(rotax==1) transform.RotateAround(torot.transform.position,Vector3.right,speed*Time.deltaTime);
        else if(rotax ==2) transform.RotateAround(torot.transform.position,Vector3.down,speed*Time.deltaTime);
    }
}
