using UnityEngine;
using Xunit;
using static Host;

public class MainSceneTests
{
    [Fact]
    public void M10_AlertClearsAfterItsTimeoutAndANewMessageCancelsTheOld()
    {
        Main();
        Library.alert.Show("first", 1);
        Engine.Run(0.5f);
        Library.alert.Show("second", 1);
        Engine.Run(0.7f);
        Assert.Equal("second", Text("Alert"));
        Engine.Run(0.4f);
        Assert.Null(Text("Alert"));
        Library.alert.Show("third", 5);
        Library.alert.ClearAlert();
        Assert.Null(Text("Alert"));
        Assert.False(Library.alert.IsShow);
    }
}
