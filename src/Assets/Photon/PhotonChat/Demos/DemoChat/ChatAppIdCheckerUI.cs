using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

/// <summary>
/// Simple UI script to show error, if this demo is used without a valid AppId. Attach to any UI Text.
/// </summary>
[ExecuteInEditMode]
public class ChatAppIdCheckerUI : MonoBehaviour
{
    public Text Description;

    /// <summary>Check PhotonServerSettings for valid AppId.</summary>
    public void Update()
    {
        // Runs every frame, also in edit mode, so the warning appears or clears as soon as the
        // chat AppId setting changes.
        if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
        {
            this.Description.text = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";
        }
        else
        {
            this.Description.text = string.Empty;
        }
    }
}
