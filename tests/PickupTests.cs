/*
 * Drops pickups onto the local player and checks gold, healing and its cap, the key and its icon,
 * and the door, which takes the key and clears every player's key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests : Play
{
    static void Drop(string prefab)
    {
        // Spawns at the player's position so the pickup is collected during the 0.5 s wait.
        PhotonNetwork.Instantiate(prefab, Me.transform.position, Quaternion.identity, 0);
        Do("wait 0.5");
    }

    [Fact]
    public void CoinPotionKeyAndDoorSyncingKeys()
    {
        Solo();
        var me = Me;
        // A second player far below holds a key, showing that the door clears keys on all players.
        var other = PhotonNetwork.Instantiate("PlayerNb1", new Vector3(0, -100, 0), Quaternion.identity, 0).GetComponent<PlayerScript>();
        other.key = true;
        Drop("Coin");
        Assert.Equal("20", me.gold_text.text);
        me.Actual_health = 50;
        Drop("HealingPotion");
        // A potion adds 20 health: 50 becomes 70, a fill of 0.7 out of 100; from 90 it stops at
        // 100.
        Assert.Equal(70, me.Actual_health);
        Assert.Equal(0.7f, me.health_bar.fillAmount, 3);
        Drop("Key");
        Assert.True(me.key);
        Image icon = me.uiclé.GetComponent<Image>();
        Assert.Same(Host.FindPrefab("Key").GetComponent<KeyScript>().sp, icon.sprite);
        me.transform.position = new Vector3(285, 91, 0);
        Do("wait 0.1");
        Assert.Null(GameObject.Find("Door"));
        Assert.False(me.key || other.key);
        Assert.Null(icon.sprite);
    }

    [Fact]
    public void PotionCapsAtMaxHealth()
    {
        Solo();
        Me.Actual_health = 90;
        Drop("HealingPotion");
        Assert.Equal(100, Me.Actual_health);
    }

    [Fact]
    public void DoorIgnoresPlayerWithoutKey()
    {
        Solo();
        Me.transform.position = new Vector3(285, 91, 0);
        Do("wait 0.2");
        // x 285 is the door; without a key it stays.
        Assert.NotNull(GameObject.Find("Door").GetComponent<DoorScript>());
    }
}
