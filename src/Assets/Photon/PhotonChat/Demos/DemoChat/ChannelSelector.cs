/*
 * Keeps a channel name, shows it in the Text found among its children, and on click asks the first
 * ChatGui found in the scene to show that channel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ChannelSelector : MonoBehaviour, IPointerClickHandler
{
    public string Channel;
    
    


    public void SetChannel(string channel)
    {
        Channel = channel;
        Text t = GetComponentInChildren<Text>();
        t.text = Channel;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ChatGui chatGui = FindObjectOfType<ChatGui>();
        chatGui.ShowChannel(Channel);
    }
}
