// Stand-in for Photon PUN Classic, written for this project: the in-process server that holds the
// rooms. Other clients are players a start or a test adds here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public static class LocalServer
    {
        internal static readonly List<Room> rooms = new List<Room>();

        internal static void Reset() => rooms.Clear();

        /// <summary>Another client makes a room and is in it.</summary>
        public static Room CreateRoom(string name, int maxPlayers, bool visible, string creator)
        {
            var r = new Room { Name = name, MaxPlayers = (byte)maxPlayers, visible = visible };
            rooms.Add(r);
            if (creator != null) Enter(r, new PhotonPlayer { NickName = creator });
            if (PhotonNetwork.inLobby) PhotonNetwork.Callback("OnReceivedRoomListUpdate");
            return r;
        }

        /// <summary>Another client joins a room; the local client in it hears of it.</summary>
        public static PhotonPlayer Join(string roomName, string nickName)
        {
            Room r = rooms.First(x => x.Name == roomName);
            var p = new PhotonPlayer { NickName = nickName };
            Enter(r, p);
            if (r == PhotonNetwork.room) PhotonNetwork.Callback("OnPhotonPlayerConnected", p);
            return p;
        }

        internal static void Enter(Room r, PhotonPlayer p)
        {
            p.ID = ++r.actors;
            r.players.Add(p);
            r.master = r.master ?? p;
        }

        /// <summary>Another client's networked object as it reaches this client: a copy that player owns.</summary>
        public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation) =>
            PhotonNetwork.Instantiate(owner, prefabName, position, rotation);

        /// <summary>A client leaves: the next one becomes master, and an empty room is removed.</summary>
        public static void Leave(Room r, PhotonPlayer p)
        {
            r.players.Remove(p);
            if (r.master == p) r.master = r.players.FirstOrDefault();
            if (r.PlayerCount == 0) rooms.Remove(r);
            if (r == PhotonNetwork.room && p != PhotonNetwork.player) PhotonNetwork.Callback("OnPhotonPlayerDisconnected", p);
        }
    }
}
