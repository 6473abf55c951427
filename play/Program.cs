// The start: does the host's part for the game's scripts. It loads a scene, reads commands from
// standard input and runs frames on `wait`; all behaviour stays in src/.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Script output and every text change go to standard output, the latter as "name: text",
        // so the UI can be followed as plain lines.
        Host.Output = Console.WriteLine;
        Host.TextChanged = t => Console.WriteLine(t.name + ": " + t.text);
        // The first argument picks the start scene; with no arguments the "Menu" scene loads.
        Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        // The loop stops when Application.quit is set, at end of input, or on a line reading
        // "quit" with any surrounding spaces.
        while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
    }

    /// <summary>Registers the scenes and prefabs, then loads the first scene.</summary>
    public static void Start(string scene)
    {
        // Register returns at once after its first run, so Start may be called again without
        // building the prefabs twice.
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine; a malformed number throws
    /// and is not caught here.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Command(string line)
    {
        // At most three parts, so the last part keeps its spaces: "type RoomName my room" gives
        // ["type", "RoomName", "my room"].
        string[] w = line.Trim().Split(' ', 3);
        switch (w[0])
        {
            case "click":
                // Looks through every MonoBehaviour for a public parameterless instance method
                // named w[1] and takes the first component that has one.
                var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                    .Select(c => (c, m: c.GetType().GetMethod(w[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)))
                    .FirstOrDefault(x => x.m != null);
                // With no match the tuple is default and m is null, so nothing runs; an exception
                // thrown inside the method is logged by its inner type and message, and reading
                // continues.
                try { target.m?.Invoke(target.c, null); }
                catch (TargetInvocationException e) { Host.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
                break;
            // Without a third word the field is cleared.
            case "type": GameObject.Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : ""; break;
            case "set":
                GameObject o = GameObject.Find(w[1]);
                // A dropdown takes an integer index; any other target must have a Slider.
                if (o.GetComponent<Dropdown>() != null) o.GetComponent<Dropdown>().value = int.Parse(w[2]);
                else o.GetComponent<Slider>().value = Number(w[2]);
                break;
            case "hover": Host.Pointer(GameObject.Find(w[1]), true); break;
            case "unhover": Host.Pointer(GameObject.Find(w[1]), false); break;
            case "press": Key(w[1], true); break;
            case "release": Key(w[1], false); break;
            case "axis":
                Input.SetAxis("Horizontal", Number(w[1]));
                Input.SetAxis("Vertical", Number(w[2]));
                break;
            case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
            case "wait": Host.Run(Number(w[1])); break;
            // The room is w[2] when given, otherwise the name of the room already joined.
            case "join": Photon.LocalServer.Join(w.Length > 2 ? w[2] : PhotonNetwork.room.Name, w[1]); break;
            // First throws when no other player has the nickname w[1].
            case "leave": Photon.LocalServer.Leave(PhotonNetwork.room, PhotonNetwork.otherPlayers.First(x => x.NickName == w[1])); break;
            case "room": Photon.LocalServer.CreateRoom(w[1], 4, true, w[2]); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// The name must match a KeyCode member, as in "press Space"; an unknown name throws.
    /// </summary>
    static void Key(string name, bool down) => Input.SetKey(Enum.Parse<KeyCode>(name), down);
}
