/*
 * Drives the lobby menu. On Awake it sets a random default player name and connects to Photon, and
 * Photon callbacks then update the status text. Once connected to the master server it joins the
 * lobby, where room list updates fill ListRoom. The Valider button joins or creates a room that
 * allows 4 players. OnJoinedRoom then loads a scene chosen by keywords in the typed room name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pun : MonoBehaviour
{
    public Text ListRoom;
    public InputField playername;
    public InputField roomname;
    public Text txtPhoton;

    private void Awake()
    {
        // The float is cut down to an int, so a roll of 537.8 gives "Player537".
        playername.text = "Player" + (int)Random.Range(1f, 1000f);
        roomname.text = "Myroom";
        PhotonNetwork.ConnectUsingSettings("v0.1");
    }

    private void Update()
    {
        
    }

    void OnReceivedRoomListUpdate()
    {
        // The text is cleared first, so each update rebuilds the list instead of adding to it.
        ListRoom.text = "";
        foreach (RoomInfo game in PhotonNetwork.GetRoomList())
        {
            // Each line has the form name, tab, [count\max], for example "Myroom\t [2\4]".
            ListRoom.text += game.Name + "\t [" + game.PlayerCount + "\\" + game.MaxPlayers + "]\n";
            ListRoom.color = Color.black;
        }
    }
    void OnConnectedToMaster()
    {
        txtPhoton.text = "Status : Connecte au Maitre";
        // The client has to be in the lobby to get the room list updates handled above.
        PhotonNetwork.JoinLobby();
    }
    void OnConnectedToPhoton()
    {
        txtPhoton.text = "Status : En cours de connection";
    }
    void OnJoinedLobby()
    {
        txtPhoton.color = Color.green;
        txtPhoton.text = "Status : Connecte";
    }
    void OnPhotonJoinedRoomFailed()
    {
        txtPhoton.color = Color.red;
        txtPhoton.text = "Status : Echec";
    }
    void OnJoinedRoom()
    {
        txtPhoton.text = "Status : Dans la room : " + PhotonNetwork.room.Name;
        // The scene is picked by substring of the typed name; the first keyword that matches wins,
        // so one LoadLevel is called. The default "Myroom" contains "room" and loads Hub.
        if (roomname.text.Contains("boom"))
        {
            Debug.Log("test");
            PhotonNetwork.LoadLevel("Boomberman");
        }
        else if (roomname.text.Contains("tron"))
        {
            PhotonNetwork.LoadLevel("Tron");
        }
        else if (roomname.text.Contains("pvp"))
        {
            PhotonNetwork.LoadLevel("Arena_Pvp");
        }
        else if(roomname.text.Contains("story") || roomname.text.Contains("room"))
        {
            PhotonNetwork.LoadLevel("Hub");
        }
    }
    public void OnPressButtonValider()
    {
        PhotonNetwork.playerName = playername.text;
        RoomOptions roomOption = new RoomOptions() { IsVisible = true, MaxPlayers = 4 };
        // When a room with this name exists it is joined, and otherwise it is created as visible
        // with room for 4. OnJoinedRoom runs in both cases.
        PhotonNetwork.JoinOrCreateRoom(roomname.text, roomOption, TypedLobby.Default);
    }

    public void OnPressButtonRetourAuLobby()
    {
        // The client disconnects before the Menu scene loads, so it leaves the room as it goes.
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }
}
