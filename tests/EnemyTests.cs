/*
 * Checks player movement, mana, death and enemy behaviour through the inherited Do script. Spawn
 * places prefabs relative to the local player, and Drops counts the coins and healing potions
 * present. The tests cover zombies, squids, tentacles and projectiles in solo play, death in the
 * arena, and a squid owned by another client.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
    static GameObject Spawn(string prefab, float dx, float dy) =>
        PhotonNetwork.Instantiate(prefab, Me.transform.position + new Vector3(dx, dy, 0), Quaternion.identity, 0);

    static int Drops => Object.FindObjectsOfType<CoinScript>().Length + Object.FindObjectsOfType<HealingPotion>().Length;

    [Fact]
    public void PlayerMovesRefillsManaAndDiesIntoGameOver()
    {
        Solo();
        PlayerScript p = Me;
        Do("axis -1 0", "wait 0.5");
        Assert.Equal(-15.79f, p.transform.position.x, 2);
        Assert.False(p.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1f, p.GetComponent<Animator>().GetFloat("speed"));
        Do("axis 1 0", "wait 0.1", "axis 0 0", "wait 0.02");
        Assert.True(p.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(0f, p.GetComponent<Animator>().GetFloat("speed"));
        p.fillmana = 0.5f;
        // Mana grows back 0.2 per second: 0.5 becomes 0.7 after 1 s, and 2 s later it would pass 1
        // but stays at 1.
        Do("wait 1");
        Assert.Equal(0.7f, p.mana_bar.fillAmount, 3);
        Do("wait 2");
        Assert.Equal(1f, p.fillmana);
        // One zombie touch takes 20 health, shown as a 0.8 bar; a second touch at 20 health ends
        // the game.
        Spawn("WombieQuiCour", 0, 0);
        Do("wait 0.1");
        Assert.Equal(0.8f, p.health_bar.fillAmount);
        p.Actual_health = 20;
        Spawn("WombieQuiCour", 0, 0);
        Do("wait 0.1");
        Assert.Equal("GameOver", Host.Scene);
    }

    [Fact]
    public void ArenaDeathPutsPlayerOutAndChecksWinner()
    {
        // Walks the menu into the pvp arena with no player name typed, then starts the match.
        Do("wait 0.1", "click OnPressButtonMultiplayer", "wait 1.6", "type RoomName pvp", "click OnPressButtonValider",
            "wait 0.2", "click OnPressButtonStart", "wait 0.1");
        PlayerScript p = Me;
        Assert.True(p.br && p.enabled);
        p.Actual_health = 10;
        p.transform.position = new Vector3(100, 0, 0);
        Do("wait 1");
        Assert.False(p.is_alive || p.enabled || p.GetComponentInChildren<WeaponScript>().enabled);
        Assert.Equal("Arena_Pvp", Host.Scene);
        Do("wait 2");
        Assert.Equal("personne n'a gagné", TextOf("PanelWin"));
    }

    [Fact]
    public void SquidOfAnotherClientNeitherShootsNorDiesHere()
    {
        JoinBobsRoom("story");
        var s = CopyOf("Bob", "Squid", Me.transform.position + new Vector3(0, -6, 0)).GetComponent<SquidIA>();
        Do("wait 2.1");
        Assert.Null(GameObject.Find("Projectile(Clone)"));
        // The squid belongs to Bob, so zero health is expected not to start its death animation
        // here, and the RPC to all must not make this client log a failed network remove.
        s.health = 0;
        Do("wait 0.1");
        Assert.Equal(0f, s.GetComponent<Animator>().GetFloat("mort"));
        s.GetComponent<PhotonView>().RPC("MortRPC", PhotonTargets.All);
        Do("wait 1.1");
        Assert.False(Logged("Failed to 'network-remove'"));
    }

    [Fact]
    public void EnemiesChaseHurtShootAndDrop()
    {
        Solo();
        PlayerScript p = Me;
        GameObject z = Spawn("WombieQuiCour", 0, -10);
        Do("wait 1");
        // After 1 s the zombie, which started 10 below, is 7 below: it has closed 3 units.
        Assert.Equal(-7f, z.transform.position.y - p.transform.position.y, 2);
        Do("wait 3");
        Assert.Equal(80f, p.Actual_health);
        z.GetComponent<ZombieScript>().health = 0;
        Do("wait 0.02");
        Assert.True(z == null);
        Assert.Equal(1, Drops);

        p.Actual_health = 100;
        GameObject s = Spawn("Squid", 0, -2);
        Do("wait 2.1");
        // The squid is expected to stop about 4 units from the player and fire within 2.1 s; the
        // projectile hits for 20 within 0.5 s and is removed.
        Assert.InRange(Vector2.Distance(s.transform.position, p.transform.position), 4f, 4.1f);
        Assert.NotNull(GameObject.Find("Projectile(Clone)"));
        Do("wait 0.5");
        Assert.Equal(80f, p.Actual_health);
        Assert.Null(GameObject.Find("Projectile(Clone)"));
        int drops = Drops;
        s.GetComponent<SquidIA>().health = 0;
        Do("wait 1.05");
        Assert.True(s == null);
        Assert.Equal(drops + 1, Drops);

        GameObject t = Spawn("SquidTentacle", 0, 0);
        // The tentacle hurts for 20 only between 0.9 s and 1.1 s after spawning, and it is gone by
        // 2.1 s.
        Do("wait 0.9");
        Assert.Equal(80f, p.Actual_health);
        Do("wait 0.2");
        Assert.Equal(60f, p.Actual_health);
        Do("wait 1");
        Assert.True(t == null);

        GameObject b = Spawn("Projectile", 0, -60);
        Do("wait 1");
        // After the player steps 20 left, the projectile's x is expected to stay below the
        // player's x plus 19, and the projectile is gone by 3.1 s.
        p.transform.position += new Vector3(-20, 0, 0);
        Do("wait 1.9");
        Assert.True(b != null && b.transform.position.x < p.transform.position.x + 19);
        Do("wait 0.2");
        Assert.True(b == null);
    }
}
