// Stand-in for Photon Chat's demo panel (ChatGui): there is no chat server here. It holds messages by channel
// and shows a channel's name and its messages in its Text.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatGui : MonoBehaviour
{
    public Text CurrentChannelText;
    public Dictionary<string, List<string>> Messages = new Dictionary<string, List<string>>();

    public void ShowChannel(string channelName)
    {
        Messages.TryGetValue(channelName, out var messages);
        CurrentChannelText.text = channelName + (messages == null ? "" : "\n" + string.Join("\n", messages));
    }
}
