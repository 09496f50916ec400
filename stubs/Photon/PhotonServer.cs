// Stand-in for Photon's cloud (Photon.Realtime and ExitGames.Client.Photon types): an in-process master server
// that holds the open rooms, and the plain data types that travel with it.
using System.Collections.Generic;
using Photon.Pun;

namespace Photon.Realtime
{
    public static class PhotonServer
    {
        public static readonly List<Room> Rooms = new List<Room>();

        // Forgets every room and the local client's connection, for a new run.
        public static void Reset()
        {
            Rooms.Clear();
            PhotonNetwork.targets.Clear();
            PhotonNetwork.CurrentRoom = null;
            PhotonNetwork.IsConnected = false;
            PhotonNetwork.LocalPlayer = new Player(-1, "");
            PhotonNetwork.viewCount = 0;
            PhotonNetwork.PhotonServerSettings = new ServerSettings();
        }
    }

    public class AppSettings { public string AppIdChat = ""; }

    public class Player
    {
        public Player(int actorNumber, string nickName) { ActorNumber = actorNumber; NickName = nickName; }
        public int ActorNumber { get; }
        public string NickName { get; set; }
    }

    public class RoomOptions
    {
        public bool IsVisible = true, IsOpen = true;
        public int MaxPlayers;
    }

    public class Room
    {
        public Room(string name, RoomOptions options) { Name = name; IsOpen = options.IsOpen; IsVisible = options.IsVisible; MaxPlayers = options.MaxPlayers; }
        public string Name { get; }
        public bool IsOpen { get; set; }
        public bool IsVisible { get; set; }
        /// <summary>
        /// MaxPlayers is fixed at creation in this stub, while Photon's Room lets the master client
        /// change it.
        /// </summary>
        public int MaxPlayers { get; }
        public List<Player> Players { get; } = new List<Player>();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
    }
    public interface IOnEventCallback { void OnEvent(ExitGames.Client.Photon.EventData photonEvent); }
}

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public object CustomData;
    }
}
