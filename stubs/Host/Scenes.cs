// Stand-in for the game's Unity scenes and prefabs, which are not part of the scripts: each is built in code from the
// game's own classes, wired as their fields and lookups need. Art is blank: plain materials and no meshes.
using System;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    static GameObject[] roles;

    public static void Register()
    {
        roles = new[] { "Light", "Infantry", "Drone", "Hero", "Engineer", "Artillery", "Tank" }
            .Select(n => Engine.Asset(() => Paint(Obj(n), Color.gray).gameObject)).ToArray();
        // The order of the AddScene calls sets the build indexes that SceneManager.LoadScene(int)
        // uses, which in Unity come from the build settings; the menuScene and multiScene values
        // given to MultiplayerSettings depend on this order.
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Arena", Arena);
        Engine.AddScene("Tutorial", Tutorial);
        Engine.AddPrefab("17mm", () => Bullet("17mm", "bullets", 0.02f));
        Engine.AddPrefab("42mm", () => Bullet("42mm", "bigbullets", 0.05f));
        Engine.AddPrefab("MIsil", () =>
        {
            var m = Obj("MIsil");
            Add<Rigidbody>(m);
            Add<BoxCollider>(m, ("size", new Vector3(0.2f, 0.2f, 0.2f)));
            Add<MissileBehaviour>(m);
            return m;
        });
        Engine.AddPrefab("PhotonPrefabs/PhotonNetworkPlayer", () =>
        {
            var p = Obj("PhotonNetworkPlayer");
            Add<PhotonView>(p);
            Add<PhotonPlayer>(p);
            return p;
        });
        Engine.AddPrefab("PhotonPrefabs/PlayerAvatar", () => Avatar("PlayerAvatar"));
        Engine.AddPrefab("PhotonPrefabs/Spectator", () => Avatar("Spectator"));
        Engine.AddPrefab("Endgame", () =>
        {
            var e = Obj("Endgame");
            Add<PhotonView>(e);
            Add<Endgamescript>(e);
            return e;
        });
        Engine.AddPrefab("Cube", () =>
        {
            var c = Trigger(Obj("Cube"), 1);
            Add<PhotonView>(c);
            Add<cooldownreductionarea>(c, ("state", 2));
            return c;
        });
    }

    // build index 0
    static void Menu()
    {
        Add<MultiplayerSettings>(Obj("MultiplayerSettings"), ("delayStart", false), ("maxPlayers", 10), ("menuScene", 0), ("multiScene", 1));
        Add<Playerinfo>(Obj("Playerinfo"), ("allroles", roles));
        var menu = Add<MenuController>(Obj("MenuController"));
        for (int n = 0; n < 8; n++) { int role = n; Button("Role" + n, menu.transform, () => menu.OnSelectRole(role)); }
        foreach (var name in new[] { "Infan1", "Infan2", "Hero1", "Hero2" })
        {
            var d = Add<Dropdown>(Obj(name, 0, 0, 0, menu.transform));
            d.onValueChanged.AddListener(_ => { if (name.StartsWith("Infan")) menu.OnInfantry(); else menu.OnHero(); });
            Set(menu, name, d.gameObject);
        }
        var lobby = Obj("PhotonLobby");
        var start = Button("Start", lobby.transform, null);
        var cancel = Button("Cancel", lobby.transform, null);
        cancel.gameObject.SetActive(false);
        var photonLobby = Add<PhotonLobby>(lobby, ("optionalstartbutton", start.gameObject), ("optionalcancelbutton", cancel.gameObject));
        start.onClick.AddListener(photonLobby.OnStatrclick);
        cancel.onClick.AddListener(photonLobby.OnCancel);
        var room = Obj("PhotonRoom");
        Add<PhotonView>(room);
        var transition = Obj("SceneTransition", 0, 0, 0, room.transform);
        Add<SceneTransition>(transition, ("transition", Add<Animator>(transition)));
        var photonRoom = Add<PhotonRoom>(room, ("ST", transition), ("startingTime", 5f));
        Button("Quit", null, photonRoom.OnQuit);
        var chat = Obj("ChatGui");
        Add<ChatGui>(chat, ("CurrentChannelText", Label("ChatText", chat.transform)));
        foreach (var channel in new[] { "Region", "Lobby" })
        {
            var selector = Button(channel, chat.transform, null);
            Label(channel + "Label", selector.transform);
            Add<ChannelSelector>(selector.gameObject).SetChannel(channel);
        }
        var warning = Label("AppIdWarning", null);
        Add<ChatAppIdCheckerUI>(warning.gameObject, ("Description", warning));
    }

    // build index 1: team 1 (red) plays at z > -1.49, team 2 (blue) below
    static void Arena()
    {
        Transform Point(string name, float x, float z) => Obj(name, x, 0, z).transform;
        Add<gamesetup>(Obj("gamesetup"), ("teamnum", 1), ("otherrails", new Transform[0]),
            ("otherSPP", new[] { Point("RedSpawn", 0, 10), Point("RedDroneSpawn", 2, 10) }),
            ("SPP", new[] { Point("BlueSpawn", 0, -10), Point("BlueDroneSpawn", 2, -10) }),
            ("missilo", new[] { Point("RedMissilo", 0, 14), Point("BlueMissilo", 0, -14) }));
        var timer = Trigger(Obj("Grandtimer", -20, 0, -4), 4);
        Add<PhotonView>(timer);
        Add<Grandtimer>(timer, ("cc", Add<TextMesh>(Obj("GrandClock", -20, 3, -4, timer.transform))));
        Add<IgnoreCollisionScript>(Obj("IgnoreCollisionScript"));
        Add<ontriggerenter>(Trigger(Obj("ArenaArea"), 60));
        foreach (var (team, z) in new[] { ("Red", 25f), ("Blue", -25f) })
        {
            var b = Obj(team + "Base", 0, 0, z);
            Add<PhotonView>(b);
            var main = Add<Base>(b, ("UIHealthbar", Add<Slider>(Obj(team + "BaseBar"), ("maxValue", 5000f))), ("UIHealthtext", Label(team + "BaseText", null)));
            Add<Baseplates>(Trigger(Obj(team + "Plate", -1, 1.5f, z, b.transform), 1));
            Add<Baseplates>(Trigger(Obj(team + "BottomPlate", 1, 1.5f, z, b.transform), 1), ("isBottom", 2));
            var health = Obj(team + "BaseHealth", 0, 3, z, b.transform);
            Add<TextMesh>(health);
            Add<Basehealthbar>(health, ("Besa", main));
            var station = Obj(team + "Station", 5, 0, z);
            Add<PhotonView>(station);
            var power = Add<Base>(station, ("IStation", true), ("myBase", main));
            Add<Baseplates>(Trigger(Obj(team + "StationPlate", 5, 1.5f, z, station.transform), 1));
            var label = Obj(team + "StationHealth", 5, 3, z, station.transform);
            Add<TextMesh>(label);
            Add<Basehealthbar>(label, ("Besa", power));
        }
        foreach (var (team, number, z) in new[] { ("Red", 1, 12f), ("Blue", 2, -12f) })
        {
            var s = Obj(team + "Sentry", 8, 0, z);
            Add<PhotonView>(s);
            Add<BoxCollider>(s, ("size", new Vector3(0.5f, 0.5f, 0.5f)));
            var bar = Obj(team + "SentryHealth", 8, 1, z, s.transform);
            Add<railspherecombat>(s, ("Sentry", s), ("displayHealth", Add<TextMesh>(bar)));
            Add<railspheretextbar>(bar);
            Add<Sentry_script>(s, ("a", new Vector3(6, 0, z)), ("b", new Vector3(10, 0, z)), ("Team", number),
                ("bulletorg", Obj(team + "SentryGun", 8, 0, z, s.transform).transform));
            var eye = Obj(team + "SentryEye", 8, 0, z, s.transform);
            Add<SphereCollider>(eye, ("isTrigger", true), ("radius", 6f));
            Add<sentry_detection>(eye, ("Sentry", s));
        }
        var wheel = Obj("RuneWheel", -10, 3, 0);
        Add<PhotonView>(wheel);
        Add<spinbit>(wheel, ("FrontorBack", true));
        var runes = Enumerable.Range(0, 5).Select(k =>
        {
            float y = 3 + 1.5f * (float)Math.Cos(k * 1.2566), z = 1.5f * (float)Math.Sin(k * 1.2566);
            var r = Paint(Trigger(Obj("Rune" + k, -10, y, z, wheel.transform), 0.6f), Color.white).gameObject;
            Add<PhotonView>(r);
            var arm = Obj("Arm" + k, -10, (y + 3) / 2, z / 2, r.transform);
            Paint(arm, Color.white);
            Add<ArmColourScript>(arm);
            Add<powerune>(r, ("myArm", arm), ("ID", k));
            return r;
        }).ToArray();
        Add<powerunemain>(wheel, ("powerunes", runes), ("fronback", true));
        Add<Powerune_Rotation>(Obj("RuneOrbit", -10, 3, 2), ("torot", wheel), ("speed", 30f));
        var economy = Trigger(Obj("Economy", 10, 0, 0), 3);
        Add<PhotonView>(economy);
        var es = Add<Economy>(economy, ("EconText", Add<TextMesh>(Obj("Gold", 10, 2, 0, economy.transform))));
        Add<regen>(Trigger(Obj("Regen", -6, 0, 6), 3), ("ES", es));
        foreach (var (name, state) in new[] { ("ArtilleryZone", 1), ("SupplyZone", 2), ("FastCooling", 3), ("Cooling", 4) })
            Add<cooldownreductionarea>(Trigger(Obj(name, -14, 0, 4 * state), 3), ("state", state));
        var island = Trigger(Obj("Island", 14, 0, 8), 4);
        Add<PhotonView>(island);
        var minerals = Enumerable.Range(0, 5).Select(k =>
        {
            var m = Obj("Mineral" + k, 14, 3, 7 + k * 0.5f);
            Add<Rigidbody>(m);
            Add<BoxCollider>(m, ("size", new Vector3(0.3f, 0.3f, 0.3f)));
            Add<PhotonView>(m);
            Add<Big_mineral>(m, ("big", k < 2));
            return m;
        }).ToArray();
        Add<topoftheisland>(island, ("Minerals", minerals));
    }

    // build index 2: the player stands a metre above the ground
    static void Tutorial()
    {
        Add<Playerinfo>(Obj("Playerinfo"), ("allroles", roles));
        var l = Obj("TargetPracticeRound");
        var star = Obj("Star", 0, 0, 0, l.transform);
        var practice = Add<TargetPracticeRound>(l, ("Star", star), ("Timer", Label("Timer", l.transform)));
        Button("Start", star.transform, practice.StartGame);
        for (int k = 0; k < 3; k++) Add<targetpractice>(Paint(Trigger(Obj("Box" + k), 1), Color.white).gameObject, ("ragne", 5), ("lul", practice));
        var player = Obj("Player", 0, 1, -10);
        var body = Add<Rigidbody>(player, ("useGravity", false));
        var camera = Add<Camera>(Obj("Camera", 0, 1.5f, -10));
        Add<camerafollow>(camera.gameObject, ("target", player.transform), ("offset", new Vector3(0, 0.5f, 0)));
        var pause = Obj("Pause", 0, 0, 0, player.transform);
        pause.SetActive(false);
        Add<Bullets>(player, ("bulletspeed", 20f), ("attackspeed", 10f), ("bulletsource", camera), ("lul", practice),
            ("slider", Add<Slider>(Obj("HeatBar", 0, 0, 0, player.transform), ("maxValue", 240f))));
        Add<Missiles>(player, ("bulletsource", camera));
        Add<moving>(player, ("rb", body), ("muti", 7200f), ("Camdirect", camera), ("pauseUI", pause));
        Add<BoxCollider>(Obj("Wall", 0, 0, 12), ("size", new Vector3(40, 40, 1)));
    }

    static GameObject Bullet(string name, string tag, float size)
    {
        var b = Trigger(Obj(name, 0, 0, 0, null, tag), size);
        Add<Rigidbody>(b, ("useGravity", false));
        Add<bulletinfo>(b);
        return b;
    }

    static GameObject Avatar(string name)
    {
        var a = Obj(name, 0, 0, 0, null, "Avatar");
        var t = a.transform;
        Add<PhotonView>(a);
        Add<CharacterController>(a, ("radius", 0.3f), ("height", 1f));
        var view = Obj("PlayerView", 0, 0.3f, 0, t);
        var scope = Obj("Scope", 0, 0.3f, 0, view.transform);
        Text Hud(string n) => Label(n, t);
        Slider Bar(string n, float max) => Add<Slider>(Obj(n, 0, 0, 0, t), ("maxValue", max));
        var pause = Obj("Pause", 0, 0, 0, t);
        var damage = Obj("Damage", 0, 0, 0, t);
        Add<Image>(damage, ("color", Color.red));
        var tag = Obj("NameTag", 0, 1, 0, t);
        Add<TextMesh>(tag);
        Add<PhotonView>(tag);
        Add<EnemyNumberCounter>(tag);
        var sphere = Obj("EngineeringSphere", 0, 0, 1.5f, t);
        Add<SphereCollider>(sphere, ("isTrigger", true), ("radius", 0.5f));
        Add<PhotonView>(sphere);
        Add<Bullet_Transfer>(sphere);
        var camera = Add<Camera>(view);
        Add<AvatarSetup>(a, ("cam", camera), ("AL", Add<AudioListener>(view)), ("EngineeringSphere", sphere));
        Add<AvatarCom>(a, ("bulletorg", view.transform), ("bulletspeed", 20f), ("attackspeed", 10f),
            ("HPB", Hud("HP")), ("healthbar", Bar("HPBar", 1)), ("healthcolour", Add<Image>(Obj("HPColour", 0, 0, 0, t))),
            ("CooldownBar", Bar("HeatBar", 480)), ("Cooldowntext", Hud("Heat")), ("runicTimer", Add<TextMesh>(Obj("RuneTimer", 0, 0, 0, t))),
            ("AmmoText", Hud("Ammo")), ("Gametext", Hud("GameText")), ("InfoText", Hud("Info")), ("timeronTop", Hud("Clock")),
            ("pauseUI", pause), ("Disconnect", Button("Disconnect", pause.transform, null)), ("DamageUI", damage),
            ("NolagMatArr", new[] { Color.red, Color.blue, Color.black, Color.green }.Select(c => new Material { color = c }).ToArray()));
        pause.SetActive(false);
        damage.SetActive(false);
        Add<Playermovement>(a);
        Add<Sentry_script>(a).enabled = false;
        Add<Dronemove>(a).enabled = false;
        Add<camerafollow>(a, ("target", t), ("PlayerView", camera), ("ZoomView", Add<Camera>(Obj("ZoomView", 0, 0.3f, 0, view.transform))),
            ("Scope", scope), ("ScopeImage", Add<Image>(Obj("ScopeImage", 0, 0.3f, 0, scope.transform))));
        Add<ArtilleryMode>(a);
        Add<Engineer>(a).enabled = false;
        Add<Experience>(a);
        Add<Healthbar>(a, ("HPB", Hud("HealthbarText")), ("healthbar", Bar("HealthbarBar", 100)));
        Add<UIManager>(a, ("HPtext", Hud("UIHP")), ("healthbar", Bar("UIHPBar", 1)), ("healthcolour", Add<Image>(Obj("UIHPColour", 0, 0, 0, t))),
            ("CDtext", Hud("UIHeat")), ("cooldownbar", Bar("UIHeatBar", 480)), ("notifier", Hud("UINotifier")), ("AmmoText", Hud("UIAmmo")));
        Add<Network>(a);
        return a;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        foreach (var (field, value) in fields) Set(c, field, value);
        return c;
    }

    /// <summary>
    /// Assigns any field or settable property of that name, private and non-serialized ones
    /// included, looking in the type and then in each base type, whereas Unity's saved scene data
    /// fills only serialized fields.
    /// </summary>
    static void Set(object target, string name, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var f = t.GetField(name, all);
            if (f != null) { f.SetValue(target, value); return; }
            var p = t.GetProperty(name, all);
            if (p != null) { p.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    static GameObject Trigger(GameObject go, float size)
    {
        Add<BoxCollider>(go, ("isTrigger", true), ("size", new Vector3(size, size, size)));
        return go;
    }

    /// <summary>
    /// Each material is made without a shader, which Unity's Material constructors do not allow,
    /// and the renderer gets no mesh; only the colour is used, when Host's show command prints it.
    /// </summary>
    static MeshRenderer Paint(GameObject go, Color color) => Add<MeshRenderer>(go, ("sharedMaterial", new Material { color = color }));

    static Text Label(string name, Transform parent) => Add<Text>(Obj(name, 0, 0, 0, parent));

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var b = Add<Button>(Obj(name, 0, 0, 0, parent));
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
