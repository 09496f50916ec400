using UnityEngine;
using Photon.Pun;

public class Engineer : MonoBehaviour
{
    [SerializeField] private int NumMinerals = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Pickups within one second of the last accepted one are ignored. The pending GetMineral
    /// invoke is the one-second lock.
    /// </summary>
    public void Acquire(int num)
    {   
        if(!IsInvoking("GetMineral")) 
        {
            NumMinerals+=num;
            Invoke("GetMineral",1);
        }
    }

    public int Count()
    {
        return NumMinerals;
    }
    public void Clear()
    {
        NumMinerals = 0;
    }
    void GetMineral() //ends the pause between two pickups
    {
    }


}
