/*
 * Drives whole matches from the menu and checks the arena by role: spawn points and teams,
 * per-role stats and components, the start countdown, shooting with ammo and heat, damage, death
 * and revival, movement and zoom, HUD and pause keys, and the match clock. Each test calls Match,
 * which starts the Menu scene afresh. A test can therefore switch roles part way through without
 * leftovers from the last match. Input goes in as timed commands through Do, and results are read
 * back from scene objects, UI text and the Show dump. Tests run one at a time, since Play turns
 * off xUnit parallel runs and every helper goes through the static Host.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class ArenaTests : Play
{
    [Fact]
    public void Job03_MatchStartAndSpawn()
    {
        // Role 1 spawns at (0,0,10) on team 1 while the game setup holds two teams. A PUN view ID
        // divided by 1000 gives the owning actor number, so equal quotients mean the name tag
        // belongs to the same player as the avatar.
        Match(1);
        Assert.Equal("Arena", SceneName);
        Assert.Equal(new Vector3(0, 0, 10), Me.transform.position);
        Assert.Equal(1, Get<PhotonPlayer>("PhotonNetworkPlayer(Clone)").myTeam);
        Assert.Equal(2, gamesetup.GS.teamnum);
        Assert.Equal(1, Com.Team);
        Assert.Equal("NameTag: \"1\"", Show("NameTag"));
        Assert.Equal(Me.GetComponent<PhotonView>().ViewID / 1000, Get<PhotonView>("NameTag").ViewID / 1000);
        // Role 6 spawns further back at z 14. Role 7 gets no PlayerAvatar at all, only a spectator
        // placed at z -10.
        Match(6);
        Assert.Equal(new Vector3(0, 0, 14), Me.transform.position);
        Match(7);
        Assert.Null(Me);
        Assert.Equal(new Vector3(0, 0, -10), Host.Find("Spectator(Clone)").transform.position);
    }

    /// <summary>
    /// Each row is role, expected HP, ammo and CooldownLimit. Roles 2 and 6 are the ones without
    /// Playermovement, and only role 2 uses layer 11 and Dronemove.
    /// </summary>
    [Theory]
    [InlineData(0, 200, 0, 240)]
    [InlineData(1, 200, 0, 240)]
    [InlineData(2, 100, 500, 240)]
    [InlineData(3, 300, 0, 300)]
    [InlineData(4, 500, 0, 240)]
    [InlineData(5, 150, 0, 240)]
    [InlineData(6, 1000, 10, 240)]
    public void Job04_RoleSetup(int role, float hp, int ammo, int heatLimit)
    {
        Match(role);
        // Comparing one tuple reports all three values in a single failure.
        Assert.Equal((hp, ammo, heatLimit), (Setup.HP, Setup.Ammo, Setup.CooldownLimit));
        Assert.Equal(role == 2 ? 11 : 0, Me.layer);
        Assert.Equal(role == 2, Me.GetComponent<Dronemove>().enabled);
        Assert.Equal(role != 2 && role != 6, Me.GetComponent<Playermovement>().enabled);
        Assert.Equal(role == 3, Me.GetComponent<ArtilleryMode>().enabled);
        Assert.Equal(role == 4, Me.GetComponent<Engineer>().enabled);
        Assert.Equal(role == 4, Host.Find("EngineeringSphere") != null);
        // The avatar's last child is its body model, picked from this table by role; roles 5 and 6
        // both end in "Artillery(Clone)", and role 2 gives "Drone(Clone)".
        Assert.Equal(new[] { "Light", "Infantry", "Drone", "Hero", "Engineer", "Artillery", "Artillery" }[role] + "(Clone)", Me.transform.GetChild(Me.transform.childCount - 1).name);
    }

    [Fact]
    public void Job04_StartCountdown()
    {
        Match(1);
        // GameText is sampled every 0.25 s for 6 s and only changes are kept, so each one-second
        // value is caught at least once and the sequence must run 5 down to 1 and then clear.
        var seen = new List<string> { Text("GameText") };
        for (int i = 0; i < 24; i++)
        {
            Do("wait 0.25");
            if (Text("GameText") != seen.Last()) seen.Add(Text("GameText"));
        }
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "" }, seen);
        Match(7);
        // The spectator gets a CooldownLimit of -1 and no camera following.
        Assert.Equal(-1, Host.Find("Spectator(Clone)").GetComponent<AvatarSetup>().CooldownLimit);
        Assert.False(Host.Find("Spectator(Clone)").GetComponent<camerafollow>().enabled);
    }

    [Fact]
    public void Job05_ShootingAmmoAndHeat()
    {
        Match(1);
        // The four-second wait, on top of the one second inside Match, outlasts the start
        // countdown before firing.
        Do("wait 4", "hold V 0.02");
        Assert.Equal(150, Com.SetupAmmo);
        // Half a second of fire gives 5 or 6 shots. The Ammo label's number must equal the 17mm
        // objects listed by show and the drop in SetupAmmo.
        Do("hold Mouse0 0.5", "wait 0.02");
        int shots = int.Parse(Text("Ammo"));
        Assert.InRange(shots, 5, 6);
        Assert.Equal(shots, Do("show 17mm").Split('\n').Count(l => l.StartsWith("17mm")));
        Assert.Equal(150 - shots, Com.SetupAmmo);
        var heat = Com.cooldownLimit;
        // Each shot adds 10 heat. The range allows one shot's worth already cooled, e.g. 6 shots
        // give 50 to 60.
        Assert.InRange(heat, shots * 10 - 10, shots * 10);
        Do("wait 1");
        // One second of cooling takes off exactly 10, the default cooldownPerSecond also checked
        // in Job15.
        Assert.Equal(heat - 10, Com.cooldownLimit);

        // another player's light avatar fires from its two barrels in turn on this client
        Playerinfo.PI.role = 0;
        // This second avatar is created while role 0 is set, and role goes back to 1 only after
        // its four-second wait.
        var light = PhotonNetwork.Instantiate("PhotonPrefabs/PlayerAvatar", new Vector3(-10, 0, 10), Quaternion.identity);
        Do("wait 4");
        Playerinfo.PI.role = 1;
        light.GetComponent<PhotonView>().RPC("Shoot", RpcTarget.All);
        light.GetComponent<PhotonView>().RPC("Shoot", RpcTarget.All);
        // Two Shoot calls must leave bullets at two distinct x values near the avatar at x -10,
        // one per barrel.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("bullets").Select(b => b.transform.position.x).Where(x => x < -5).Distinct().Count());

        Match(3);
        Do("wait 4", "hold V 0.02", "hold Mouse0 0.02");
        Assert.Contains("42mm(Clone)", Do("show 42mm"));
        // A single role 3 round costs one ammo (150 to 149) and adds 100 heat at once.
        Assert.Equal((149, 100f), (Com.SetupAmmo, Com.cooldownLimit));

        Match(2);
        Do("wait 4", "hold Space 0.02");
        // Role 2 fires with Space instead of Mouse0, spending one of its 500 rounds.
        Assert.Equal(499, Com.SetupAmmo);
        Assert.Contains("17mm(Clone)", Do("show 17mm"));

        Match(6);
        // Role 6 fires a missile without waiting out the countdown.
        Do("hold Mouse0 0.02");
        Assert.Contains("MIsil(Clone)", Do("show MIsil"));
    }

    [Fact]
    public void Heat_CoolsOverheatHurtsAndIsCapped()
    {
        Match(0);
        Do("wait 4", "hold V 0.02");
        // Role 0 has a 240 limit; 2.8 s of fire pushes heat to 241..260, just past it.
        Do("hold Mouse0 2.8");
        Assert.InRange(Com.cooldownLimit, 241, 260);
        Do("wait 0.2");
        // While over the limit, health sinks below the 190 left after the V press.
        Assert.True(Com.currentHealth < 180);
        Com.cooldownLimit = 600;
        double before = Com.currentHealth;
        Do("wait 0.02");
        Assert.Equal(480, Com.cooldownLimit);
        // Heat set to 600 is cut to 480, twice the 240 limit, within one frame. Health loses the
        // excess scaled by 200/250: (600-480)/250*200 = 96.
        Assert.Equal(before - (600 - 480) / 250f * 200, Com.currentHealth, 1);
        Com.cooldownLimit = 5;
        Do("wait 1");
        // Starting from 5, a full second of cooling stops at 0 rather than going to -5.
        Assert.Equal(0, Com.cooldownLimit);
    }

    [Fact]
    public void Job06_DamageDeathAndRevival()
    {
        Match(1);
        Do("hold V 0.02");
        // Standing at (8,0,-9) for 0.2 s logs "Hit." and costs health, and a Damage overlay
        // appears; back at spawn it goes within 0.4 s.
        Place("PlayerAvatar(Clone)", new Vector3(8, 0, -9));
        Do("wait 0.2");
        Assert.Contains("Hit.", Log.ToString());
        Assert.True(Com.currentHealth < 190);
        Assert.NotNull(Host.Find("Damage"));
        Place("PlayerAvatar(Clone)", new Vector3(0, 0, 10));
        Do("wait 0.4");
        Assert.Null(Host.Find("Damage"));
        Assert.False(Com.ded);
        Do("hold V 0.4");
        Assert.True(Com.ded);
        // Death turns the body black, and W leaves the position at spawn.
        Assert.StartsWith("Infantry(Clone): black", Show("Infantry(Clone)"));
        Do("hold W 0.5");
        Assert.Equal(new Vector3(0, 0, 10), Me.transform.position);
        // After 4.4 s more the avatar is alive again with HP back at 200 and can fire. It moves
        // forward only after a further five-second wait.
        Do("wait 4.4");
        Assert.False(Com.ded);
        Assert.Equal(200, Setup.HP);
        Do("hold Mouse0 0.1");
        Assert.Contains("17mm(Clone)", Do("show 17mm"));
        Do("wait 5", "hold W 0.5");
        Assert.True(Me.transform.position.z > 10);
        var at = Me.transform.position;
        // After a second death W no longer moves the avatar, so the position stays where it was.
        Do("hold V 0.4", "hold W 0.5");
        Assert.Equal(at, Me.transform.position);

        // another player's blue avatar flashes on this client and turns blue again
        var other = PhotonNetwork.Instantiate("PhotonPrefabs/PlayerAvatar", new Vector3(0, 0, -10), Quaternion.identity);
        Do("wait 0.1");
        var view = other.GetComponent<PhotonView>();
        // Adding 1000 moves the view to the next actor number, so this avatar counts as another
        // player's. Turnred followed by Turnwhite must leave its body blue.
        view.ViewID += 1000;
        view.RPC("Turnred", RpcTarget.All);
        view.RPC("Turnwhite", RpcTarget.All);
        Assert.Equal(Color.blue, other.transform.GetChild(other.transform.childCount - 1).GetComponent<MeshRenderer>().sharedMaterial.color);
    }

    [Fact]
    public void Job07_MovingAndLooking()
    {
        Match(1);
        // Walking covers 2 units a second, sprinting with LeftShift 4 (z 12 to 16), and D strafes
        // 2 units.
        Do("hold W 1");
        Assert.InRange(Me.transform.position.z, 11.9f, 12.1f);
        Do("hold W+LeftShift 1");
        Assert.InRange(Me.transform.position.z, 15.9f, 16.1f);
        Do("hold D 1");
        Assert.InRange(Me.transform.position.x, 1.9f, 2.1f);
        Do("axis Mouse X 1.5 0.5", "axis Mouse Y -1 0.25");
        // Mouse X 1.5 for 0.5 s turns the avatar to yaw 90, and Mouse Y -1 for 0.25 s pitches it
        // to 30.
        Assert.Equal(new Vector3(-30, 90, 0).y, Me.transform.eulerAngles.y, 1);
        Assert.Equal(30, Me.transform.eulerAngles.x, 1);
        // Each right click narrows the zoom field of view, 15 then 10 then 7.5, with a scope
        // shown; the fourth click removes the scope.
        foreach (var fov in new[] { "15", "10", "7.5" })
        {
            Do("hold Mouse1 0.02");
            Assert.Equal("ZoomView: fov " + fov, Show("ZoomView"));
            Assert.NotNull(Host.Find("Scope"));
        }
        Do("hold Mouse1 0.02");
        Assert.Null(Host.Find("Scope"));

        Match(2);
        // The drone rises to height 1 in a second with Q; two seconds of E bring it to 0 and no
        // lower.
        Do("hold Q 1");
        Assert.Equal(1, Me.transform.position.y, 1);
        Do("hold E 2");
        Assert.Equal(0, Me.transform.position.y);

        Match(3);
        // After the first G press, W leaves the artillery at spawn and RightArrow turns it 6
        // degrees in a second. A second G lets W move it again.
        Do("hold G 0.02", "hold W 0.5", "hold RightArrow 1");
        Assert.Equal(new Vector3(0, 0, 10), Me.transform.position);
        Assert.Equal(6, Me.transform.eulerAngles.y, 1);
        Do("hold G 0.02", "hold W 0.5");
        Assert.True(Me.transform.position.z > 10);
    }

    [Fact]
    public void Job08_HudPauseLeavingAndKeys()
    {
        Match(0);
        Do("hold V 0.02", "wait 0.02");
        // After one V press the HUD shows HP 190 of 200, heat 0, and the Info pitch line over 150
        // ammo.
        Assert.Equal(("190", "HPBar: 190/200", "0", "Pitch: 360.00\n150"), (Text("HP"), Show("HPBar").Split('\n')[0], Text("Heat"), Text("Info")));
        Do("hold Escape 0.02");
        Assert.NotNull(Host.Find("Pause"));
        Do("hold Escape 0.02");
        Assert.Null(Host.Find("Pause"));
        Do("hold P+L 0.02", "wait 0.02");
        // P and L together give 1000 ammo, full health and double damage.
        Assert.Equal((1000, 200.0, true), (Com.SetupAmmo, Com.currentHealth, Com.doubledamage));
        var clock = Text("Clock");
        Do("wait 2");
        Assert.Equal(clock, Text("Clock"));
        var avatar = Me;
        // Both brackets together replace the avatar with a new one in the same Arena scene; a
        // second later the clock reads 423.
        Do("hold LeftBracket+RightBracket 0.02", "wait 0.1");
        Assert.True(avatar == null);
        Assert.NotNull(Me);
        Assert.Equal("Arena", SceneName);
        Do("wait 1");
        Assert.Equal("423", Text("Clock"));
        // Escape then Disconnect leaves the room and returns to the Menu scene.
        Do("hold Escape 0.02", "click Disconnect", "wait 0.1");
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal("Menu", SceneName);
    }

    [Fact]
    public void Job09_MatchClockAndEndOfTime()
    {
        Match(1);
        // The grand clock starts at 5 in red, then shows 180 and later 419 at the times checked
        // here; the Clock label reads 422 after two seconds.
        Assert.Equal("GrandClock: \"5\" red", Show("GrandClock"));
        Do("wait 2");
        Assert.Equal("422", Text("Clock"));
        Do("wait 3");
        Assert.Equal("GrandClock: \"180\"", Show("GrandClock"));
        Do("wait 180.5");
        Assert.Equal("GrandClock: \"419\"", Show("GrandClock"));
        Do("wait 239.5");
        // Once time is up the message counts down from 9; 1.1 s after it shows 2 the Menu scene is
        // loaded without a quit request.
        Assert.Equal("Time up, Blue won. Diconnecting in 9", Text("GameText"));
        Do("wait 7");
        Assert.Equal("Time up, Blue won. Diconnecting in 2", Text("GameText"));
        Do("wait 1.1");
        Assert.Equal("Menu", SceneName);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void Job09_LeavingTheGrandtimerAreaQuits()
    {
        Match(1);
        Place("PlayerAvatar(Clone)", new Vector3(-20, 0, -4));
        Do("wait 0.1");
        // Inside the Grandtimer area only this avatar is listed; at z 0 it is outside, and that
        // requests quitting.
        Assert.Same(Me, Get<Grandtimer>("Grandtimer").Players.Single());
        Assert.False(Engine.QuitRequested);
        Place("PlayerAvatar(Clone)", new Vector3(-20, 0, 0));
        Do("wait 0.1");
        Assert.True(Engine.QuitRequested);
    }
}
