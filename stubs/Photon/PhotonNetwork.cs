// Stand-in for Photon PUN 2 (Photon.Pun): one local client of the in-process server in PhotonServer.cs.
// Callbacks and RPCs run at once; RPCs reach the local client only (All*, and MasterClient on the master).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    [AttributeUsage(AttributeTargets.Method)] public class PunRPC : Attribute { }

    public class ServerSettings { public AppSettings AppSettings = new AppSettings(); }

    public static class PhotonNetwork
    {
        internal static readonly List<object> targets = new List<object>();
        internal static int viewCount;
        public static ServerSettings PhotonServerSettings = new ServerSettings();
        public static Player LocalPlayer { get; internal set; } = new Player(-1, "");
        public static bool IsConnected { get; internal set; }
        public static Room CurrentRoom { get; internal set; }
        public static bool InRoom => CurrentRoom != null;
        /// <summary>
        /// Any client in a room counts as master here, unlike PUN, where only the room's master
        /// client does.
        /// </summary>
        public static bool IsMasterClient => InRoom;
        public static bool AutomaticallySyncScene { get; set; }
        public static int SendRate { get; set; } = 30;
        public static int SerializationRate { get; set; } = 10;
        /// <summary>
        /// This is local scene time here, unlike PUN, whose PhotonNetwork.Time follows a server
        /// clock shared by all clients.
        /// </summary>
        public static double Time => UnityEngine.Time.time;
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static Player[] PlayerList => InRoom ? CurrentRoom.Players.ToArray() : new Player[0];
        /// <summary>
        /// This is always 0 here, whereas PUN gives the measured round-trip time to the server.
        /// </summary>
        public static int GetPing() => 0;

        public static void AddCallbackTarget(object target) { if (!targets.Contains(target)) targets.Add(target); }
        public static void RemoveCallbackTarget(object target) => targets.Remove(target);
        static void Callback(Action<MonoBehaviourPunCallbacks> call) { foreach (var t in targets.OfType<MonoBehaviourPunCallbacks>().ToList()) call(t); }

        public static bool ConnectUsingSettings()
        {
            IsConnected = true;
            Callback(t => t.OnConnectedToMaster());
            return true;
        }

        public static bool JoinRandomRoom()
        {
            var room = PhotonServer.Rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.Players.Count < r.MaxPlayers));
            if (room == null) { Callback(t => t.OnJoinRandomFailed(32760, "No match found")); return true; }
            Join(room);
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions)
        {
            if (PhotonServer.Rooms.Any(r => r.Name == roomName)) { Callback(t => t.OnCreateRoomFailed(32766, "A game with the specified id already exist.")); return true; }
            var room = new Room(roomName, roomOptions);
            PhotonServer.Rooms.Add(room);
            Join(room);
            return true;
        }

        static void Join(Room room)
        {
            LocalPlayer = new Player(room.Players.Count == 0 ? 1 : room.Players.Max(p => p.ActorNumber) + 1, LocalPlayer.NickName);
            room.Players.Add(LocalPlayer);
            CurrentRoom = room;
            Callback(t => t.OnJoinedRoom());
        }

        /// <summary>
        /// No callback fires here, unlike PUN, which calls OnLeftRoom after leaving.
        /// </summary>
        public static bool LeaveRoom()
        {
            if (!InRoom) return false;
            CurrentRoom.Players.Remove(LocalPlayer);
            if (CurrentRoom.Players.Count == 0) PhotonServer.Rooms.Remove(CurrentRoom);
            CurrentRoom = null;
            LocalPlayer = new Player(-1, LocalPlayer.NickName);
            return true;
        }

        public static void Disconnect()
        {
            LeaveRoom();
            IsConnected = false;
        }

        /// <summary>
        /// Loads the scene locally only, and AutomaticallySyncScene is never read, whereas PUN also
        /// loads it on the other clients when that flag is set.
        /// </summary>
        public static void LoadLevel(int levelNumber) => SceneManager.LoadScene(levelNumber);

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            var prefab = Resources.Load(prefabName) as GameObject;
            if (!InRoom || prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + (InRoom ? ". It is not in Resources." : ". Client should be in a room.")); return null; }
            var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            foreach (var view in go.GetComponentsInChildren<PhotonView>()) view.ViewID = LocalPlayer.ActorNumber * 1000 + ++viewCount % 999;
            return go;
        }

        /// <summary>
        /// Destroys only the local object, with no ownership check, unlike PUN, which removes it on
        /// every client.
        /// </summary>
        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID;
        // views made by PhotonNetwork.Instantiate belong to their maker (ViewID / 1000); scene views to the master client
        public bool IsMine => ViewID / 1000 == 0 ? PhotonNetwork.IsMasterClient : ViewID / 1000 == PhotonNetwork.LocalPlayer.ActorNumber;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool local = target != RpcTarget.Others && target != RpcTarget.OthersBuffered && (target != RpcTarget.MasterClient || PhotonNetwork.IsMasterClient);
            var calls = GetComponents<MonoBehaviour>().SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == methodName && m.IsDefined(typeof(PunRPC)) && m.GetParameters().Length == parameters.Length).Select(m => (b, m))).ToList();
            if (calls.Count == 0) { Debug.LogError($"PhotonView with ID {ViewID} has no (non-static) method \"{methodName}\" marked with the [PunRPC]"); return; }
            if (!local) return;
            foreach (var (b, m) in calls)
            {
                try { m.Invoke(b, parameters); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            }
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour, IInRoomCallbacks
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    public class PhotonStream
    {
        readonly Queue<object> data = new Queue<object>();
        public PhotonStream(bool write) { IsWriting = write; }
        public bool IsWriting { get; }
        public void SendNext(object obj) => data.Enqueue(obj);
        public object ReceiveNext() => data.Dequeue();
    }

    public struct PhotonMessageInfo { }

    public interface IPunObservable { void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info); }
}
