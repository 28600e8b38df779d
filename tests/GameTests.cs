/*
 * Drives the game through Program.Run text commands, each test starting a scene and then asserting
 * on the objects, UI labels, physics values and sounds left behind. Commands used are join, a
 * player tag followed by an action and optional value, wait with seconds, trigger and collide
 * naming two objects, key and show. Play loads a scene before its commands, while Run only feeds
 * more commands into whatever is loaded. Tagged looks objects up by tag, and a null result is how
 * tests check that an object is gone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// Each job played through the example's scenes and commands
public class GameTests
{
    /// <summary>
    /// Commands run in order, and the outputs come back in the same order, so a test can index the
    /// last ones.
    /// </summary>
    static string[] Run(params string[] commands)
    {
        return commands.Select(Program.Run).ToArray();
    }

    static string[] Play(string scene, params string[] commands)
    {
        Program.Start(scene);
        return Run(commands);
    }

    /// <summary>
    /// The countdown reaches the arena after 2.8 + 1.5 = 4.3 s in the start test, so waiting 4.5 s
    /// leaves both players in SampleScene.
    /// </summary>
    static string[] Arena(params string[] commands)
    {
        Play("Menu", "join", "join", "TeamA1 StartGame", "wait 4.5");
        return Run(commands);
    }

    static GameObject Tagged(string tag)
    {
        return GameObject.FindGameObjectWithTag(tag);
    }

    [Fact]
    public void ReadmeSessionShowsTheWinnersAndGoesBackToTheMenu()
    {
        // Keeps only the four-space indented lines between the "## A session" heading and the next
        // "## " heading, trimmed, so the README's example session is replayed as commands.
        var session = File.ReadAllLines("README.md").SkipWhile(l => l != "## A session").Skip(1)
            .TakeWhile(l => !l.StartsWith("## ")).Where(l => l.StartsWith("    ")).Select(l => l.Trim()).ToArray();
        var shown = Play("Menu", session);
        Assert.Contains("winners: Team Blue won!  PlayerOne (0 hits) is MVP!", shown[^3]);
        Assert.StartsWith("Scene Menu", shown[^1]);
    }

    [Fact]
    public void JoinTagsAndPlacesEachPlayerAndClosesAtTheCount()
    {
        Play("Menu", "join", "join");
        var a = Tagged("TeamA1");
        var b = Tagged("TeamB1");
        // The second player mirrors the first: x 4 instead of -4, layer 9 instead of 8, and a
        // local x scale of -1.
        Assert.Equal(("PlayerOne(Clone)", 8, -4f, 1f), (a.name, a.layer, a.transform.position.x, a.transform.localScale.x));
        Assert.Equal(("PlayerTwo(Clone)", 9, 4f, -1f), (b.name, b.layer, b.transform.position.x, b.transform.localScale.x));
        Assert.Equal("TeamB1", b.GetComponent<Player>().headCollider.tag);
        Assert.True(Sounds.MyInstance.join.isPlaying);
        // With the player count still at two, a third join is refused.
        Assert.Equal("Joining is closed", Program.Run("join"));
    }

    [Fact]
    public void FirstPlayerSetsTheCountFromTwoToEightNeverBelowThePlayers()
    {
        // One press from the first player takes the count from 2 to 4, adds platforms to match and
        // reopens joining.
        Play("Menu", "join", "join", "TeamA1 AddRemove 1");
        Assert.Equal("4", UIManager.MyInstance.playerCountLBL.text);
        Assert.Equal(4, Object.FindObjectsOfType<Platform>().Length);
        Assert.True(Object.FindObjectOfType<PlayerInputManager>().joiningEnabled);
        // TeamB1's press is ignored, and TeamA1's three go 4, 6, then stay at the cap of 8.
        Run("TeamB1 AddRemove 1", "TeamA1 AddRemove 1", "TeamA1 AddRemove 1", "TeamA1 AddRemove 1");
        Assert.Equal("8", UIManager.MyInstance.playerCountLBL.text);
        // With three players, the three decreases go 8, 6, then stay at 4, because 2 would be
        // fewer than the players.
        Run("join", "TeamA1 AddRemove -1", "TeamA1 AddRemove -1", "TeamA1 AddRemove -1");
        Assert.Equal("4", UIManager.MyInstance.playerCountLBL.text);
        // A fourth player with the count at 4 stays at 4 and fills the game, so joining closes.
        Run("join", "TeamA1 AddRemove -1");
        Assert.False(Object.FindObjectOfType<PlayerInputManager>().joiningEnabled);
    }

    [Fact]
    public void StartFreezesThePlayersCountsDownAndLoadsTheArena()
    {
        Play("Menu", "join", "join", "TeamA1 StartGame");
        Assert.Equal(RigidbodyConstraints.FreezeAll, Tagged("TeamA1").GetComponent<Rigidbody>().constraints);
        Assert.Equal("3", UIManager.MyInstance.countDown.text);
        // After 2.8 s the label has moved from "3" to "START", and 1.5 s later the arena is
        // loaded.
        Run("wait 2.8");
        Assert.Equal("START", UIManager.MyInstance.countDown.text);
        Run("wait 1.5");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, Tagged("TeamA1").GetComponent<Rigidbody>().constraints);
        Assert.Equal(2, PlayerPrefs.GetInt("playercount"));
    }

    [Fact]
    public void ArenaWakesThePlatformsForTheCountAndPlacesThePlayers()
    {
        Arena();
        // With a count of two, only one platform per side is active in the arena.
        Assert.Equal(new[] { "plattform_L1", "plattform_R1" }, Object.FindObjectsOfType<Platform>().Select(p => p.name).OrderBy(n => n));
        Assert.Equal(new Vector3(4, 1, 0), Tagged("TeamB1").transform.position);
        Assert.Equal((1, 1), (GameManager.MyInstance.counterTeamA, GameManager.MyInstance.counterTeamB));
    }

    [Fact]
    public void PlayersMoveCrouchAimAndJumpOnlyWhenGrounded()
    {
        Play("Menu", "join", "TeamA1 Move 1,0", "TeamA1 Garshing 0,-1", "TeamA1 Aiming 0,1");
        var player = Tagged("TeamA1");
        var animator = player.GetComponent<Animator>();
        Assert.Equal((5f, 5f), (player.GetComponent<Rigidbody>().velocity.x, animator.GetLayerWeight(5)));
        Assert.True(player.transform.position.x > -4);
        Assert.InRange(animator.GetLayerWeight(2), 0.01f, 0.1f);
        // The second jump comes while airborne, so vertical velocity stays at 5.
        Run("TeamA1 MoveKeyBoard -1", "TeamA1 Jump", "TeamA1 Jump");
        Assert.Equal(new Vector3(-5, 5, 0), player.GetComponent<Rigidbody>().velocity);
        // Touching the spawn point grounds the player again, and the next jump is accepted.
        Run("trigger TeamA1 TeamA1Spawnpoint", "TeamA1 Jump");
        Assert.Equal(4f, player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void ShootChargesThenFiresAnArrowInThePlayersColour()
    {
        // The first Shoot starts charging, and half a second lights four charge dots; the second
        // Shoot fires.
        Play("Menu", "join", "TeamA1 Shoot", "wait 0.5");
        var player = Tagged("TeamA1").GetComponent<Player>();
        Assert.Equal(4, player.chargeDots.Count(d => d.activeSelf));
        Run("TeamA1 Shoot");
        var arrow = Tagged("TeamA1Arrow");
        Assert.Equal(10, arrow.layer);
        Assert.Equal(player.ownColor.color, arrow.GetComponent<Renderer>().material.color);
        Assert.True(arrow.GetComponent<Rigidbody>().velocity.x > 10);
        Assert.Equal((true, -0.4f), (Sounds.MyInstance.fireArrow.isPlaying, Sounds.MyInstance.fireArrow.panStereo));
        Assert.DoesNotContain(player.chargeDots, d => d.activeSelf);
    }

    [Fact]
    public void ArrowHitMovesThePlatformUp()
    {
        // Two Shoots make an arrow, TeamB1 stands on plattform_R1, and the arrow hitting TeamB1
        // raises that platform by about one unit.
        Arena("TeamA1 Shoot", "TeamA1 Shoot", "trigger TeamB1 plattform_R1", "collide TeamB1 TeamA1Arrow", "wait 0.3");
        Assert.InRange(GameManager.MyInstance.plattform_R1.transform.position.y, 1f, 1.1f);
        Assert.Null(Tagged("TeamA1Arrow"));
        Assert.True(Sounds.MyInstance.damage.isPlaying);
    }

    [Fact]
    public void LaserOrbGivesTheLaserWhichCountsEachEnemyOnce()
    {
        // After 25 s, the Orb touching TeamB1 gives that player an arrow that survives, and
        // TeamA1's arrow hitting the Orb removes the Orb.
        Arena("wait 25", "collide Orb TeamB1", "TeamB1 Shoot", "TeamB1 Shoot", "TeamA1 Shoot", "TeamA1 Shoot", "collide Orb TeamA1Arrow");
        Assert.NotNull(Tagged("TeamB1Arrow"));
        Assert.Null(Object.FindObjectOfType<Orb>());
        // TeamB1 is touched by the laser twice, yet it counts as one hit and the platform rises
        // only once.
        Run("TeamA1 Shoot", "wait 0.3", "trigger TeamB1 plattform_R1", "wait 0.2", "trigger Laser TeamB1", "trigger Laser TeamB1", "wait 0.4");
        Assert.Equal(1, Tagged("TeamA1").GetComponent<Player>().mvpCount);
        Assert.InRange(GameManager.MyInstance.plattform_R1.transform.position.y, 1f, 1.1f);
        Run("trigger TeamA1 Death");
        Assert.Contains("PlayerTwo (0 hits) is MVP!", UIManager.MyInstance.winners.text);
    }

    [Fact]
    public void ShieldOrbRaisesAShieldThatStopsArrowsUntilALaserBreaksIt()
    {
        // The ShieldOrb touching the player leaves the shield off; only TeamB1's arrow hitting it
        // turns the shield on.
        Arena("wait 25", "trigger TeamB1 plattform_R1", "collide ShieldOrb TeamB1");
        var platform = GameManager.MyInstance.plattform_R1;
        Assert.False(platform.GetComponentInChildren<SphereCollider>().enabled);
        Run("TeamB1 Shoot", "TeamB1 Shoot", "collide ShieldOrb TeamB1Arrow");
        Assert.True(platform.GetComponentInChildren<SphereCollider>().enabled);
        Assert.True(platform.GetComponentInChildren<Rotationscript>().GetComponent<ParticleSystem>().isPlaying);
        // With the shield up, TeamA1's arrow hitting TeamB1 leaves the platform at height 0.
        Run("TeamA1 Shoot", "TeamA1 Shoot", "TeamA1 Shoot", "TeamA1 Shoot", "collide Orb TeamA1Arrow", "collide TeamB1 TeamA1Arrow", "wait 0.2");
        Assert.Equal(0f, platform.transform.position.y);
        // A laser touching the shield object breaks the shield and plays its sound.
        Run("trigger TeamB1 plattform_R1", "TeamA1 Shoot", "wait 0.6", "trigger Laser plattform_R1_shield", "wait 0.2");
        Assert.False(platform.GetComponentInChildren<SphereCollider>().enabled);
        Assert.True(Sounds.MyInstance.shieldBreak.isPlaying);
    }

    [Fact]
    public void LandedPlatformDissolvesUnlessLandedOnAgain()
    {
        // Landing starts a fade: about half the alpha is gone after 0.5 s, and the emission red
        // drops below 0.2.
        Arena("trigger TeamA1 plattform_L1", "wait 0.5");
        var platform = GameManager.MyInstance.plattform_L1;
        var material = platform.GetComponent<MeshRenderer>().material;
        Assert.InRange(material.color.a, 0.4f, 0.6f);
        Assert.True(material.GetColor("_EmissionColor").r < 0.2f);
        Run("trigger TeamA1 plattform_L1");
        Assert.True(material.color.a > 0.9f);
        // Without a fresh landing, another 1.1 s ends with the platform disabled.
        Run("wait 1.1");
        Assert.False(platform.activeSelf);
    }

    [Fact]
    public void WinnersShowWhenATeamIsOutAndASecondDeathCountsOnce()
    {
        // Raising the count to 4 lets two players join each team. TeamB1 dying twice counts once,
        // so team B still has a player and no winner shows yet.
        Play("Menu", "join", "join", "TeamA1 AddRemove 1", "join", "join", "TeamA1 StartGame", "wait 4.5",
            "trigger TeamB1 Death", "trigger TeamB1 Death");
        Assert.Equal("", UIManager.MyInstance.winners.text);
        Run("trigger TeamB2 Death");
        Assert.StartsWith("Team Blue won!", UIManager.MyInstance.winners.text);
        Assert.Equal("Play again (press Start)", UIManager.MyInstance.playAgain.text);
    }

    [Fact]
    public void PlayAgainGoesBackToAFreshMenuOnlyAfterTheWinners()
    {
        // Before any winner shows, StartGame in the arena leaves the scene unchanged.
        Arena("TeamA1 StartGame");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Run("trigger TeamB1 Death", "TeamA1 StartGame");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(Object.FindObjectsOfType<Player>());
    }

    [Fact]
    public void ParticlesGoWhenTheyStopAndShieldParticlesSpin()
    {
        // At 12.6 s a DestroyOnDeath object is present, and one second later it is gone while the
        // shield particles have rotated.
        Arena("wait 12.6");
        var spinning = Object.FindObjectOfType<Rotationscript>().transform;
        var rotation = spinning.localRotation;
        Assert.NotNull(Object.FindObjectOfType<DestroyOnDeath>());
        Run("wait 1");
        Assert.Null(Object.FindObjectOfType<DestroyOnDeath>());
        Assert.NotEqual(rotation, spinning.localRotation);
    }

    [Fact]
    public void WheelSpinsUpToItsCapAndClampsTheMotionAmount()
    {
        // Holding UpArrow for 3 s drives the wheel to -100 on x, and show reports the motion
        // amount clamped at 0.25.
        Play("Wheel", "key UpArrow down", "wait 3");
        Assert.Equal(-100f, Tagged("Untagged").GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.Contains("[_MotionAmount, 0.25]", Program.Run("show motionVectors"));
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
        // UIControls as shown holds no actions, so the collection enumerates as empty and Contains
        // is false.
        Assert.Empty(actions);
        Assert.False(actions.Contains(new InputAction()));
        actions.UIControls.SetCallbacks(null);
        actions.Dispose();
        // After Dispose the asset compares equal to null.
        Assert.True(actions.asset == null);
    }
}
