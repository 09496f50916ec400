using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the host, as a player would: commands in, screen out; Debug.Log is kept in Log.
public abstract class Play
{
    /// <summary>
    /// A fresh instance is made for each test, so every test gets its own empty log.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();
    /// <summary>
    /// Debug.Log output reaches the error stream, so tests can search it for messages.
    /// </summary>
    protected Play() => Console.SetError(Log);

    /// <summary>
    /// The output of each command is joined in order, so one Do can be searched as a whole.
    /// </summary>
    protected static string Do(params string[] commands) => string.Concat(commands.Select(Host.Do));
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Gives the first line starting with "name:", or null if the object printed no such line.
    /// </summary>
    protected static string Show(string name) => Do("show " + name).Split('\n').FirstOrDefault(l => l.StartsWith(name + ":"));
    /// <summary>
    /// Invariant culture keeps the decimal point a "." whatever the machine's locale.
    /// </summary>
    protected static void Place(string name, Vector3 p) => Do(string.Format(CultureInfo.InvariantCulture, "place {0} {1} {2} {3}", name, p.x, p.y, p.z));

    protected static string SceneName => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    protected static GameObject Me => Host.Find("PlayerAvatar(Clone)");
    protected static AvatarCom Com => Me.GetComponent<AvatarCom>();
    protected static AvatarSetup Setup => Me.GetComponent<AvatarSetup>();

    // from the menu: choose the role, find a match and wait for the arena and the avatar
    protected static void Match(int role)
    {
        Host.Start("Menu");
        // One second is enough for the arena to load and the avatar to spawn.
        Do("click Role" + role, "click Start", "wait 1");
    }
}
