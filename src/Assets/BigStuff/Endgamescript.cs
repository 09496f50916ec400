/*
 * Runs once when the end-game object appears. It finds every object tagged Avatar and writes a
 * game-over notice into the text of the avatar owned on this client. It then waits three seconds
 * and starts each avatar's own EndGame coroutine. Yielding on the nested coroutine delays only
 * this object's later steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;

public class Endgamescript : MonoBehaviour
{   [SerializeField] GameObject[] AllPlayers;
    // Start is called before the first frame update
    IEnumerator Start()
    {   
        AllPlayers = GameObject.FindGameObjectsWithTag("Avatar");
        if(AllPlayers.Length>0){
            for(int i =0;i<AllPlayers.Length;i++)
            {   
                if(AllPlayers[i].GetComponent<PhotonView>().IsMine) AllPlayers[i].GetComponent<AvatarCom>().Gametext.text = "Game over, Disconnecting in a moment.";
            }
          
            // StartCoroutine returns a handle that Start can yield on, so the second loop runs
            // only after the three seconds have passed.
            yield return StartCoroutine(Waitfor3Seconds());       
            Debug.Log("Second for loop with "+AllPlayers.Length);
            for(int i =0;i<=AllPlayers.Length-1;i++)
            {   
                StartCoroutine(AllPlayers[i].GetComponent<AvatarCom>().EndGame());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Waitfor3Seconds()
    {   
        yield return new WaitForSeconds(3f);
    }
}
