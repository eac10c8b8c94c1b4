/*
 * Tests stage objects through the Play helpers: a patrolling monster's range and moves,
 * deathlines, rocks, hard falls softened by a drawn line, reused drops, and the clear screen's
 * stars and buttons. Each part calls Enter again, so it starts from a freshly loaded stage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : Play
{
    [Fact]
    public void PatrollingMonsterRestsTurnsAtLedgesAndWallsJumpsStepsKillsOnTouchAndFallsToADeathline()
    {
        Enter(2);
        MonsterManager monster = Get<MonsterManager>("Monster");
        float left = 99, right = -99;
        bool rested = false, climbed = false;
        // 2400 frames are 40 seconds at 60 fps, long enough for the monster to patrol both ends.
        for (int i = 0; i < 60 * 40; i++)
        {
            Run("frames 1");
            Vector3 at = monster.transform.position;
            left = Math.Min(left, at.x);
            right = Math.Max(right, at.x);
            rested |= monster.PS == MonsterManager.PatrolState.Relax;
            // Being past x 11.5 and above -1.9 counts as having jumped up the step.
            climbed |= at.x > 11.5f && at.y > -1.9f;
        }
        Assert.InRange(left, 2.5f, 3.5f);
        Assert.InRange(right, 13, 14.5f - 0.4f);
        Assert.True(rested && climbed);

        Enter(0);
        MonsterManager hit = Tagged("Monster").Select(m => m.GetComponent<MonsterManager>()).First(m => m.transform.position.x > -6);
        Run("ui RightmoveButton MouseDown", "frames 25", "ui RightmoveButton MouseUp", "ui AttackButton Click");
        // A monster knocked off the edge falls and is deactivated at y -8. After that, walking
        // right no longer kills the player.
        Until(() => !hit.gameObject.activeSelf, 300);
        Assert.Equal(-8, hit.transform.position.y, 2);
        Run("ui RightmoveButton MouseDown", "frames 20");
        Assert.Equal(1, Player.hp);

        Enter(0);
        Run("ui RightmoveButton MouseDown", "frames 60");
        Assert.Equal(0, Player.hp);
    }

    [Fact]
    public void RocksDeathlinesAndHardFallsKillButALineBreaksTheFallAndDropsReuseTheirObstacles()
    {
        Enter(3);
        Run("ui RightmoveButton MouseDown", "frames 120");
        Assert.Equal(0, Player.hp);

        Enter(4);
        // Walking 83 frames drops the player far enough to die. With a line drawn below, the
        // player lives and stops at -18.2 + 0.8.
        Run("ui RightmoveButton MouseDown", "frames 83", "ui RightmoveButton MouseUp", "frames 150");
        Assert.Equal(0, Player.hp);
        Enter(4);
        Run("ui DrawingButton Click", "frames 1");
        Draw(-3.9f, 0, -2.4f, 0, -0.9f, 0);
        Run("ui DrawingButton Click", "frames 200", "ui RightmoveButton MouseDown", "frames 83", "ui RightmoveButton MouseUp", "frames 150");
        Assert.Equal(1, Player.hp);
        Assert.Equal(-18.2f + 0.8f, At("Player").position.y, 2);

        Enter(2);
        Transform drop = At("Drop");
        Run("frames 150");
        // The drop keeps two children and reuses them. The first one vanishes and reappears at the
        // drop's height, and there are still two after 300 frames.
        Assert.Equal(2, drop.childCount);
        GameObject first = drop.GetChild(0).gameObject;
        Until(() => !first.activeSelf, 60);
        Until(() => first.activeSelf, 60);
        Assert.Equal(drop.position.y, first.transform.position.y, 1);
        Run("ui RightmoveButton MouseDown", "frames 300");
        Assert.Equal(2, drop.childCount);
        Assert.Equal(0, Player.hp);
        Assert.Equal(-8.5f, At("Player").position.y, 2);
    }

    [Fact]
    public void ClearShowsStarsForTheGaugeLeftAndNextRestartAndExitMoveOn()
    {
        Enter(5);
        Run("ui RightmoveButton MouseDown", "frames 160");
        Assert.True(Shown("ClearUI"));
        Assert.False(Shown("Buttons") || Shown("StopButton"));
        // With no line drawn, three stars show. A 7.5-unit line leaves one and a 5-unit line
        // leaves two, so fewer stars come from less gauge left.
        Assert.True(Shown("Star1") && Shown("Star2") && Shown("Star3"));

        Run("ui Clear_Restart MouseUp", "frames 2", "ui DrawingButton Click", "frames 1");
        Draw(-12, 2, -8, 2, -4.5f, 2);
        Run("ui DrawingButton Click", "frames 1", "ui RightmoveButton MouseDown", "frames 160");
        Assert.True(Shown("Star1"));
        Assert.False(Shown("Star2") || Shown("Star3"));

        Run("ui Clear_Restart MouseUp", "frames 2", "ui DrawingButton Click", "frames 1");
        Draw(-12, 2, -7, 2);
        Run("ui DrawingButton Click", "frames 1", "ui RightmoveButton MouseDown", "frames 160");
        Assert.True(Shown("Star1") && Shown("Star2"));
        Assert.False(Shown("Star3"));
        // Clearing stage index 5 unlocks index 6. Next then loads it in place, and clearing it and
        // exiting stores 7.
        Assert.Equal(6, PlayerPrefs.GetInt("Stage"));

        Run("ui NextButton MouseUp", "frames 2");
        Assert.True(Shown("Stage1-7"));
        Assert.False(Shown("Stage1-6") || Shown("ClearUI"));
        Assert.Equal(6, PlayerPrefs.GetInt("NowStage"));
        Assert.Equal(-7.5f, At("Player").position.x);

        Run("ui RightmoveButton MouseDown", "frames 360", "ui Clear_Exit MouseUp", "frames 60");
        Assert.Equal("StartScene", Engine.scene);
        Assert.Equal(7, PlayerPrefs.GetInt("Stage"));
    }
}
