using System.IO;
using System.Linq;
using UnityEngine.InputSystem;
using Xunit;

public class GameTests
{
    [Fact]
    public void ReadmeSessionShowsTheWinnersAndGoesBackToTheMenu()
    {
        var session = File.ReadAllLines("README.md").SkipWhile(l => l != "## A session").Skip(1)
            .TakeWhile(l => !l.StartsWith("## ")).Where(l => l.StartsWith("    ")).ToArray();
        Program.Start("Menu");
        var shown = session.Select(l => Program.Run(l.Trim())).ToArray();
        Assert.Contains("winners: Team Blue won!  PlayerOne (0 hits) is MVP!", shown[^3]);
        Assert.StartsWith("Scene Menu", shown[^1]);
    }

    [Fact]
    public void UIActionsBuildsItsAssetAndTakesCallbacks()
    {
        var actions = new UIActions();
        Assert.Equal("927325a6-69a3-4591-899f-7eca476243bf", actions.asset.FindActionMap("UIControls").id);
        Assert.Throws<System.ArgumentException>(() => actions.asset.FindActionMap("Gameplay", throwIfNotFound: true));
        actions.Enable();
        Assert.True(actions.UIControls.enabled);
        actions.UIControls.Disable();
        Assert.False(actions.UIControls.enabled);
        Assert.Empty(actions);
        Assert.False(actions.Contains(new InputAction()));
        actions.UIControls.SetCallbacks(null);
        actions.Dispose();
        Assert.True(actions.asset == null);
    }
}
