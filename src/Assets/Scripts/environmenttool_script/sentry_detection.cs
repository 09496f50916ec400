/*
 * Tracks enemy avatars inside the sentry's trigger. Each frame it aims the sentry at the nearest
 * one and shoots, or stops shooting when the list is empty. Team is copied from the Sentry_script
 * at Start, replacing the serialized value, and avatars of that team are never added.
 */
using System.Collections.Generic;
using UnityEngine;

public class sentry_detection : MonoBehaviour
{
    [SerializeField]
    private GameObject Sentry;

    [SerializeField]
    private int Team;

    public List<GameObject> Players = new List<GameObject>();

    Sentry_script BR;

    // Start is called before the first frame update
    void Start()
    {
        BR = Sentry.GetComponent<Sentry_script>();
        Team = BR.Team;
    }



    // Update is called once per frame
    void Update()
    {
        if (Players.Count > 0)
        {
            // Squared distances keep the same order as real ones; closest stays 0 unless a later
            // entry beats the running minimum.
            int closest = 0;
            if (Players.Count > 1)
            {
                float min = 0;
                foreach (GameObject x in Players)
                {
                    if (x == null) continue;
                    float dist = Mathf.Abs((x.transform.position - Sentry.transform.position).sqrMagnitude);
                    if (min == 0)
                    {
                        min = dist;
                    }
                    else if (dist < min)
                    {
                        min = dist;
                        closest = Players.IndexOf(x);
                    }
                }
            }

            // A destroyed avatar still in the list compares equal to null; it is removed and the
            // sentry holds fire for that frame.
            if(Players[closest] != null)
            {
                Debug.Log("I spot a player");
                BR.getObject(Players[closest]);
                BR.Shoot(true);
            }
            else
            {
                Players.Remove(Players[closest]);
                BR.Shoot(false);
            }
            Debug.Log(Players.Count);
        }
        else
        {
            BR.Shoot(false);
        }


    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Avatar" && other.gameObject.GetComponent<AvatarCom>().Team != Team)
        {
            Players.Add(other.gameObject);
            // Writes the number of tracked enemies to the entering avatar's game text.
            other.gameObject.GetComponent<AvatarCom>().Gametext.text = Players.Count.ToString();
        }
        
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Avatar" && other.gameObject.GetComponent<AvatarCom>().Team != Team)
        {
            Players.Remove(other.gameObject);
        }
    }
    
}
