// Stand-in for Photon PUN Classic, written for this project: the client side. This process is one
// client, the local player; the rooms live in Photon.LocalServer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum PhotonTargets { All, Others }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public string NickName = "";
    /// <summary>The actor number: 1 for the room's first player, then one more for each who enters.</summary>
    public int ID;
    public override string ToString() => NickName;
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int PlayerCount => players.Count;
}

public class Room : RoomInfo
{
    internal bool visible;
    internal PhotonPlayer master;
    internal int actors;
}

public class RoomOptions
{
    public bool IsVisible = true;
    public byte MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> values = new Queue<object>();
    public PhotonStream(bool write) { isWriting = write; }
    public bool isWriting { get; set; }
    public void SendNext(object value) => values.Enqueue(value);
    public object ReceiveNext() => values.Dequeue();
}

public class PhotonView : Behaviour
{
    internal PhotonPlayer ownerPlayer;
    public PhotonPlayer owner => ownerPlayer;

    /// <summary>Owned by the local player, or a scene object while the local player is master.</summary>
    public bool isMine => ownerPlayer == PhotonNetwork.player || (ownerPlayer == null && PhotonNetwork.isMasterClient);

    /// <summary>With All, runs every [PunRPC] method of that name on this object at once; Others reach no one here.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.All) return;
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (var c in gameObject.components.OfType<MonoBehaviour>().ToList())
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.IsDefined(typeof(PunRPC)) && m.GetParameters().Length == parameters.Length)
                {
                    found = true;
                    Host.Invoke(m, c, parameters);
                }
        if (!found) Debug.LogError("PhotonView of " + name + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) attribute.");
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

public static class PhotonNetwork
{
    public static readonly PhotonPlayer player = new PhotonPlayer();
    internal static bool connected, inLobby, loading;
    static readonly List<Action> queue = new List<Action>();

    public static Room room { get; internal set; }
    public static bool automaticallySyncScene;
    public static bool isMessageQueueRunning = true;
    public static bool connectedAndReady => connected;
    public static bool isMasterClient => room != null && room.master == player;
    public static PhotonPlayer[] otherPlayers => room == null ? new PhotonPlayer[0] : room.players.Where(p => p != player).ToArray();
    public static string playerName { get => player.NickName; set => player.NickName = value; }

    /// <summary>Callbacks reach every MonoBehaviour of active objects, on the next frame.</summary>
    internal static void Callback(string name, object arg = null) => queue.Add(() =>
    {
        foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            var m = Host.Message(c.GetType(), name, 1);
            if (m != null && arg != null) Host.Invoke(m, c, new[] { arg });
            else if ((m = Host.Message(c.GetType(), name, 0)) != null) Host.Invoke(m, c, null);
        }
    });

    internal static void Dispatch()
    {
        if (!isMessageQueueRunning) return;
        var now = queue.ToList();
        queue.Clear();
        now.ForEach(a => a());
    }

    internal static void Loaded()
    {
        if (loading) isMessageQueueRunning = true;
        loading = false;
    }

    internal static void Reset()
    {
        Disconnect();
        queue.Clear();
        LocalServer.Reset();
        player.NickName = "";
        automaticallySyncScene = false;
        isMessageQueueRunning = true;
        loading = false;
    }

    /// <summary>
    /// gameVersion is ignored, so clients passing different values still share rooms, unlike PUN,
    /// which keeps them apart. Both callbacks and the connected flag arrive on the next Host.Step,
    /// when the queue is dispatched.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        queue.Add(() => connected = true);
        Callback("OnConnectedToPhoton");
        Callback("OnConnectedToMaster");
        return true;
    }

    /// <summary>
    /// No OnDisconnectedFromPhoton callback follows here, though PUN sends one after a disconnect.
    /// </summary>
    public static void Disconnect()
    {
        if (room != null) LocalServer.Leave(room, player);
        room = null;
        connected = inLobby = false;
    }

    public static bool JoinLobby()
    {
        if (!connected) return false;
        inLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
        return true;
    }

    /// <summary>
    /// Rooms are returned whenever this is called, while in PUN the list is only filled while the
    /// client is in a lobby.
    /// </summary>
    public static RoomInfo[] GetRoomList() => LocalServer.rooms.Where(r => r.visible).ToArray();

    /// <summary>Joins the room if it has a free place, else creates it; a full room fails.</summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected)
        {
            Debug.LogError("JoinOrCreateRoom failed. Client is not on Master Server or not yet ready to call operations.");
            return false;
        }
        Room r = LocalServer.rooms.FirstOrDefault(x => x.Name == roomName);
        // With MaxPlayers 0 an existing room always counts as full here, while Photon treats 0 as
        // no limit. A room that this call creates gets no size check.
        if (r != null && r.PlayerCount >= r.MaxPlayers)
        {
            Callback("OnPhotonJoinedRoomFailed");
            return true;
        }
        r = r ?? LocalServer.CreateRoom(roomName, roomOptions.MaxPlayers, roomOptions.IsVisible, null);
        LocalServer.Enter(r, player);
        room = r;
        inLobby = false;
        Callback("OnJoinedRoom");
        return true;
    }

    /// <summary>Loads the scene with the message queue paused, running again after.</summary>
    public static void LoadLevel(string levelName)
    {
        isMessageQueueRunning = false;
        loading = true;
        SceneManager.LoadScene(levelName);
    }

    /// <summary>The prefab registered under that name, cloned and owned by the local player.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) =>
        Instantiate(player, prefabName, position, rotation);

    internal static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Host.FindPrefab(prefabName);
        if (room == null || prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + (room == null ? ". Client should be in a room." : ". Not found."));
            return null;
        }
        return Host.Instantiate(prefab, position, rotation, go =>
        {
            foreach (var v in go.Tree().SelectMany(g => g.components).OfType<PhotonView>()) v.ownerPlayer = owner;
        });
    }

    public static void Destroy(PhotonView targetView) => Destroy(targetView.gameObject);

    /// <summary>Only the owner or the master may remove a networked object.</summary>
    public static void Destroy(GameObject targetGo)
    {
        PhotonView v = targetGo.GetComponent<PhotonView>();
        if (v == null || !(v.owner == player || isMasterClient))
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + targetGo.name);
            return;
        }
        UnityEngine.Object.Destroy(targetGo);
    }
}
