using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimerTests : Play
{
    [Fact]
    public void J18_CountdownThenBossAppeared()
    {
        // No scene holds TimerRe, so it goes on an object made here.
        var timer = new GameObject("Timer").AddComponent<TimerRe>();
        timer.timerText = new GameObject("TimerText").AddComponent<Text>();
        Do("wait 0.1");
        Assert.Equal("2:0", timer.timerText.text);
        Do("wait 60");
        Assert.Equal("1:0", timer.timerText.text);
        Do("wait 61");
        Assert.Equal("A boss is appeared", timer.timerText.text);
    }
}
