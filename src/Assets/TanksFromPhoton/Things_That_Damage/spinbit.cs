/*
 * Spins this object about its right axis, turning the other way when FrontorBack is false. Mode 1
 * stays still and mode 2 turns at 50 degrees per second. Mode 3 varies the rate with a sine wave
 * whose sign flips each whole second.
 */
using UnityEngine;


public class spinbit : MonoBehaviour
{
    public float move=15;
    public bool complexMove;
    public float t;
    public int a=0;
    public int spinmode = 3;
    public bool FrontorBack;
    // Update is called once per frame
    void Update()
    {   
        t = Time.time;
        // a is 1 in even seconds and -1 in odd seconds.
        if((int)t%2==0) a = 1;
        else a =-1;
        switch(spinmode)
        {
            case 1:
            break;
            case 2:
            if(FrontorBack) transform.Rotate(Vector3.right, 50 * Time.deltaTime);
            else transform.Rotate(-Vector3.right, 50 * Time.deltaTime);
            break;
            case 3:
            // move ranges over 1.305 plus or minus 0.785, from 0.52 to 2.09. Multiplied by 20π,
            // that gives about 33 to 131 degrees per second.
            move = (0.785f*a) * Mathf.Sin(1.884f*t) + 1.305f;
            if(FrontorBack) transform.Rotate(Vector3.right, move*Time.deltaTime*10*Mathf.PI*2);
            else transform.Rotate(-Vector3.right, move*Time.deltaTime*10*Mathf.PI*2);
            break;
        }
    }
}
