/*
 * Checks shooting and spells through the inherited Do script. N counts the live clones of a prefab
 * by name, and Spawn places prefabs through PhotonNetwork.Instantiate with a rotation about z. The
 * tests cover weapon aim and fire rate, the spells each skin casts on the right button and their
 * mana cost, the dragon's echo, and which targets a bullet hits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
    /// <summary>
    /// Only objects active in the hierarchy are found, so inactive clones are not counted.
    /// </summary>
    static int N(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    static T Spawn<T>(string prefab, float x, float y, float z = 0) =>
        PhotonNetwork.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.Euler(0, 0, z), 0).GetComponent<T>();

    [Fact]
    public void WeaponAimsFiresAndBulletsHurt()
    {
        Solo();
        var w = Me.GetComponentInChildren<WeaponScript>().GetComponent<SpriteRenderer>();
        Do("mouse -50 11.2", "wait 0.02");
        Assert.True(w.flipY);
        Assert.Equal(180, w.transform.rotation.eulerAngles.z, 0);
        Do("mouse 1 -50", "press Mouse0", "wait 0.02");
        Assert.False(w.flipY);
        // With the button held, the first bullet exists by 0.2 s and a second by 0.62 s; both are
        // gone 1.8 s after that.
        Do("wait 0.18");
        Assert.Equal(1, N("Bullet"));
        Do("wait 0.02", "release Mouse0", "wait 0.4");
        Assert.Equal(2, N("Bullet"));
        Do("wait 1.8");
        Assert.Equal(0, N("Bullet"));
        var z = Spawn<ZombieScript>("WombieQuiCour", -10.6f, 20);
        z.speed = 0;
        // The shot aimed up at the still zombie is expected to leave it at 20 health, to vanish,
        // and to leave one Explosion that lasts under 2 s.
        Do("mouse -10.7 50", "press Mouse0", "wait 0.02", "release Mouse0", "wait 0.5");
        Assert.Equal(20, z.health);
        Assert.Equal(0, N("Bullet"));
        Assert.Equal(1, N("Explosion"));
        Do("wait 2");
        Assert.Equal(0, N("Explosion"));
        Assert.Equal(100, Me.Actual_health);
        Assert.False(Logged("Exception"));
    }

    [Theory]
    [InlineData("PlayerNb1", 8, 0, 0, 0, 0, 0)]
    [InlineData("HeliHat", 0, 1, 0, 0, 0, 0)]
    [InlineData("PlayerShip", 0, 0, 3, 0, 0, 0)]
    [InlineData("OneEYe", 0, 0, 0, 1, 0, 0)]
    [InlineData("PlayerSquid", 0, 0, 0, 0, 1, 0)]
    [InlineData("TopHat", 0, 0, 0, 0, 0, 1)]
    [InlineData("Ghost", 0, 1, 3, 1, 1, 1)]
    public void SpellBySkinOnRightButton(string skin, params int[] n)
    {
        Solo();
        Object.Destroy(Me.gameObject);
        var p = Spawn<PlayerScript>(skin, 0, 100);
        p.enabled = true;
        Do("wait 0.02", "mouse 0 10", "press Mouse1", "wait 0.04", "release Mouse1");
        string[] spells = { "Fireball", "Tondeuse", "Tornade", "Laser", "Velkoz", "Boomerang" };
        Assert.Equal(n, spells.Select(N));
        Assert.InRange(p.fillmana, 0.4f, 0.41f);
        // Moving left for 0.3 s checks that each Tondeuse follows the player, staying 2 units
        // above.
        Do("axis -1 0", "wait 0.3", "axis 0 0");
        foreach (var r in Object.FindObjectsOfType<tondeuse>())
            Assert.True(Vector3.Distance(r.transform.position, p.transform.position + new Vector3(0, 2, 0)) < 0.01f);
        Do("wait 0.4");
        // Each Velkoz is expected to have split into two bullets by now.
        Assert.Equal(2 * n[4], N("Bullet"));
        Do("wait 0.8");
        Assert.Equal(new int[6], spells.Select(N));
        Assert.Equal(100, p.Actual_health);
        Assert.False(Logged("Exception"));
        p.fillmana = 1;
        Do("press R", "wait 0.02");
        Assert.InRange(p.fillmana, 0.6f, 0.61f);
    }

    [Fact]
    public void DragonEchoesEvery2sInRandomColour()
    {
        Solo();
        Me.Actual_health = 1e6f;
        Me.transform.position = new Vector3(232, -32, 0);
        Do("wait 0.1");
        // Placed by the boss, the player sees an Echo within 0.1 s that is gone by 0.7 s, and the
        // next one appears between 1.3 s and 2.2 s.
        Assert.NotEqual(Color.white, GameObject.Find("DragonBossLv3(Clone)").GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, N("Echo"));
        Do("wait 0.6");
        Assert.Equal(0, N("Echo"));
        Do("wait 0.6");
        Assert.Equal(0, N("Echo"));
        Do("wait 0.9");
        Assert.Equal(1, N("Echo"));
    }

    [Fact]
    public void VelkozOfAnotherClientSplitsOnlyThere()
    {
        JoinBobsRoom("story");
        Spawn<ZombieScript>("WombieQuiCour", 0, 100).speed = 0;
        // Both Velkoz belong to Bob, so no bullets are expected from them on this client, even
        // beside a zombie.
        CopyOf("Bob", "Velkoz", new Vector3(-5, 100, 0));
        CopyOf("Bob", "Velkoz", new Vector3(-5, 50, 0));
        Do("wait 0.6");
        Assert.Equal(0, N("Bullet"));
    }

    [Theory]
    [InlineData("Bullet", 100)]
    [InlineData("Tornade", 90)]
    public void Bullet_SparesShooterAndStopsUnlessPiercing(string prefab, float otherHealth)
    {
        Solo();
        var other = Spawn<PlayerScript>("PlayerNb1", -10.78f, 17);
        var z = Spawn<ZombieScript>("WombieQuiCour", -10.78f, 14);
        z.speed = 0;
        // A rotation of 90 about z turns the bullet's right vector into (0, 1, 0), so it flies up
        // through the zombie at y 14 toward the other player at y 17. A Bullet stops at the
        // zombie, while a Tornade goes on and takes 10 from the other player.
        Spawn<BulletScript>(prefab, -10.78f, 11.05f, 90).lanceur = Me;
        Do("wait 1");
        Assert.Equal(20, z.health);
        Assert.Equal(otherHealth, other.Actual_health);
        Assert.Equal(100, Me.Actual_health);
        Assert.Equal(0, N(prefab));
    }
}
