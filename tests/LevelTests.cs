/*
 * Exercises levels 2 and 3: chest, key and door, bridge, and the robot and dragon bosses with
 * their hit-point phases. Bosses are pushed between phases by writing hp directly, and spawned
 * objects are found by their "(Clone)" names. Fired counts distinct enemy bullets over a fixed
 * window, giving a fire rate to compare between phases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Collects every active GameObject named after the prefab with Unity's "(Clone)" suffix.
    /// </summary>
    static GameObject[] All(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();
    static Hub H => GameObject.Find("HubManager").GetComponent<Hub>();

    static int Fired()
    {
        // Bullets already present are the baseline; the set keeps each bullet once however many
        // samples see it.
        var seen = All("EnemyBullet").ToHashSet();
        int before = seen.Count;
        // 220 samples of 0.02 s cover 4.4 s; a bullet created and destroyed between two samples is
        // not counted.
        for (int n = 0; n < 220; n++) { Do("wait 0.02"); seen.UnionWith(All("EnemyBullet")); }
        return seen.Count - before;
    }

    [Fact]
    public void ChestKeyDoorBridgeAndRobotBoss()
    {
        Solo();
        Me.Actual_health = 1e6f;
        Me.transform.position = new Vector3(263, 91, 0);
        // Walking right for 0.7 s from (263, 91) opens the chest, which drops one key, one potion
        // and three coins.
        Do("axis 1 0", "wait 0.7", "axis 0 0", "wait 1.2");
        Assert.Equal(new[] { 1, 1, 3 }, new[] { "Key", "HealingPotion", "Coin" }.Select(n => All(n).Length));
        // Continuing right, the door is removed and the key used up; further on the wall is hidden
        // and the bridge shown.
        Do("axis 1 0", "wait 1.6");
        Assert.Null(GameObject.Find("Door"));
        Assert.False(Me.key);
        Do("wait 1.6");
        Assert.False(H.MurPont.activeSelf);
        Assert.True(H.Pont.activeSelf);
        Do("wait 1.7", "axis 0 0");
        var boss = GameObject.FindGameObjectWithTag("BossLv2").GetComponent<Bosslv2>();
        Assert.Equal("(380.80, 239.20, 0.00)", boss.transform.position.ToString());
        // After 1 s in the arena the robot has fired eight bullets.
        Do("wait 1");
        Assert.Equal(8, All("EnemyBullet").Length);
        // 1500 and 1000 act as the 75% and 50% marks checked in the theory below: the first brings
        // four lasers at right angles around the boss, the second a single projectile.
        boss.hp = 1500;
        Do("wait 0.1");
        Assert.Equal("(380.00, 233.00) 270 (386.00, 237.00) 0 (381.00, 241.00) 90 (376.00, 237.00) 180",
            string.Join(" ", All("LaserBoss").Select(l => $"{(Vector2)l.transform.position} {l.transform.rotation.eulerAngles.z:F0}")));
        Assert.Empty(All("Projectile"));
        boss.hp = 1000;
        Do("wait 0.02");
        Assert.Single(All("Projectile"));
        boss.hp = 0;
        Do("wait 0.1");
        // On the robot's death the Portal0 object moves here, Portal2 gets its destination and
        // level-3 music starts.
        Assert.Equal("Level 2 complete", TextOf("TxtReady"));
        Assert.Equal("(380.00, 215.00, 0.00)", GameObject.Find("Portal0").transform.position.ToString());
        var p2 = GameObject.Find("Portal2").GetComponent<PortalScript>();
        Assert.Equal("(-75.00, 23.00, 0.00) 224 -32", $"{p2.transform.position} {p2.x} {p2.y}");
        Assert.True(H.Audiolv3.isPlaying);
    }

    [Fact]
    public void DragonBossPhasesAndLevel3End()
    {
        Solo();
        Me.Actual_health = 1e6f;
        Me.transform.position = new Vector3(232, -32, 0);
        // Within 0.04 s the dragon is in place and the player has dropped from y -32 to -40.
        Do("wait 0.04");
        var boss = GameObject.FindGameObjectWithTag("BossLv3").GetComponent<BossLv3>();
        Assert.Equal("(224.00, -24.00, 0.00) (232.00, -40.00, 0.00)", $"{boss.transform.position} {Me.transform.position}");
        Assert.Equal(20, Fired());
        boss.hp = 1500;
        Do("wait 0.02");
        Assert.Equal("(-235.00, -37.00) (215.00, -37.00) (224.00, -28.00) (224.00, -47.00)",
            string.Join(" ", All("Nounours").Select(n => (Vector2)n.transform.position)));
        boss.hp = 1000;
        Do("wait 0.02");
        // The third-phase projectile appears at the player's position, and the fire count doubles
        // from 20 to 40.
        Assert.Equal(Me.transform.position, Assert.Single(All("Projectile")).transform.position);
        Assert.Equal(40, Fired());
        // Bombom is shown only once level 3 is complete.
        Assert.False(H.Bombom.activeSelf);
        boss.hp = 0;
        Do("wait 0.1");
        Assert.Equal("Level 3 complete", TextOf("TxtReady"));
        Assert.True(H.Bombom.activeSelf);
    }

    [Theory]
    [InlineData("RobotBossLv2")]
    [InlineData("DragonBossLv3")]
    public void BossPhasesAt75And50PercentOfStartingHpOnce(string prefab)
    {
        Solo();
        Me.Actual_health = 1e6f;
        var go = PhotonNetwork.Instantiate(prefab, new Vector3(0, 100, 0), Quaternion.identity, 0);
        // The cast to object gives both operands of ?? a common type; dynamic lets the same
        // enabled and hp writes reach either boss class.
        dynamic boss = (object)go.GetComponent<Bosslv2>() ?? go.GetComponent<BossLv3>();
        boss.enabled = true;
        // A starting hp of 400 puts the marks at 300 (75%) and 200 (50%).
        boss.hp = 400;
        Do("wait 0.02");
        // Each pair is an hp value and the phase logs expected so far: 301 logs nothing, 300 logs
        // Phase2, 201 does not log it again, 200 adds Phase3.
        foreach (var (hp, logs) in new[] { (301, ""), (300, "Phase2"), (201, "Phase2"), (200, "Phase2 Phase3") })
        {
            boss.hp = hp;
            Do("wait 0.1");
            Assert.Equal(logs, string.Join(" ", Host.Logs.Where(l => l.StartsWith("Phase"))));
        }
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void ChestOpensForThePlayerAfterOtherContactsAndDropsOnTheMasterOnly(bool master, int keys)
    {
        if (master) Solo(); else JoinBobsRoom("story");
        // A coin touches the chest before the player does, checking that other contacts do not
        // open or use it up.
        PhotonNetwork.Instantiate("Coin", new Vector3(270, 91, 0), Quaternion.identity, 0);
        Do("wait 0.1");
        Me.transform.position = new Vector3(270, 91, 0);
        Do("wait 1.5");
        // The master gets a key and a non-master none, but in both cases the chest component is
        // gone.
        Assert.Equal(keys, All("Key").Length);
        Assert.Null(GameObject.Find("Chest")?.GetComponent<ChestScript>());
    }
}
