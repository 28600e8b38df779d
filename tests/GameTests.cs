using System.Linq;
using UnityEngine.InputSystem;
using Xunit;

public class GameTests
{
    [Fact]
    public void UIActionsBuildsItsAssetAndTakesCallbacks()
    {
        var actions = new UIActions();
        Assert.Equal("927325a6-69a3-4591-899f-7eca476243bf", actions.asset.FindActionMap("UIControls").id);
        actions.Enable();
        Assert.True(actions.UIControls.enabled);
        actions.UIControls.Disable();
        Assert.False(actions.UIControls.enabled);
        Assert.Empty(actions);
        Assert.False(actions.Contains(new InputAction()));
        actions.UIControls.SetCallbacks(null);
        actions.Dispose();
        Assert.True(actions.asset == null);
        Assert.Throws<System.ArgumentException>(() => actions.asset.FindActionMap("Gameplay", throwIfNotFound: true));
    }
}
