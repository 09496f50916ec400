// Stand-in for the Unity player: opens a scene, runs the player loop, takes keyboard and mouse from typed commands
// and prints the screen as text. The scenes and prefabs it builds are in Scenes.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Console.Write(Do(line));
    }

    public static void Start(string scene)
    {
        Engine.Reset();
        PhotonServer.Reset();
        Scenes.Register();
        Engine.LoadNow(scene);
        Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    // Runs one command and returns what it prints.
    public static string Do(string command)
    {
        try { return Command(command); }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) { return "unknown command: " + command + "\n"; }
    }

    static string Command(string command)
    {
        var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait" when w.Length == 2: Run(F(1)); return "";
            case "hold" when w.Length == 3:
                var keys = w[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToList();
                Engine.Held.UnionWith(keys);
                Engine.Pressed.UnionWith(keys);
                Run(F(2));
                Engine.Held.Clear();
                return "";
            case "axis" when w.Length >= 4:
                var axis = string.Join(" ", w.Skip(1).Take(w.Length - 3));
                Engine.Axes[axis] = F(w.Length - 2);
                Run(F(w.Length - 1));
                Engine.Axes.Remove(axis);
                return "";
            case "show": return string.Concat(Engine.Live().Where(g => g.activeInHierarchy && (w.Length < 2 || g.name.Contains(w[1]))).Select(Describe));
        }
        if (w.Length < 2) return "unknown command: " + command + "\n";
        var go = Find(w[1]);
        if (go == null) return "no active object named " + w[1] + "\n";
        switch (w[0])
        {
            case "click":
                // Handlers on the named object are called directly, with no raycast, EventSystem
                // or interactable check, whereas Unity routes a click through the EventSystem to
                // whatever the pointer hits and a non-interactable Button does not fire.
                go.GetComponent<Button>()?.onClick.Invoke();
                foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
                return "";
            case "select" when w.Length == 3: go.GetComponent<Dropdown>().value = int.Parse(w[2]); return "";
            case "place" when w.Length == 5: go.transform.position = new Vector3(F(2), F(3), F(4)); return "";
        }
        return "unknown command: " + command + "\n";
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)) && !Engine.QuitRequested; i++) Engine.Frame();
    }

    static string Describe(GameObject g)
    {
        var s = new StringBuilder(g.name + ":");
        void Put(object o) => s.Append(' ').Append(Convert.ToString(o, CultureInfo.InvariantCulture).Replace("\n", " | "));
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case Text t: Put('"' + t.text + '"'); break;
                case TextMesh t: Put('"' + t.text + '"' + (t.color == Color.white ? "" : " " + t.color)); break;
                case Slider sl: Put(sl.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + sl.maxValue.ToString(CultureInfo.InvariantCulture)); break;
                case Button _: Put("[" + g.name + "]"); break;
                case Dropdown d: Put("option " + d.value); break;
                case Renderer r when r.sharedMaterial != null: Put(r.sharedMaterial.color + " at " + g.transform.position); break;
                case Rigidbody _:
                case CharacterController _: Put("at " + g.transform.position + " facing " + g.transform.eulerAngles); break;
                case Camera cam: Put("fov " + cam.fieldOfView); break;
                case Animator a when a.lastTrigger != null: Put("played " + a.lastTrigger); break;
            }
        return s.Append('\n').ToString();
    }
}
