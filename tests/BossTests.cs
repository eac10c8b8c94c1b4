using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Play
{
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

        int jumps = 0, fists = 0, rocks = 0;
        void Pinned(System.Func<bool> done)
        {
            while (!done())
            {
                bool jumping = boss.PS == BossManager.PatternState.Jump;
                fists += Engine.Live<BossFist>().Count(f => f.transform.position.x == player.position.x);
                rocks += Engine.Live<BossRock>().Count();
                player.position = new Vector3(20, -10, 0);
                player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                Run("frames 1");
                jumps += jumping && boss.PS != BossManager.PatternState.Jump && boss.transform.position.x == 20 ? 1 : 0;
            }
        }
        Pinned(() => boss.PS == BossManager.PatternState.Breath);
        player.position = new Vector3(7, -2.2f, 0);
        Run("frames 20", "ui DrawingButton Click", "frames 1");
        Draw(9.5f, 3, 9.5f, 1, 9.5f, -1, 11.5f, -1, 13.5f, -1, 15.5f, -1, 17.5f, -1);
        Run("ui DrawingButton Click");
        Until(() => Engine.Live<BossRock>().Any(), 300);
        Until(() => !Engine.Live<BossRock>().Any(), 60);
        Assert.Empty(Tagged("Line"));
        Assert.Equal(1, Player.hp);
        int weak = 0;
        Pinned(() => (weak += boss.criticalHit.GetComponent<SpriteRenderer>().enabled ? 1 : 0) > 180);
        Assert.True(boss.criticalHit.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(10 * System.Math.Pow(0.94, 39), boss.GetComponent<Rigidbody2D>().mass, 3);
        Assert.Equal(boss.defaultScale.x * System.Math.Pow(0.94, 38), boss.transform.localScale.x, 3);
        Assert.True(jumps > 0 && fists > 0 && rocks > 0);
        Assert.Equal(1, Player.hp);

        player.position = boss.transform.position + new Vector3(-1.1f, 0, 0);
        Run("frames 1", "ui AttackButton Click", "frames 1");
        Assert.Equal(0, boss.hp);
        Assert.Equal(CameraMove.ViewState.BossClearview, view.VS);
        Until(() => view.bossCleared, 2000);
        Assert.Equal(0, At("Rock").childCount);
        Run("frames 1");
        Assert.Equal("normalBGM", music.clip.name);

        Run("ui RightmoveButton MouseDown");
        Until(() => Shown("LastUI"), 1200);
        Assert.False(Shown("Buttons") || Shown("StopButton"));
    }
}
