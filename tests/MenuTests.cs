/*
 * Covers the main menu's fade-in, connection, hover arrow, scene changes and quit, the options
 * screen and its effect in the hub, and the localized game-over screen. Option values are set,
 * then checked again after reopening the option scene and on the audio sources in the hub.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void MenuFadesConnectsSwitchesScenesAndShowsArrow()
    {
        // The entry transition is shown for about a second and gone by 1.1 s, when the client is
        // connected.
        Do("wait 0.02");
        Assert.True(Shown("TransAnim(Clone)"));
        Do("wait 0.98");
        Assert.True(Shown("TransAnim(Clone)"));
        Do("wait 0.1");
        Assert.False(Shown("TransAnim(Clone)"));
        Assert.True(PhotonNetwork.connectedAndReady);

        var arrow = GameObject.Find("FlecheSolo").GetComponent<Image>();
        Do("hover Solo");
        Assert.True(arrow.enabled);
        // The arrow's sprite changes within 0.1 s of hovering, so it is animated.
        Sprite first = arrow.sprite;
        Do("wait 0.1");
        Assert.NotSame(first, arrow.sprite);
        Do("unhover Solo");
        Assert.False(arrow.enabled);

        // Pressing Options starts the exit transition and disconnects at once; the scene switches
        // between 1.4 and 1.5 s.
        Do("click OnPressButtonOptions");
        Assert.True(Shown("TransAnimEnd(Clone)"));
        Assert.False(PhotonNetwork.connectedAndReady);
        Do("wait 1.4");
        Assert.Equal("Menu", Host.Scene);
        Do("wait 0.1");
        Assert.Equal("Menu-Option", Host.Scene);
        Do("click OnPressRetourMenu", "wait 1.5");
        Assert.Equal("Menu", Host.Scene);
        Do("click OnPressButtonMultiplayer", "wait 1.5");
        Assert.Equal("Menu-Multiplayer", Host.Scene);
        Do("click OnPressButtonQuit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void OptionsRestoredKeptAndApplied()
    {
        Do("wait 0.1", "click OnPressButtonOptions", "wait 1.6");
        // The defaults are the first language and full music volume.
        Assert.Equal(0, GameObject.Find("Language").GetComponent<Dropdown>().value);
        Assert.Equal(1f, GameObject.Find("SliderMusic").GetComponent<Slider>().value);
        // Changed values survive leaving and reopening the options scene.
        Do("set Language 1", "set SliderMusic 0.3", "set SliderSoundEffect 0.6", "wait 0.1",
           "click OnPressRetourMenu", "wait 1.6", "click OnPressButtonOptions", "wait 1.6");
        Assert.Equal(1, GameObject.Find("Language").GetComponent<Dropdown>().value);
        Assert.Equal(0.3f, GameObject.Find("SliderMusic").GetComponent<Slider>().value);
        Assert.Equal(0.6f, GameObject.Find("SliderSoundEffect").GetComponent<Slider>().value);

        Do("click OnPressRetourMenu", "wait 1.6");
        Solo();
        Assert.Equal("Hub", Host.Scene);
        // In the hub the music volume applies to all four music sources, and the effect volume to
        // the player and its weapon.
        foreach (string m in new[] { "MusiqueBackground", "MusiqueLv1", "MusiqueLv2", "MusiqueLv3" })
            Assert.Equal(0.3f, GameObject.Find(m).GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, Me.GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, Me.GetComponentInChildren<WeaponScript>().GetComponent<AudioSource>().volume);
        Do("axis 1 0", "wait 1");
        // Language 1 gives the English countdown.
        Assert.Equal("Survive\n1:00", TextOf("TxtReady"));
    }

    [Theory]
    [InlineData(0, "Vous avez perdu", "Vous êtes mort du diabète")]
    [InlineData(1, "You lost", "You died of diabetes")]
    public void GameOverTextsThenHubAfter5s(int lc, string lost, string diabetes)
    {
        Solo();
        Object.FindObjectOfType<Language>().lc = lc;
        // Zero health followed by a life bar update sends the player to the game-over scene.
        Me.Actual_health = 0;
        Me.Life_bar(Me.Max_health, 0);
        Do("wait 0.1");
        Assert.Equal("GameOver", Host.Scene);
        Assert.Equal(lost, TextOf("GameOverText"));
        Assert.Equal(diabetes, TextOf("DiabeText"));
        // Game over lasts between 4.9 and 5.1 s before the master returns to the hub with the
        // player enabled.
        Do("wait 4.8");
        Assert.Equal("GameOver", Host.Scene);
        Do("wait 0.2");
        Assert.Equal("Hub", Host.Scene);
        Assert.True(Me.enabled);
    }
}
