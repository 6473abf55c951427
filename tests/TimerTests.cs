/*
 * Checks that the hub's Timer text counts down in minutes, "2:0" then "1:0" after 60 s, and shows
 * the boss message once past zero.
 */
using UnityEngine;
using Xunit;

public class TimerTests : Play
{
    [Fact]
    public void CountdownThenBossAppeared()
    {
        Solo();
        var timer = GameObject.Find("Timer").GetComponent<TimerRe>();
        Do("wait 0.1");
        Assert.Equal("2:0", timer.timerText.text);
        Do("wait 60");
        Assert.Equal("1:0", timer.timerText.text);
        Do("wait 61");
        Assert.Equal("A boss is appeared", timer.timerText.text);
    }
}
