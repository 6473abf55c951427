/*
 * Checks that Solo opens the hub in a one-player room, with the local player enabled at its spawn
 * point and none of one ready.
 */
using UnityEngine;
using Xunit;

public class HubTests : Play
{
    [Fact]
    public void SoloOpensTheHubWithTheLocalPlayer()
    {
        Solo();
        Assert.Equal("Hub", Host.Scene);
        Assert.True(Me.enabled);
        Assert.Equal(new Vector3(-10.78546f, 11.05012f, 0).ToString(), Me.transform.position.ToString());
        Assert.Equal("[0/1]", TextOf("TxtReady"));
        Assert.Equal(1, PhotonNetwork.room.MaxPlayers);
    }
}
