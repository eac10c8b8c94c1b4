/*
 * Tests the player through the Play helpers: walking and turning, camera follow, jump height,
 * attacks on monsters, death and restart, and the pause menu. Positions are checked after set
 * frame counts at the default 60 frames per second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void MoveButtonsWalkAndTurnThePlayerAndTheCameraFollows()
    {
        Enter(0);
        Transform player = At("Player");
        Run("ui RightmoveButton MouseDown", "frames 30");
        // From the start at -7.5, 30 frames right reach -6, which is 1.5 units in half a second,
        // or 3 units per second.
        Assert.Equal(-6, player.position.x, 3);
        Assert.Equal(0, player.localRotation.y);
        Assert.Equal(PlayerManager.AnimationState.Move, Player.AS);
        Assert.InRange(At("Main Camera").position.x - player.position.x, 0, 0.4f);

        // Pressing left releases right. Twenty frames at 3 units per second then take the player
        // from -6 to -7.
        Run("ui LeftmoveButton MouseDown", "frames 20");
        Assert.False(Get<RightmoveButton>("RightmoveButton").pushed);
        Assert.Equal(-7, player.position.x, 3);
        Assert.NotEqual(0, player.localRotation.y);
        Run("ui LeftmoveButton MouseUp", "frames 1");
        Assert.Equal(PlayerManager.AnimationState.Idle, Player.AS);
        Assert.Equal(-7, player.position.x, 3);
    }

    [Fact]
    public void JumpLeavesOnlyTheGroundGoesHigherWhenHeldAndLands()
    {
        Enter(0);
        Transform player = At("Player");
        float ground = player.position.y;
        // Rise tracks the highest y until the player is 0.5 below that peak, and returns the
        // peak's height above the ground.
        float Rise(params string[] press)
        {
            float top = ground;
            Run(press);
            Until(() => (top = System.Math.Max(top, player.position.y)) > player.position.y + 0.5f, 120);
            return top - ground;
        }
        float shortJump = Rise("ui JumpButton MouseDown", "frames 3", "ui JumpButton MouseUp");
        float velocity = player.GetComponent<Rigidbody2D>().velocity.y;
        // A second press in mid-air must not raise the vertical velocity, so there is no double
        // jump.
        Run("ui JumpButton MouseDown", "frames 1", "ui JumpButton MouseUp");
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < velocity);
        Until(() => player.position.y < ground + 0.001f, 120);
        Assert.False(Player.isJump);

        float heldJump = Rise("key down Space", "frames 50", "key up Space");
        Until(() => player.position.y < ground + 0.001f, 200);
        Assert.True(heldJump > shortJump + 1, $"{heldJump} after {shortJump}");
        Assert.Equal(1, Player.hp);

        // At 30 fps, 25 frames last as long as 50 frames at 60 fps, so the held jump must reach
        // the same height within 0.1.
        Engine.frameRate = 30;
        Assert.InRange(Rise("key down Space", "frames 25", "key up Space"), heldJump - 0.1f, heldJump + 0.1f);
    }

    [Fact]
    public void AttackHitsAMonsterInReachInFrontKnocksItBackAndKillsItAtHpZero()
    {
        Enter(0);
        MonsterManager right = Tagged("Monster").Select(m => m.GetComponent<MonsterManager>()).First(m => m.transform.position.x > -6);
        MonsterManager left = Tagged("Monster").Select(m => m.GetComponent<MonsterManager>()).First(m => m.transform.position.x < -8);
        // The first attack, from the start, leaves the right monster at 2 hp. After 25 frames of
        // walking right, the next attack hits it and knocks it right.
        Run("ui AttackButton Click", "frames 65");
        Assert.Equal(2, right.hp);

        Run("ui RightmoveButton MouseDown", "frames 25", "ui RightmoveButton MouseUp", "ui AttackButton Click", "frames 1");
        Assert.Equal(1, right.hp);
        Assert.True(right.GetComponent<Rigidbody2D>().velocity.x > 0);

        Run("frames 65", "ui LeftmoveButton MouseDown", "frames 25", "ui LeftmoveButton MouseUp", "ui AttackButton Click", "frames 1");
        Assert.Equal(0, left.hp);
        Assert.Equal(MonsterManager.AnimationState.Dead, left.AS);
        Assert.Equal(LayerMask.NameToLayer("DeadMonster"), left.gameObject.layer);
        Run("frames 80");
        SpriteRenderer sprite = left.GetComponent<SpriteRenderer>();
        float alpha = sprite.color.a;
        Assert.InRange(alpha, 0.01f, 0.99f);
        Run("frames 1");
        // After death the sprite fades by 0.002 alpha each frame until the monster is destroyed.
        Assert.Equal(alpha - 0.002f, sprite.color.a, 4);
        Until(() => left == null, 500);
        Assert.Equal(1, right.hp);
    }

    [Fact]
    public void ChickenShowsWhileThePlayerLives()
    {
        Enter(0);
        Assert.True(Get<SpriteRenderer>("Chicken").enabled);
        // Walking right for a second runs into a monster, which kills the player and hides the
        // chicken.
        Run("ui RightmoveButton MouseDown", "frames 60");
        Assert.Equal(0, Player.hp);
        Assert.False(Get<SpriteRenderer>("Chicken").enabled);
    }

    [Fact]
    public void DeathHidesTheButtonsAndRestartRebuildsTheStageAndRemovesTheLines()
    {
        Enter(0);
        Run("ui DrawingButton Click", "frames 1");
        Draw(-12, 2, -10, 2);
        GameObject monster = Tagged("Monster")[0];
        Run("ui DrawingButton Click", "frames 1", "ui RightmoveButton MouseDown", "frames 60");
        Assert.Equal(0, Player.hp);
        Assert.Equal(PlayerManager.AnimationState.Dead, Player.AS);
        Assert.Equal(LayerMask.NameToLayer("DeadPlayer"), At("Player").gameObject.layer);
        Assert.False(Shown("Buttons"));
        Assert.True(Shown("DeadUI"));

        // Restart destroys the old monster and the drawn line, rebuilds two monsters, and puts the
        // living player back at (-7.5, -2). Twenty frames right then reach -6.5.
        Run("ui RestartButton MouseUp", "frames 1");
        Assert.True(monster == null);
        Assert.Equal(2, Tagged("Monster").Length);
        Assert.Empty(Tagged("Line"));
        Assert.Equal(new Vector3(-7.5f, -2, 0).ToString(), At("Player").position.ToString());
        Assert.Equal(1, Player.hp);
        Assert.Equal(LayerMask.NameToLayer("Player"), At("Player").gameObject.layer);
        Assert.True(Shown("Buttons"));
        Assert.False(Shown("DeadUI"));
        Run("ui RightmoveButton MouseDown", "frames 20");
        Assert.Equal(-6.5, At("Player").position.x, 3);
    }

    [Fact]
    public void PauseStopsTimeAndContinueRestartAndExitLeaveIt()
    {
        Enter(5);
        Transform player = At("Player");
        // The pause sets timeScale to 0, so the player's x stays put. Continue brings the walk
        // back.
        Run("ui RightmoveButton MouseDown", "frames 10", "ui StopButton Click", "frames 1");
        float x = player.position.x;
        Run("frames 30");
        Assert.Equal(x, player.position.x);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("StopPopUp"));
        Assert.False(Shown("Buttons") || Shown("StopButton"));

        Run("ui ContinueButton MouseUp", "frames 30");
        Assert.True(player.position.x > x + 1);
        Assert.False(Shown("StopPopUp"));
        Assert.True(Shown("Buttons") && Shown("StopButton"));

        Run("ui StopButton Click", "frames 1", "ui RestartButton MouseUp", "frames 2");
        Assert.Equal(-7.5f, player.position.x);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("StopPopUp"));

        // Exit still shows the in-game scene 30 frames later; the start scene has loaded within
        // 60.
        Run("ui StopButton Click", "frames 1", "ui ExitButton MouseUp", "frames 30");
        Assert.Equal("IngameScene", Engine.scene);
        Run("frames 30");
        Assert.Equal("StartScene", Engine.scene);
    }
}
