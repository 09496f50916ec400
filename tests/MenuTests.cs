/*
 * Exercises the menu scene: role buttons and their chassis and barrel dropdowns, which are saved
 * to PlayerPrefs and Playerinfo. It also covers finding or creating rooms, the delayed start, full
 * rooms, quitting and the chat panel. Rooms are built in the test and added to PhotonServer.Rooms
 * before Start is clicked, so matchmaking meets them as existing rooms. Each test begins from a
 * fresh Menu scene through Host.Start.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void Job01_RoleChassisAndBarrel()
    {
        Host.Start("Menu");
        Assert.Null(Host.Find("Infan1"));
        // Role 1 shows the Infan dropdowns and none of the Hero ones. Selecting 2 and 1 stores
        // Chassis 2 and Barrel 1.
        Do("click Role1");
        Assert.Equal(1, Playerinfo.PI.role);
        Assert.Equal(1, PlayerPrefs.GetInt("MyChar"));
        Assert.NotNull(Host.Find("Infan2"));
        Assert.Null(Host.Find("Hero1"));
        Do("select Infan1 2", "select Infan2 1");
        Assert.Equal(2, PlayerPrefs.GetInt("Chassis"));
        Assert.Equal(1, PlayerPrefs.GetInt("Barrel"));
        Do("click Role3");
        Assert.NotNull(Host.Find("Hero2"));
        Assert.Null(Host.Find("Infan1"));
        // After a trip to the arena and back the role and chassis stay in Playerinfo, and the next
        // start builds the avatar with chassis 2 and barrel 1.
        Do("click Start", "wait 1", "hold Escape 0.02", "click Disconnect", "wait 0.1");
        Assert.Equal("Menu", SceneName);
        Assert.Equal(3, Playerinfo.PI.role);
        Assert.Equal(2, Playerinfo.PI.chassis);
        Do("click Start", "wait 1");
        Assert.Equal(2, Setup.Chassis_type);
        Assert.Equal(1, Setup.Barrel_type);
    }

    [Fact]
    public void Job02_LobbyAndRoom()
    {
        Host.Start("Menu");
        Assert.Equal("Start: [Start]", Show("Start"));
        // With no rooms, Start creates one named Room plus digits. Cancel leaves it and returns to
        // the menu, and the room list ends up empty.
        Do("click Start");
        Assert.Matches("^Room[0-9]+$", PhotonNetwork.CurrentRoom.Name);
        Assert.Null(Host.Find("Start"));
        Do("click Cancel", "wait 1");
        Assert.Equal("Menu", SceneName);
        Assert.False(PhotonNetwork.InRoom);
        Assert.Empty(PhotonServer.Rooms);
        Assert.NotNull(Host.Find("Start"));
        Assert.Null(Host.Find("Cancel"));

        var open = new Room("Room7", new RoomOptions { MaxPlayers = 2 });
        open.Players.Add(new Player(1, "1"));
        PhotonServer.Rooms.Add(open);
        // A room with one player and two slots is joined rather than a new one made; the nickname
        // becomes "2" and shows on the name tag.
        Do("click Start");
        Assert.Same(open, PhotonNetwork.CurrentRoom);
        Assert.Equal("2", PhotonNetwork.NickName);
        Do("wait 1");
        Assert.Equal("NameTag: \"2\"", Show("NameTag"));
    }

    [Fact]
    public void Job02_DelayedStartLoadsTheArenaOnce()
    {
        Host.Start("Menu");
        MultiplayerSettings.multiplayerSetting.delayStart = true;
        var waiting = new Room("Room3", new RoomOptions { MaxPlayers = 4 });
        var other = new Player(1, "1");
        waiting.Players.Add(other);
        PhotonServer.Rooms.Add(waiting);
        // With delayStart on, four seconds with one other player still leave the menu in place.
        Do("click Start", "wait 4");
        Assert.Equal("Menu", SceneName);
        // the other player leaves: alone, the count starts over when somebody comes
        waiting.Players.Remove(other);
        PhotonRoom.room.OnPlayerLeftRoom(other);
        Do("wait 2");
        waiting.Players.Add(other);
        PhotonRoom.room.OnPlayerEnteredRoom(other);
        // The count restarts on re-entry: the arena loads between four and six seconds later, and
        // 2 s after that timeSinceLevelLoad shows no second load.
        Do("wait 4");
        Assert.Equal("Menu", SceneName);
        Do("wait 2");
        Assert.Equal("Arena", SceneName);
        Do("wait 2");
        Assert.True(Time.timeSinceLevelLoad > 2);

        // the master whose join fills the room closes it
        Host.Start("Menu");
        MultiplayerSettings.multiplayerSetting.delayStart = true;
        MultiplayerSettings.multiplayerSetting.maxPlayers = 2;
        var last = new Room("Room4", new RoomOptions { MaxPlayers = 2 });
        last.Players.Add(new Player(1, "1"));
        PhotonServer.Rooms.Add(last);
        Do("click Start");
        // With maxPlayers 2, joining a room that already holds one player fills it, so it is
        // closed.
        Assert.False(last.IsOpen);
    }

    [Fact]
    public void Job02_FullRoomIsPassedAndQuit()
    {
        Host.Start("Menu");
        var full = new Room("Room1", new RoomOptions { MaxPlayers = 1 });
        full.Players.Add(new Player(1, "1"));
        PhotonServer.Rooms.Add(full);
        Do("click Start");
        // A room already at its one-player limit is passed over and a second room is created.
        Assert.NotSame(full, PhotonNetwork.CurrentRoom);
        Assert.Equal(2, PhotonServer.Rooms.Count);
        Do("click Cancel", "click Quit");
        // Quit plays the Start transition and requests quitting.
        Assert.Equal("SceneTransition: played Start", Show("SceneTransition"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job20_ChatPanel()
    {
        Host.Start("Menu");
        // The warning text stays until AppIdChat is set, and clears within a frame.
        Assert.Contains("WARNING", Text("AppIdWarning"));
        Do("click Lobby");
        Assert.Equal("Lobby", Text("ChatText"));
        Get<ChatGui>("ChatGui").Messages["Region"] = new System.Collections.Generic.List<string> { "hi" };
        Do("click Region");
        // A channel's text is its name followed by one message per line.
        Assert.Equal("Region\nhi", Text("ChatText"));
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "id";
        Do("wait 0.02");
        Assert.Equal("", Text("AppIdWarning"));
    }
}
