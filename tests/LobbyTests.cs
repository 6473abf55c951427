/*
 * Runs from the multiplayer menu: room listing, status text, room creation, how the typed room
 * name selects the scene, full rooms, and game over for a non-master.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : Play
{
    /// <summary>
    /// Starts in the multiplayer scene instead of the main menu.
    /// </summary>
    public LobbyTests() : base("Menu-Multiplayer") { }

    static string Field(string name) => GameObject.Find(name).GetComponent<InputField>().text;

    [Fact]
    public void LobbyListsRoomsAndValiderCreatesA4PlayerRoom()
    {
        string name = Field("PlayerName");
        Assert.Matches(@"^Player\d+$", name);
        Assert.Equal("Myroom", Field("RoomName"));
        var seen = new List<string>();
        // Records every text change, so the passing connecting status is seen although it has been
        // replaced by the end of the wait.
        Host.TextChanged = t => seen.Add(t.text);
        Do("room tron1 Bob", "wait 0.1");
        Host.TextChanged = null;
        Assert.Contains("Status : En cours de connection", seen);
        Assert.Equal("Status : Connecte", TextOf("Status"));
        // Each listed room shows its name, a tab, then player count and maximum separated by a
        // backslash.
        Assert.Equal("tron1\t [1\\4]\n", TextOf("ListRoom"));

        Do("click OnPressButtonRetourAuLobby", "wait 0.02");
        Assert.Equal("Menu", Host.Scene);
        Do("click OnPressButtonMultiplayer", "wait 1.6", "click OnPressButtonValider", "wait 0.1");
        Assert.Equal("Hub", Host.Scene);
        Assert.Equal("Myroom", PhotonNetwork.room.Name);
        Assert.Equal(4, PhotonNetwork.room.MaxPlayers);
        Assert.Matches(@"^Player\d+$", PhotonNetwork.playerName);
    }

    /// <summary>
    /// As the data show, a suffix after boom or tron still selects that scene, while abc keeps the
    /// menu scene although the room is joined.
    /// </summary>
    [Theory]
    [InlineData("boom1", "Boomberman")]
    [InlineData("tron", "Tron")]
    [InlineData("pvp", "Arena_Pvp")]
    [InlineData("story", "Hub")]
    [InlineData("tronroom", "Tron")]
    [InlineData("abc", "Menu-Multiplayer")]
    public void RoomNamePicksTheScene(string room, string scene)
    {
        Do("wait 0.1", "type RoomName " + room, "click OnPressButtonValider", "wait 0.1");
        Assert.Equal(scene, Host.Scene);
        Assert.Equal(room, PhotonNetwork.room.Name);
    }

    [Fact]
    public void JoiningAFullRoomFails()
    {
        // Bob and three others fill the room to four, so this fifth join fails.
        Do("room full Bob", "join A full", "join B full", "join C full", "wait 0.1");
        Do("type RoomName full", "click OnPressButtonValider", "wait 0.1");
        Assert.Equal("Status : Echec", TextOf("Status"));
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("Menu-Multiplayer", Host.Scene);
    }

    [Fact]
    public void GameOverOfANonMasterStays()
    {
        Do("room story1 Bob", "wait 0.1", "type RoomName story1", "click OnPressButtonValider", "wait 0.1");
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
        // After loading GameOver as non-master, the scene is unchanged 5.5 s later, whereas in
        // MenuTests the master returns to the hub after 5 s.
        PhotonNetwork.LoadLevel("GameOver");
        Do("wait 5.5");
        Assert.Equal("GameOver", Host.Scene);
    }
}
