/*
 * Drives the hub's ready zone and level 1 through timed input and checks the ready text, the
 * teleport, the music, enemy counts and the end-of-level portal. Helpers move the player in and
 * out of the zone by holding the horizontal axis. Tests shorten the countdown by writing
 * Hub.currentTime directly and clear enemies by zeroing their health. Enemies are counted by tag,
 * so each assertion reflects the scene after the preceding wait.
 */
using UnityEngine;
using Xunit;

public class HubLevelTests : Play
{
    static Hub H => GameObject.Find("HubManager").GetComponent<Hub>();
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    /// <summary>
    /// Goes from the menu to the multiplayer menu and presses Valider, which opens the hub in a
    /// four-player room (see LobbyTests); the waits cover the scene transitions.
    /// </summary>
    static void Lobby() => Do("wait 0.1", "click OnPressButtonMultiplayer", "wait 1.6", "click OnPressButtonValider", "wait 0.2");
    /// <summary>
    /// Holds the axis at dx for s seconds, then releases it and waits 0.1 s so the player settles
    /// before the next assertion.
    /// </summary>
    static void Walk(int dx, string s) => Do("axis " + dx + " 0", "wait " + s, "axis 0 0", "wait 0.1");

    static void Level1()
    {
        // Raises both health values so the player survives the long waits in level 1; walking
        // right for 1 s from the hub spawn reaches the ready zone and starts the level when alone.
        Me.Max_health = Me.Actual_health = 1e6f;
        Walk(1, "1");
    }

    static void KillAll()
    {
        // Zeroes health on every zombie and level-1 boss; callers wait afterwards before counting,
        // so the deaths have time to be processed.
        foreach (var z in Object.FindObjectsOfType<ZombieScript>()) z.health = 0;
        foreach (var b in Object.FindObjectsOfType<Boss>()) b.health = 0;
    }

    [Fact]
    public void ReadyZoneCountsAndStartsLevel1()
    {
        Lobby();
        Do("join Bob", "wait 0.1");
        // The ready text is ready players over players in the room: with Bob joined and nobody in
        // the zone it reads none of two.
        Assert.Equal("[0/2]", TextOf("TxtReady"));
        Walk(1, "1");
        Assert.Equal("[1/2]", TextOf("TxtReady"));
        Walk(-1, "0.5");
        Assert.Equal("[0/2]", TextOf("TxtReady"));
        Do("leave Bob", "wait 0.1");
        // Bob leaving lowers the total. The net walk of +1, -0.5 and then +0.5 s puts the player
        // back in the zone, making it 1 of 1 and starting level 1.
        Assert.Equal("[0/1]", TextOf("TxtReady"));
        Walk(1, "0.5");
        // The default language gives the French countdown at 1:00, and the player is moved into
        // the level at y 175.
        Assert.Equal("Survis\n1:00", TextOf("TxtReady"));
        Assert.Equal(175f, Me.transform.position.y);
        Assert.InRange(Me.transform.position.x, -52, -6);
        Assert.True(H.Audiolv1.isPlaying);
        Assert.False(H.Audiohub.isPlaying);
    }

    [Fact]
    public void Level1CountdownWavesBossThenComplete()
    {
        Solo();
        // Language lc 1 switches the countdown text to English.
        GameObject.Find("Language_manager").GetComponent<Language>().lc = 1;
        Level1();
        Assert.Equal("Survive\n1:00", TextOf("TxtReady"));
        Assert.Equal(3, Count("Zombie"));
        // Five seconds take the timer from 1:00 to 0:55 and add a wave of three zombies to the
        // starting three.
        Do("wait 5");
        Assert.Equal("Survive\n0:55", TextOf("TxtReady"));
        Assert.Equal(6, Count("Zombie"));
        // Eleven more 5 s steps bring the total to 60 s; the boss is absent before each step and
        // appears only after the last.
        for (int k = 0; k < 11; k++)
        {
            Assert.Equal(0, Count("BossLv1"));
            KillAll();
            Do("wait 5");
        }
        Assert.Equal(1, Count("BossLv1"));
        // The boss spawns a tentacle after 9 s, and two squids follow 1.2 s later.
        Do("wait 9");
        Assert.NotNull(GameObject.Find("SquidTentacle(Clone)"));
        Do("wait 1.2");
        Assert.Equal(2, Count("Squid"));
        KillAll();
        Do("wait 0.1");
        Assert.Equal(0, Count("BossLv1") + Count("Zombie"));
        Assert.All(Object.FindObjectsOfType<SquidIA>(), s => Assert.Equal(0, s.health));
        // With all enemies dead the level ends: the portal and its destination are set, and the
        // music switches to level 2.
        Assert.Equal("Level 1 complete", TextOf("TxtReady"));
        GameObject portal = GameObject.Find("Portal0");
        Assert.Equal("(-27.00, 181.00, 0.00)", portal.transform.position.ToString());
        Assert.Equal((-10f, 15f), (portal.GetComponent<PortalScript>().x, portal.GetComponent<PortalScript>().y));
        Assert.True(H.Audiolv2.isPlaying);
        Assert.False(H.Audiolv1.isPlaying);
        Do("wait 1.1");
        // The squids are removed within 1.1 s of the end.
        Assert.Equal(0, Count("Squid"));
    }

    [Fact]
    public void ReadyZoneCountsPlayersOnlyAndOnlyTheMasterRunsLevel1()
    {
        // This client joins as non-master and walks into the zone; a coin dropped there is not
        // counted as a ready player.
        JoinBobsRoom("story");
        Walk(1, "1");
        PhotonNetwork.Instantiate("Coin", new Vector3(1, 12, 0), Quaternion.identity, 0);
        Do("wait 0.1");
        Assert.Equal("[1/2]", TextOf("TxtReady"));
        // Bob's player in the zone makes two of two ready: the teleport still happens, but no
        // zombie spawns on this non-master client.
        CopyOf("Bob", "PlayerNb1", new Vector3(0, 11, 0));
        Do("wait 1.1");
        Assert.Equal(175f, Me.transform.position.y);
        Assert.Equal(0, Count("Zombie"));
    }

    [Fact]
    public void Level1GoesOnWhenAPlayerLeavesDuringTheCountdown()
    {
        Lobby();
        Do("join Bob", "wait 0.1");
        GameObject bob = CopyOf("Bob", "PlayerNb1", new Vector3(0, 11, 0));
        Level1();
        Object.Destroy(bob);
        Do("leave Bob");
        // Bob's player and Bob leave after the level has started; setting the timer to 1 s shows
        // the countdown still reaches the boss.
        H.currentTime = 1;
        Do("wait 1.1");
        Assert.Equal(1, Count("BossLv1"));
    }

    [Theory]
    [InlineData(31, 3)]
    [InlineData(26, 5)]
    public void Level1WaveOf3From30sThen5(int time, int wave)
    {
        Solo();
        Level1();
        // The timer crosses 30 or 25 during the 1 s wait: 31 gives a wave of 3 on top of the
        // starting 3 (6 in all), 26 gives 5 (8 in all).
        H.currentTime = time;
        Do("wait 1");
        Assert.Equal(3 + wave, Count("Zombie"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void LevelEndFiresOnce(int level)
    {
        Solo();
        if (level == 1)
        {
            Level1();
            H.currentTime = 1;
            Do("wait 1");
            KillAll();
        }
        else
        {
            Me.Max_health = Me.Actual_health = 1e6f;
            // Level 2 is reached by placing the player at (320, 91), next to the robot boss.
            Me.transform.position = new Vector3(320, 91, 0);
            Do("wait 0.1");
            Object.FindObjectOfType<Bosslv2>().hp = 0;
        }
        Do("wait 0.1");
        Assert.Equal("Level " + level + " complete", TextOf("TxtReady"));
        // Clearing the text and waiting again shows that the end message is written only once.
        H.txtReady.text = "";
        Do("wait 0.1");
        Assert.Equal("", TextOf("TxtReady"));
    }
}
