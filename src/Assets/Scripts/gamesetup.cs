/*
 * A scene-wide holder of spawn points and of team alternation, reached through the static GS, plus
 * a path that disconnects and returns to the menu.
 */
using UnityEngine;
using Photon.Pun;
using System.Collections;
using UnityEngine.SceneManagement;

public class gamesetup : MonoBehaviour
{
    public static gamesetup GS;
    public int teamnum;
    public Transform[] SPP;
    public Transform[] otherSPP;
    public Transform[] otherrails;
    public Transform[] missilo;

    private void OnEnable(){
        // The first enabled instance is kept; later instances do not replace it.
        if(GS == null)
        {
            GS = this;
        }
    }

    public void DC(){
        Debug.Log("Pressable");
        Destroy(PhotonRoom.room.gameObject);
        StartCoroutine(DisconnectLoad());
    }

    /// <summary>
    /// The menu loads only after PhotonNetwork reports it is disconnected, which is checked once
    /// per frame.
    /// </summary>
    IEnumerator DisconnectLoad(){
        PhotonNetwork.Disconnect();
        Cursor.lockState = CursorLockMode.None;
        while (PhotonNetwork.IsConnected){
            yield return null;
        }
        SceneManager.LoadScene(MultiplayerSettings.multiplayerSetting.menuScene);
    }

    public void UTeam()
    {
        // Flips between 1 and 2. Any other value, including 0, becomes 1.
        teamnum = teamnum == 1 ? 2 : 1;
    }

    public int getteam()
    {
        // Returns the team opposite teamnum: 2 for 1, and 1 for any other value.
        if(teamnum == 1){
            return 2;
        }else{
            return 1;
        }
    }
}
