/*
 * Plays the boss stage from start to clear. It holds a move button only while a visible fist is
 * close to the player, counts jumps, fists and rocks, and draws one shield line on the tenth
 * breath. It then checks that the boss shrank on each step, that the player was never hurt, and
 * that the shield broke a rock. Finally it jumps to the weak point and lands a single attack, then
 * checks the clear camera, the music change and the last clear screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Play
{
    /// <summary>
    /// The move button currently pressed, or null when none is pressed; Hold is the only method
    /// that writes it.
    /// </summary>
    string held;

    /// <summary>
    /// Presses at most one move button at a time: it sends MouseUp for the old one before MouseDown
    /// for the new one, and passing null only releases. Asking for the button already held sends
    /// nothing.
    /// </summary>
    void Hold(string button)
    {
        if (button == held) return;
        if (held != null) Run($"ui {held} MouseUp");
        if (button != null) Run($"ui {button} MouseDown");
        held = button;
    }

    [Fact]
    public void BossAreaShowsTheBossWhichAttacksUntilWeakDiesToOneAttackAndOpensTheWayToTheLastClear()
    {
        Enter(9);
        BossManager boss = Get<BossManager>("Boss");
        CameraMove view = Get<CameraMove>("Main Camera");
        AudioSource music = Get<AudioSource>("Main Camera");
        Transform player = At("Player");
        Run("ui RightmoveButton MouseDown");
        Until(() => view.VS == CameraMove.ViewState.BossView, 400);
        Assert.False(Get<RightmoveButton>("RightmoveButton").pushed);
        Run("frames 2");
        Assert.False(Shown("Canvas"));
        Assert.Equal("bossBGM", music.clip.name);
        Until(() => boss.active, 2000);
        Assert.True(Shown("Canvas"));
        Assert.True(Get<HiddenGround>("HiddenGround").children.All(c => c.GetComponent<BoxCollider2D>().enabled));

        int jumps = 0, fists = 0, rocks = 0, breaths = 0;
        float lockOn = 0;
        GameObject shield = null;
        bool broken = false;
        BossManager.PatternState last = boss.PS;
        SpriteRenderer weak = boss.criticalHit.GetComponent<SpriteRenderer>();
        while (!weak.enabled)
        {
            float x = player.position.x;
            bool fist = Engine.Live<BossFist>().Any(f => f.GetComponent<SpriteRenderer>().enabled && Mathf.Abs(f.transform.position.x - x) < 1.2f);
            // While a fist is within 1.2 units, the held button is kept; if none is held, the
            // player moves toward the middle, right when x is below 10 and left otherwise. With no
            // fist near, every button is released.
            Hold(fist ? held ?? (x < 10 ? "RightmoveButton" : "LeftmoveButton") : null);
            // This counts frames in which a fist is exactly at the player's x, which shows that
            // fists aim at the player.
            fists += Engine.Live<BossFist>().Count(f => f.transform.position.x == x);
            int flying = Engine.Live<BossRock>().Count();
            rocks += flying;
            bool changed = boss.PS != last;
            // A jump counts only if the boss lands at the x the player had when the jump began, so
            // lockOn records that x.
            if (changed && boss.PS == BossManager.PatternState.Jump) lockOn = x;
            if (changed && last == BossManager.PatternState.Jump) jumps += boss.transform.position.x == lockOn ? 1 : 0;
            // On the tenth breath a three-point line is drawn at height 2.4 on the player's side
            // of the boss, 0.6 to 4.6 units out. It is skipped when a fist is near.
            if (changed && boss.PS == BossManager.PatternState.Breath && ++breaths == 10 && !fist)
            {
                float bossX = boss.transform.position.x, side = x <= bossX ? -1 : 1;
                Run("ui DrawingButton Click", "frames 1");
                Draw(bossX + side * 0.6f, 2.4f, bossX + side * 2.6f, 2.4f, bossX + side * 4.6f, 2.4f);
                Run("ui DrawingButton Click");
                shield = Tagged("Line").Single();
            }
            last = boss.PS;
            Run("frames 1");
            // "is object" tests the plain reference, while !shield uses Unity's destroyed check.
            // Together they catch the frame the shield is destroyed, and a lower rock count then
            // shows that the shield took a rock with it.
            if (shield is object && !shield)
            {
                broken = Engine.Live<BossRock>().Count() < flying;
                shield = null;
            }
            Assert.Equal(1, Player.hp);
        }
        // The loop expects 10 times 0.94 to the 39th power, about 0.9, for the mass, and 38
        // shrinks for the scale.
        Assert.Equal(10 * System.Math.Pow(0.94, 39), boss.GetComponent<Rigidbody2D>().mass, 3);
        Assert.Equal(boss.defaultScale.x * System.Math.Pow(0.94, 38), boss.transform.localScale.x, 3);
        Assert.True(jumps > 0 && fists > 0 && rocks > 0);
        Assert.True(broken);

        // The player runs right past x 15.6, holds Space for 20 frames to jump, then walks left
        // until it is within 1.2 units of the boss and attacks once.
        Hold("RightmoveButton");
        Until(() => player.position.x > 15.6f, 300);
        Run("key down Space", "frames 20");
        Hold("LeftmoveButton");
        Until(() => player.position.x < boss.transform.position.x + 1.2f, 600);
        Hold(null);
        Run("key up Space", "ui AttackButton Click", "frames 1");
        Assert.Equal(0, boss.hp);
        Assert.Equal(CameraMove.ViewState.BossClearview, view.VS);
        Until(() => view.bossCleared, 2000);
        Assert.Equal(0, At("Rock").childCount);
        Run("frames 1");
        Assert.Equal("normalBGM", music.clip.name);

        // After the clear, walking right must reach the last clear screen, with the controls
        // hidden.
        Hold("RightmoveButton");
        Until(() => Shown("LastUI"), 1200);
        Assert.False(Shown("Buttons") || Shown("StopButton"));
    }
}
