/*
 * Holds lobby settings in one persistent instance that other scripts reach through the static
 * field.
 */
using UnityEngine;
using Photon.Pun;

public class MultiplayerSettings : MonoBehaviour
{
    public static MultiplayerSettings multiplayerSetting;
    public bool delayStart;
    public int maxPlayers;
    public int menuScene; // 0 is the index
    public int multiScene;// 1 is the index

    void Awake()
    {
        // The first instance to wake becomes the shared one. Later copies, for example from a
        // reloaded scene, destroy their own object, so the original values survive.
        if(MultiplayerSettings.multiplayerSetting == null)
        {
            MultiplayerSettings.multiplayerSetting = this;
        }else
        {
            if(MultiplayerSettings.multiplayerSetting != this){
                Destroy(this.gameObject);
            }
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
