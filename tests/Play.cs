// Shared by the tests: each starts the game afresh through the start's own scenes and prefabs and
// drives it with the start's commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play(string scene = "Menu")
    {
        Host.Reset();
        Program.Start(scene);
    }

    /// <summary>Runs the start's commands, one a line.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>From the menu to the hub, alone in a story room.</summary>
    protected static void Solo() => Do("wait 0.1", "click OnPressButtonSolo", "wait 0.2");

    /// <summary>From the menu into a room that Bob made first, so this client is not master.</summary>
    protected static void JoinBobsRoom(string room) => Do("room " + room + " Bob", "wait 0.1", "click OnPressButtonMultiplayer",
        "wait 1.6", "type RoomName " + room, "click OnPressButtonValider", "wait 0.2");

    /// <summary>A networked object that another client in the room made, owned by that client.</summary>
    protected static GameObject CopyOf(string nickName, string prefab, Vector3 position) =>
        Photon.LocalServer.Instantiate(PhotonNetwork.otherPlayers.First(p => p.NickName == nickName), prefab, position, Quaternion.identity);

    protected static PlayerScript Me =>
        GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<PlayerScript>()).First(p => p.view.isMine);

    protected static bool Logged(string part) => Host.Logs.Any(l => l.Contains(part));
}
