/*
 * Walks the solo player to the skin merchant, opens its menu with E and buys or reselects skins. A
 * purchase replaces the player object with the skin's prefab, so Me is looked up again after each
 * click. Gold and owned skins carry over to the new object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    static void Enter(int gold)
    {
        Me.gold_amount = gold;
        // One second left from the hub spawn reaches the merchant; E is held over a short wait to
        // open the menu.
        Do("axis -1 0", "wait 1", "axis 0 0", "press E", "wait 0.02", "release E");
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void SkinMerchantShowsPricesAndSwapsSkins()
    {
        Solo();
        Enter(200);
        Assert.True(Shown("MenuSkin"));
        Assert.Equal("Unlocked 150 G 200 G 250 G 300 G 350 G 5000 G", string.Join(" ",
            new[] { "Normal", "Helihat", "OneEye", "Ship", "Squid", "TopHat", "Ghost" }.Select(s => TextOf("Price" + s))));
        var old = Me;
        // Ghost costs 5000, more than the 200 held, so the player object is unchanged.
        Do("click Button_Ghost", "wait 0.02");
        Assert.Same(old, Me);
        Do("click Button_HeliHat", "wait 0.02");
        Assert.Equal("HeliHat(Clone)", Me.name);
        // HeliHat costs 150: 200 - 150 leaves 50, and the new player's bullets name it as the
        // shooter.
        Assert.Equal("50", Me.gold_text.text);
        Do("mouse 1 -50", "press Mouse0", "wait 0.2", "release Mouse0");
        Assert.Contains(Object.FindObjectsOfType<BulletScript>(), b => b.lanceur == Me);
        Enter(50);
        Assert.Equal("Unlocked", TextOf("PriceHelihat"));
        Do("click Button_quit");
        Assert.False(Shown("MenuSkin"));
        Assert.True(Shown("TxtE"));
        // Reselecting Normal is free and keeps both the gold and the bought HeliHat flag.
        Do("click Button_Normal", "wait 0.02");
        Assert.Equal("PlayerNb1(Clone)", Me.name);
        Assert.Equal(50, Me.gold_amount);
        Assert.True(Me.skins[1]);
        // Escape opens the return prompt; confirming leaves the room and goes to the menu.
        Do("press Escape", "wait 0.02", "release Escape");
        Assert.True(Shown("RetourAuMenu"));
        Do("click Cancel");
        Assert.False(Shown("RetourAuMenu"));
        Do("click Retour_Menu", "wait 0.02");
        Assert.Equal("Menu", Host.Scene);
        Assert.Null(PhotonNetwork.room);
    }

    /// <summary>
    /// Each price is paid exactly, down to 0 gold; a skin already owned costs nothing, so 300 stays
    /// 300.
    /// </summary>
    [Theory]
    [InlineData("OneEye", "OneEYe", 2, 200, false, 0)]
    [InlineData("Ship", "PlayerShip", 3, 250, false, 0)]
    [InlineData("Squid", "PlayerSquid", 4, 300, false, 0)]
    [InlineData("TopHat", "TopHat", 5, 350, false, 0)]
    [InlineData("OneEye", "OneEYe", 2, 300, true, 300)]
    public void SkinMerchant_BuysAtExactPriceAndReselectsOwnedForFree(string button, string prefab, int skin, int gold, bool owned, int left)
    {
        Solo();
        Me.skins[skin] = owned;
        Enter(gold);
        Do("click Button_" + button, "wait 0.02");
        Assert.Equal(prefab + "(Clone)", Me.name);
        Assert.Equal(left, Me.gold_amount);
        Assert.True(Me.skins[skin]);
    }
}
