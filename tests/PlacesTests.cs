/*
 * Each test starts a match for one role and moves the avatar onto a spot with Place. It then reads
 * the result from components, UI text and the Show dump. Two of the numbers depend on the role:
 * damage, and which keys do what. The ShootPlate helper and the BlueBase property shorten the base
 * checks. Some steps use P+L, which fills ammo and health and sets double damage.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

// The arena's places: bases, sentries, the power rune, economy, regen, zones.
public class PlacesTests : Play
{
    /// <summary>
    /// Read anew on each use, so every check sees the current health.
    /// </summary>
    static int BlueBase => Get<Base>("BlueBase").basehealth;

    // one shot at a base plate from just in front of it
    static void ShootPlate(string plate, float distance)
    {
        var p = Host.Find(plate).transform.position;
        // The avatar stands 0.1 below plate height, `distance` units toward -z of it, so a
        // straight shot hits the plate.
        Place("PlayerAvatar(Clone)", new Vector3(p.x, p.y - 0.1f, p.z - distance));
        Do("hold Mouse0 0.02", "wait 0.2");
    }

    [Fact]
    public void Job10_BasesAndStations()
    {
        Match(0);
        Do("hold V 0.02");
        // While the blue station stands, the base is invulnerable and a plate hit leaves 5000.
        Assert.Equal("BlueBaseHealth: \"Invulnerable\"", Show("BlueBaseHealth"));
        ShootPlate("BluePlate", 1);
        Assert.Equal(5000, BlueBase);
        Do("hold I 0.02", "wait 0.02");
        Assert.Equal(0, Get<Base>("BlueStation").basehealth);
        Assert.False(Get<Base>("BlueBase").Isinvuln());
        Assert.Equal("BlueBaseHealth: \"5000\"", Show("BlueBaseHealth"));
        ShootPlate("BluePlate", 1);
        Assert.Equal(4990, BlueBase);
        Assert.Equal(("BlueBaseText: \"4990\"", "BlueBaseBar: 4990/5000"), (Show("BlueBaseText"), Show("BlueBaseBar")));

        Match(3);
        Do("hold V 0.02");
        ShootPlate("BlueStationPlate", 2);
        // One artillery shot leaves the station at 1800 and the base still invulnerable.
        Assert.Equal(("BlueStationHealth: \"1800\"", true), (Show("BlueStationHealth"), Get<Base>("BlueBase").Isinvuln()));
        Do("wait 5", "hold P+L 0.02");
        for (int i = 0; i < 5; i++) ShootPlate("BlueStationPlate", 2);
        Assert.Equal(("BlueStationHealth: \"*_*\"", false), (Show("BlueStationHealth"), Get<Base>("BlueBase").Isinvuln()));
        ShootPlate("BluePlate", 2);
        // After the station falls, a top plate hit costs 400 and a bottom plate hit 600.
        Assert.Equal(4600, BlueBase);
        ShootPlate("BlueBottomPlate", 2);
        Assert.Equal(4000, BlueBase);
        // The 42mm round is gone after its hit.
        Assert.DoesNotContain("42mm", Do("show 42mm"));
        // Seven more bottom hits take 4000 down to -200, so the base shows dead and an Endgame
        // object appears.
        for (int i = 0; i < 7; i++) ShootPlate("BlueBottomPlate", 2);
        Assert.Equal("BlueBaseHealth: \"*_*\"", Show("BlueBaseHealth"));
        Assert.NotNull(Host.Find("Endgame(Clone)"));
        Do("wait 2.5");
        // The game-over line comes first; the time-up countdown from 9 follows, and nine seconds
        // later the Menu scene.
        Assert.Equal("Game over, Disconnecting in a moment.", Text("GameText"));
        Do("wait 1.5");
        Assert.Equal("Time up, Blue won. Diconnecting in 9", Text("GameText"));
        Do("wait 9");
        Assert.Equal("Menu", SceneName);
    }

    [Fact]
    public void Job11_Sentries()
    {
        Match(0);
        var sentry = Get<railspherecombat>("BlueSentry");
        float x = sentry.transform.position.x;
        Do("wait 5");
        // The sentry moves along x on its own within five seconds and starts at 600 health.
        Assert.NotEqual(x, sentry.transform.position.x);
        Assert.Equal("BlueSentryHealth: \"600\"", Show("BlueSentryHealth"));
        Do("axis Mouse X 45 0.02");
        Place("PlayerAvatar(Clone)", new Vector3(4, 0, -12));
        Do("wait 0.3");
        // At (4,0,-12), facing 45 degrees, the avatar is hit within 0.3 s.
        Assert.Equal("1", Text("GameText"));
        Assert.True(Com.currentHealth < 200);
        Do("hold P+L+Mouse0 1", "wait 0.2");
        float hurt = sentry.currentHealth;
        Assert.True(hurt < 600);
        Do("wait 0.5");
        // Half a second after the hits, sentry health must be above the hurt value.
        Assert.True(sentry.currentHealth > hurt);
        Do("hold P+L+Mouse0 5");
        Assert.Equal("BlueSentryHealth: \"*_*\"", Show("BlueSentryHealth"));
        x = sentry.transform.position.x;
        Do("wait 3.1");
        // Once the sentry is dead its x no longer changes, and no 17mm rounds are left.
        Assert.Equal(x, sentry.transform.position.x);
        Assert.DoesNotContain("17mm", Do("show 17mm"));

        Match(2);
        Place("PlayerAvatar(Clone)", new Vector3(8, 0, -10));
        Do("wait 1");
        // A drone at (8,0,-10) is not listed by the sentry eye and keeps its full 100 health.
        Assert.Empty(Get<sentry_detection>("BlueSentryEye").Players);
        Assert.Equal(100, Com.currentHealth);
    }

    [Fact]
    public void Job12_PowerRune()
    {
        Match(1);
        var wheel = Get<powerunemain>("RuneWheel");
        Assert.Equal(2, Get<spinbit>("RuneWheel").spinmode);
        // Reading spinbit.a every 0.25 s for five seconds must give exactly two distinct values.
        var signs = Enumerable.Range(0, 20).Select(_ => { Do("wait 0.25"); return Get<spinbit>("RuneWheel").a; }).ToArray();
        Assert.Equal(2, signs.Distinct().Count());
        var green = wheel.powerunes.Single(r => r.GetComponent<MeshRenderer>().material.color == Color.green);
        // Exactly one rune is green, and its arm is red.
        Assert.Equal(Color.red, green.GetComponent<powerune>().myArm.GetComponent<MeshRenderer>().material.color);
        var at = green.transform.position;
        Do("wait 0.1");
        Assert.NotEqual(at, green.transform.position);

        Do("hold V 0.02", "axis Mouse X -45 0.02");
        at = green.transform.position;
        Place("PlayerAvatar(Clone)", new Vector3(at.x + 1, at.y - 0.1f, at.z));
        Do("hold Mouse0 0.02", "wait 0.1");
        // The shot rune turns red and counts as one hit, and exactly one other rune turns green.
        Assert.StartsWith($"{green.name}: red", Show(green.name));
        Assert.Equal(1, wheel.getnumhit());
        Assert.Single(wheel.powerunes, r => r.GetComponent<MeshRenderer>().material.color == Color.green && r != green);

        // another player leaves during the double damage
        var other = PhotonNetwork.Instantiate("PhotonPrefabs/PlayerAvatar", new Vector3(-10, 0, 10), Quaternion.identity);
        // N gives double damage. It outlasts the other avatar's removal and ends between 4.8 and
        // 5.1 s later.
        Do("wait 0.1", "hold N 0.02");
        Assert.True(Com.doubledamage);
        PhotonNetwork.Destroy(other);
        Do("wait 4.8");
        Assert.True(Com.doubledamage);
        Do("wait 0.3");
        Assert.False(Com.doubledamage);
        // After double damage ends, four runes are white and one is green.
        Assert.Equal(4, wheel.powerunes.Count(r => r.GetComponent<MeshRenderer>().material.color == Color.white));
        Assert.Single(wheel.powerunes, r => r.GetComponent<MeshRenderer>().material.color == Color.green);
    }

    [Fact]
    public void Job13_EconomyAndMinerals()
    {
        Match(4);
        var island = Get<topoftheisland>("Island");
        var economy = Get<Economy>("Economy");
        Assert.Equal("Gold: \"200\"", Show("Gold"));
        Do("wait 27");
        // After 27 s the island has dropped five minerals, all lying at height 0.
        Assert.Equal(5, island.Droped.Count);
        Assert.All(island.Droped, m => Assert.Equal(0, m.transform.position.y));
        Place("PlayerAvatar(Clone)", new Vector3(14, 0, 8));
        Do("hold V 0.02", "hold Mouse0 0.02", "wait 0.5");
        int count = 0;
        for (int left = 4; left >= 0; left--)
        {
            // A big mineral counts 4 and a small one 1. Each pass takes the last dropped mineral,
            // and the carried count and the minerals left must match.
            count += island.Droped.Last().GetComponent<Big_mineral>().Big() ? 4 : 1;
            Do("wait 1", "hold U 0.02", "hold U 0.02");
            Assert.Equal((count, left), (Me.GetComponent<Engineer>().Count(), island.Droped.Count));
        }
        // Two big and three small minerals make 11.
        Assert.Equal(4 + 4 + 1 + 1 + 1, count);
        Assert.Equal("\n Press U to get large mineral.", Text("GameText"));
        Assert.DoesNotContain("Mineral", Do("show Mineral"));
        Assert.DoesNotContain("couldn't be called", Log.ToString());

        Place("PlayerAvatar(Clone)", new Vector3(10, 0, 0));
        Do("wait 0.05");
        Assert.Equal(0, Me.GetComponent<Engineer>().Count());
        Do("hold U 0.02");
        // Handing in at (10,0,0) empties the load: 300 for each big and 75 for each small mineral,
        // 200+600+225 = 1025.
        Assert.Equal(200 + 300 + 300 + 3 * 75, economy.Gold);
        Assert.Equal("Gold: \"1025\"", Show("Gold"));
        Do("wait 38");
        Assert.Equal($"Gold: \"{economy.Gold}\"", Show("Gold"));
        // 38 s later 100 more gold has come, and the label follows the field.
        Assert.Equal(1025 + 100, economy.Gold);

        // an infantry at the island picks up nothing
        Match(1);
        Do("wait 27");
        Place("PlayerAvatar(Clone)", new Vector3(14, 0, 8));
        Do("wait 0.1", "hold U 0.02");
        // Role 1 picks nothing up: the carried count stays 0 and five minerals remain.
        Assert.Equal((0, 5), (Me.GetComponent<Engineer>().Count(), Get<topoftheisland>("Island").Droped.Count));
    }

    [Fact]
    public void Gold_ComesEachMinuteAndBuyingSpendsIt()
    {
        Match(1);
        var economy = Get<Economy>("Economy");
        int[] seen = Enumerable.Range(0, 4).Select(_ => { Do("wait 60"); return economy.Gold; }).ToArray();
        // Gold rises by 100 for each of the first three minutes and by 300 in the fourth.
        Assert.Equal(new[] { 300, 400, 500, 800 }, seen);
        economy.Buy(2, 2);
        economy.Buy(1, 3);
        // The two purchases together cost 550, leaving 250.
        Assert.Equal(800 - 150 - 400, economy.Gold);
        Assert.Equal("Gold: \"250\"", Show("Gold"));
    }

    [Fact]
    public void Job14_RegenBase()
    {
        Match(1);
        Do("hold V 0.1");
        // V for 0.1 s leaves 130 health.
        Assert.Equal(130, Com.currentHealth, 1);
        Place("PlayerAvatar(Clone)", new Vector3(-6, 0, 6));
        Do("wait 0.1");
        Assert.Equal("\n Press O for ammo", Get<TextMesh>("RuneTimer").text);
        Do("wait 3.5");
        // At (-6,0,6) the O prompt shows, and health is back to 200 within 3.5 s.
        Assert.Equal(200, Com.currentHealth);
        Do("hold V 0.02", "wait 1");
        Assert.Equal(190, Com.currentHealth);
        int ammo = Com.SetupAmmo;
        Do("hold O 0.02", "wait 4.9");
        Assert.Equal(ammo, Com.SetupAmmo);
        Do("wait 0.2");
        // After O the 500 rounds arrive between 4.9 and 5.1 s later, and gold reads 150.
        Assert.Equal(ammo + 500, Com.SetupAmmo);
        Assert.Equal("Gold: \"150\"", Show("Gold"));
        Place("PlayerAvatar(Clone)", new Vector3(0, 0, 10));
        Do("wait 0.1");
        // Away from the base the prompt is reset to a single space.
        Assert.Equal(" ", Get<TextMesh>("RuneTimer").text);
    }

    [Fact]
    public void Job15_Zones()
    {
        Match(3);
        Do("wait 4", "hold V 0.02");
        Place("PlayerAvatar(Clone)", new Vector3(-14, 0, 4));
        Do("wait 0.05", "hold Mouse0 0.02");
        // An artillery round fired at (-14,0,4) carries 250 damage; 5.1 s away from there it is
        // back to 100.
        Assert.Equal(250, Host.Find("42mm(Clone)").GetComponent<bulletinfo>().AD);
        Place("PlayerAvatar(Clone)", new Vector3(0, 0, 10));
        Do("wait 5.1", "hold Mouse0 0.02");
        Assert.Equal(100, Host.Find("42mm(Clone)").GetComponent<bulletinfo>().AD);

        int ammo = Com.SetupAmmo;
        Place("PlayerAvatar(Clone)", new Vector3(-14, 0, 8));
        Do("wait 0.05");
        // Standing at (-14,0,8) adds 3 ammo within 0.05 s.
        Assert.Equal(ammo + 3, Com.SetupAmmo);
        foreach (var (zone, factor) in new[] { ("FastCooling", 5), ("Cooling", 3) })
        {
            Place("PlayerAvatar(Clone)", Host.Find(zone).transform.position);
            Do("wait 0.05");
            // The two cooling zones raise the base rate of 10 five and three times, and leaving
            // restores 10.
            Assert.Equal(10 * factor, Com.cooldownPerSecond);
            Place("PlayerAvatar(Clone)", new Vector3(0, 0, 10));
            Do("wait 0.05");
            Assert.Equal(10, Com.cooldownPerSecond);
        }
    }

    [Fact]
    public void Job16_EngineerSupport()
    {
        Match(4);
        Do("wait 6");
        var other = PhotonNetwork.Instantiate("PhotonPrefabs/PlayerAvatar", new Vector3(-10, 0, 10), Quaternion.identity);
        other.name = "OtherAvatar";
        Do("wait 4");
        Place(other.name, new Vector3(0, 0, 11.5f));
        Do("wait 0.05");
        // Another avatar 1.5 units from the engineer triggers the bullet prompt. A 42mm flying up
        // from the sphere leaves the prompt unchanged.
        Assert.Equal("Pres U to give bullets", Text("GameText"));
        var shot = (GameObject)Object.Instantiate(Resources.Load("42mm"), Host.Find("EngineeringSphere").transform.position, Quaternion.identity);
        shot.GetComponent<Rigidbody>().velocity = Vector3.up * 20;
        Do("wait 0.2");
        Assert.Equal("Pres U to give bullets", Text("GameText"));
        Do("hold U 0.02");
        // U spawns a cube that is gone within 0.4 s.
        Assert.NotNull(Host.Find("Cube(Clone)"));
        Do("wait 0.4");
        Assert.Null(Host.Find("Cube(Clone)"));
        Place(other.name, new Vector3(-10, 0, 10));
        Do("wait 0.05");
        Assert.Equal("", Text("GameText"));

        Do("hold V 0.05");
        Assert.Equal(460, Com.currentHealth, 1);
        Do("wait 15");
        Assert.Equal(460, Com.currentHealth, 1);
        Do("wait 4.5");
        // From 460, health holds for 15 s, is 480 at 19.5 s and 500 three seconds later.
        Assert.Equal(480, Com.currentHealth, 1);
        Do("wait 3");
        Assert.Equal(500, Com.currentHealth, 1);
    }

    [Fact]
    public void Job17_Experience()
    {
        Match(1);
        Do("wait 191");
        Assert.Equal(200, Setup.HP);
        Do("wait 2");
        // Between 191 and 193 s HP rises from 200 to 250 and cooling doubles to 20; HP then stays
        // at 250.
        Assert.Equal((250, 20), (Setup.HP, Com.cooldownPerSecond));
        Do("wait 24");
        Assert.Equal(250, Setup.HP);
    }

    [Fact]
    public void Job19_HealthbarAndUIManager()
    {
        Match(0);
        Assert.Equal(("UIAmmo: \"0\"", "UIHP: \"200\""), (Show("UIAmmo"), Show("UIHP")));
        var bar = Me.GetComponent<Healthbar>();
        bar.TakeDamage(50);
        Do("wait 0.02");
        // After 50 damage the text shows 150 while the bar still reads 100/100.
        Assert.Equal(("HealthbarText: \"150\"", "HealthbarBar: 100/100"), (Show("HealthbarText"), Show("HealthbarBar")));
        bar.TakeDamage(200);
        Do("wait 0.05");
        Assert.StartsWith("Light(Clone): black", Show("Light(Clone)"));
        Assert.False(Me.GetComponent<camerafollow>().detached);
        var at = Me.transform.position;
        Do("hold W 0.5");
        // 200 more damage kills: the model turns black, the camera stays attached and W does not
        // move the avatar.
        Assert.Equal(at, Me.transform.position);
    }

    [Fact]
    public void Job21_NetworkSettings()
    {
        Match(0);
        // PUN's send and serialization rates are 30 and 15, and the start logs "Yeet".
        Assert.Equal((30, 15), (PhotonNetwork.SendRate, PhotonNetwork.SerializationRate));
        Assert.Contains("Yeet", Log.ToString());
    }
}
