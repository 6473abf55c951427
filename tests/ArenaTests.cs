/*
 * Drives the arena modes end to end through the inherited Do script. Enter sets the language, can
 * fill the room with other players through the local Photon server, then walks the menu into a
 * room. Each test then checks the pvp or tron scene that results: the player counter and slot
 * colours, the start corner, circle damage, the tron trail, and the winner panel in French and
 * English. Rivals are made with PhotonNetwork.Instantiate, and bodies owned by other players with
 * CopyOf.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : Play
{
    /// <summary>
    /// With others = 3, P0 opens the room through the room command and P1 and P2 join it, so Ann
    /// enters fourth; with 0 nobody is there before her. lc 0 gives the French labels and 1 the
    /// English ones.
    /// </summary>
    static void Enter(string room, int lc = 0, int others = 0)
    {
        Object.FindObjectOfType<Language>().lc = lc;
        if (others > 0) Do($"room {room} P0");
        for (int i = 1; i < others; i++) Photon.LocalServer.Join(room, "P" + i);
        Do("wait 0.1", "click OnPressButtonMultiplayer", "wait 1.6", "type PlayerName Ann", "type RoomName " + room,
            "click OnPressButtonValider", "wait 0.1");
    }

    static Color Slot(int n) => GameObject.Find("PlayerNb" + n).GetComponent<Image>().color;

    static GameObject Cycle => GameObject.Find("TronCycle(Clone)");

    static GameObject Spawn(string prefab) => PhotonNetwork.Instantiate(prefab, Vector3.zero, Quaternion.identity, 0);

    [Fact]
    public void PvpSlotsStartCircleAndLastAliveWins()
    {
        Enter("mypvp", 1);
        Assert.Equal("Arena_Pvp", Host.Scene);
        Assert.Equal("Start Leave Waitting for player ...", $"{TextOf("StartTEXT")} {TextOf("LeaveTEXT")} {TextOf("WaitForPlayer")}");
        Assert.Equal("[1/4]", TextOf("NbrPlayer"));
        Do("join Bob", "wait 0.02");
        Assert.Equal("[2/4]", TextOf("NbrPlayer"));
        Assert.Equal(Color.green, Slot(2));
        Do("leave Bob", "wait 0.02");
        Assert.Equal("[1/4]", TextOf("NbrPlayer"));
        Assert.Equal(Color.white, Slot(2));
        Assert.Equal(Color.green, Slot(1));

        PlayerScript rival = Spawn("PlayerNb1").GetComponent<PlayerScript>();
        Do("click OnPressButtonStart");
        Assert.Null(GameObject.Find("Panel"));
        // (-30, -36) is the corner of the first slot, the one a player alone in the room gets.
        Assert.Equal("(-30.00, -36.00, 0.00)", Me.transform.position.ToString());
        Assert.True(Me.enabled && rival.enabled && Me.GetComponentInChildren<WeaponScript>().enabled);
        Assert.True(Object.FindObjectOfType<DamageCircle>().enabled);
        // The test expects only the rival, moved out to x 100, to have lost 10 health after 1.1 s,
        // while Ann at her corner keeps 100.
        rival.transform.position = new Vector3(100, 0, 0);
        Do("wait 1.1");
        Assert.Equal((100f, 90f), (Me.Actual_health, rival.Actual_health));
        rival.Actual_health = 10;
        Do("wait 1");
        Assert.False(rival.is_alive);
        // Leave stays hidden at the moment of death and appears only with the winner text about
        // two seconds later.
        Assert.Null(GameObject.Find("Leave"));
        Do("wait 2");
        Assert.Equal("Ann has won !", TextOf("PanelWin"));
        Assert.NotNull(GameObject.Find("Leave"));
        Do("click OnPressButtonLeave", "wait 0.02");
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void TronCycleTrailAndWallHit()
    {
        Enter("mytron", 1);
        Assert.Equal("Tron", Host.Scene);
        Assert.NotNull(Cycle);
        Do("click OnPressButtonStart", "mouse -48 100");
        Assert.Equal("(-48.00, -30.00, 0.00)", Cycle.transform.position.ToString());
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Do("wait 0.98");
        // No wall exists at 0.98 s, but by 1.48 s there are walls: all blue, the first with its
        // collider on and 21 others with theirs off.
        Assert.Null(GameObject.Find("Wall(Clone)"));
        Do("wait 0.5");
        var walls = GameObject.FindGameObjectsWithTag("Wall");
        Assert.True(walls.All(w => w.GetComponent<SpriteRenderer>().color == Color.blue));
        Assert.True(walls[0].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(21, walls.Count(w => !w.GetComponent<BoxCollider2D>().enabled));
        Assert.NotNull(Cycle);
        // Steering downward turns the cycle back toward the trail it laid, and within 0.5 s it is
        // gone.
        Do("mouse -48 -100", "wait 0.5");
        Assert.Null(Cycle);
        Do("wait 2");
        Assert.Equal("Nobody has won !", TextOf("PanelWin"));
        Assert.NotNull(GameObject.Find("Leave"));
    }

    [Theory]
    [InlineData("mypvp", 0, true, "Ann a gagné")]
    [InlineData("mypvp", 0, false, "personne n'a gagné")]
    [InlineData("mypvp", 1, false, "Nobody has won !")]
    [InlineData("mytron", 0, true, "Ann a gagné")]
    [InlineData("mytron", 0, false, "personne n'a gagné")]
    [InlineData("mytron", 1, true, "Ann has won !")]
    public void LabelsAndWinnerTextPerLanguage(string room, int lc, bool winner, string text)
    {
        Enter(room, lc);
        bool tron = room == "mytron";
        if (!tron) Assert.Equal(lc == 0 ? "Commencez Quittez" : "Start Leave", TextOf("StartTEXT") + " " + TextOf("LeaveTEXT"));
        // In the pvp rows with a winner, the expected text still names Ann even though her own
        // player is set to 10 health outside the circle at x 100.
        GameObject rival = winner ? Spawn(tron ? "TronCycle" : "PlayerNb1") : null;
        Do("click OnPressButtonStart", "mouse -48 -20");
        if (tron && winner) rival.transform.position = new Vector3(-48, 300, 0);
        if (!tron) (Me.Actual_health, Me.transform.position) = (10, new Vector3(100, 0, 0));
        Do("wait 4");
        Assert.Equal(text, TextOf("PanelWin"));
    }

    [Theory]
    [InlineData("mypvp", "PlayerNb1", "(-30.00, -36.00, 0.00) (35.00, 35.00, 0.00)")]
    [InlineData("mytron", "TronCycle", "(-48.00, -30.00, 0.00) (-40.00, -8.00, 0.00)")]
    public void CopiesOfOtherPlayersTakeTheirOwnersCornerAndStayTheirs(string room, string prefab, string corners)
    {
        Enter(room, 0, 1);
        Photon.LocalServer.Join(room, "P2");
        // P0 joined before Ann and P2 after her, so their copies take the first and third corners,
        // and they are expected to stay there 1.5 s after this client's mouse moves.
        var copies = new[] { CopyOf("P0", prefab, Vector3.zero), CopyOf("P2", prefab, Vector3.zero) };
        Do("wait 0.1", "click OnPressButtonStart", "mouse 100 100", "wait 1.5");
        Assert.Equal(corners, string.Join(" ", copies.Select(c => c.transform.position)));
    }

    [Theory]
    [InlineData("mypvp", 1, "(35.00, -35.00, 0.00)")]
    [InlineData("mypvp", 2, "(35.00, 35.00, 0.00)")]
    [InlineData("mypvp", 3, "(-30.00, 35.00, 0.00)")]
    [InlineData("mytron", 1, "(-22.00, -30.00, 0.00)")]
    [InlineData("mytron", 2, "(-40.00, -8.00, 0.00)")]
    [InlineData("mytron", 3, "(-22.00, -8.00, 0.00)")]
    public void SlotCornerFromPlayersAlreadyInTheRoom(string room, int others, string corner)
    {
        // Ann enters after `others` players and takes corner number `others`: in pvp, 1, 2 and 3
        // give (35, -35), (35, 35) and (-30, 35), and alone she gets (-30, -36).
        Enter(room, 0, others);
        Do("click OnPressButtonStart");
        Assert.Equal(corner, GameObject.FindGameObjectWithTag("Player").transform.position.ToString());
    }
}
