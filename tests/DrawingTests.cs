/*
 * Tests the drawing mode through the shared Play helpers. The tests check that the mode freezes
 * the player, slows time and hides the controls, and that a stroke costs gauge equal to its length
 * and becomes a falling body. They also check that failed or too-long strokes cost nothing, that
 * erasing a line refunds half its cost, and how lines, monsters and boulders break one another. A
 * last test checks on which stages the tutorial image shows and when the fairy comes and goes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawingTests : Play
{
    [Fact]
    public void DrawingModeHidesAndStopsTheButtonsAndSlowsTimeUntilPressedAgain()
    {
        Enter(1);
        Transform player = At("Player");
        // The player was walking right when the mode opened, yet its x stays put for 30 frames.
        Run("ui RightmoveButton MouseDown", "frames 5", "ui DrawingButton Click", "frames 1");
        float x = player.position.x;
        Run("frames 30");
        Assert.Equal(x, player.position.x);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.DoesNotContain(new[] { "LeftmoveButton", "RightmoveButton", "AttackButton", "JumpButton" }, b => Get<Image>(b).enabled);
        Assert.False(Get<LeftmoveButton>("LeftmoveButton").enabled || Get<RightmoveButton>("RightmoveButton").enabled);
        Assert.False(Get<AttackButton>("AttackButton").enabled || Get<JumpButton>("JumpButton").enabled);
        Assert.False(Get<Image>("TutorialUI").enabled);

        // The button is clicked while the mouse is still down, and the mode stays open. It closes
        // only with a click after the stroke ends.
        Run($"mouse down {Screen(-3, 3)}", "frames 1", $"mouse move {Screen(-2, 3)}", "frames 1", "ui DrawingButton Click", "frames 1");
        Assert.True(Get<DrawLine>("DrawingManager").enabled);
        Run($"mouse up {Screen(-2, 3)}", "frames 1", "ui DrawingButton Click", "frames 1");
        Assert.False(Get<DrawLine>("DrawingManager").enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Image>("JumpButton").enabled && Get<JumpButton>("JumpButton").enabled);
        Assert.True(Get<Image>("TutorialUI").enabled);
    }

    [Fact]
    public void ALineCostsItsLengthAndFallsAsABodyWhileAFailedStrokeIsRefundedAndVanishes()
    {
        Enter(1);
        Run("ui DrawingButton Click", "frames 1");
        Run($"mouse down {Screen(-4, 3)}", "frames 1", $"mouse move {Screen(-3, 3)}", "frames 1", $"mouse move {Screen(-2, 3)}", "frames 1");
        // Two unit steps cost 2, leaving 18. The cover's 0.9 matches 18 of a full 20.
        Assert.Equal(18, Gauge, 3);
        Assert.Equal(0.9f, Get<Image>("Cover").fillAmount, 3);
        Run($"mouse move {Screen(-1, 3)}", "frames 1", $"mouse up {Screen(-1, 3)}", "frames 1");
        GameObject line = Tagged("Line").Single();
        // The finished line is 3 units long, so both its mass and its cost are 3, and the gauge
        // falls to 17.
        Assert.Equal(3, line.GetComponent<Rigidbody2D>().mass, 3);
        Assert.Equal(3, line.GetComponent<LineManager>().cost, 3);
        Run("frames 10");
        Assert.True(line.transform.GetChild(0).position.y < 3);

        // This stroke doubles back on itself and fails. The gauge stays at 17 and no second line
        // appears.
        Draw(-6, 0, -6, -1, -6, -3, -5, -1);
        Assert.Equal(17, Gauge, 3);
        Assert.Single(Tagged("Line"));

        // This stroke would be longer than the 17 units left, so it is dropped without a charge.
        Draw(-15, 4, -9, 4, -3, 4, 3, 4, -3, 4.5f);
        Assert.Equal(17, Gauge, 3);
        Assert.Single(Tagged("Line"));

        // The line gets 120 frames outside drawing mode to settle, resting at -2.2 + 0.4. Clicking
        // a point of it in drawing mode then erases it and refunds half of its cost of 3, so 17 +
        // 1.5 = 18.5.
        Run("ui DrawingButton Click", "frames 120", "ui DrawingButton Click", "frames 1");
        Vector3 point = line.transform.GetChild(1).position;
        Assert.Equal(-2.2f + 0.4f, point.y, 3);
        Run($"mouse down {Screen(point.x, point.y)}", "frames 1", $"mouse up {Screen(point.x, point.y)}", "frames 1");
        // The comparison uses Unity's null check, which is true for a destroyed object.
        Assert.True(line == null);
        Assert.Equal(18.5f, Gauge, 3);
    }

    [Fact]
    public void AFallingLineKillsAMonsterIfHeavyEnoughAndRocksBreakLinesAndLongLinesBreakRocks()
    {
        Enter(1);
        MonsterManager monster = Get<MonsterManager>("Monster");
        Run("ui DrawingButton Click", "frames 1");
        // A one-unit line dropped from 0.5 only hurts the monster, while the four-unit line from
        // 3.5 kills it.
        Draw(-2.5f, 0.5f, -1.5f, 0.5f);
        Run("ui DrawingButton Click", "frames 60");
        Assert.Equal(1, monster.hp);
        Run("ui DrawingButton Click", "frames 1");
        Draw(-4, 3.5f, -2, 3.5f, 0, 3.5f);
        Run("ui DrawingButton Click", "frames 60");
        Assert.Equal(0, monster.hp);

        Enter(3);
        Run("ui DrawingButton Click", "frames 1");
        // On stage index 3, a two-unit line is broken by the boulder. The long zigzag breaks the
        // boulder instead, leaving one particle system.
        Draw(-3, 1, -1, 1);
        Run("ui DrawingButton Click", "frames 60");
        Assert.Empty(Tagged("Line"));
        Assert.True(Shown("Boulder"));
        Run("ui DrawingButton Click", "frames 1");
        Draw(-6, 3, -4, 1, -2, 3, 0, 1, -2, 0.5f, -4, 0.5f);
        Run("ui DrawingButton Click", "frames 60");
        Assert.Empty(Tagged("Line"));
        Assert.False(Shown("Boulder"));
        Assert.Single(Engine.Live<ParticleSystem>());
    }

    [Fact]
    public void TutorialImageShowsOnTheSecondAndThirdStagesAndTheFairyComesAndGoes()
    {
        // Stage indexes are zero-based, so indexes 1 and 2 are the second and third stages.
        // Walking brings the fairy, which is parented to the camera, and any click sends it away.
        Enter(0);
        Assert.False(Get<Image>("TutorialUI").enabled);
        Enter(2);
        Assert.True(Get<Image>("TutorialUI").enabled);
        Enter(1);
        Assert.True(Get<Image>("TutorialUI").enabled);
        Assert.False(Shown("Fairy(Clone)"));
        Run("ui RightmoveButton MouseDown", "frames 30", "ui RightmoveButton MouseUp", "frames 1");
        Assert.Equal(At("Main Camera"), At("Fairy(Clone)").parent);
        Run("mouse down 100 100", "frames 1", "mouse up 100 100", "frames 1");
        Assert.False(Shown("Fairy(Clone)"));
        Assert.False(Shown("TutorialFairy"));
    }
}
