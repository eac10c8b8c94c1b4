/*
 * Drives the title, flashback, stage-select and stage-start flow through the Play base. Each test
 * sets up with Title or Enter, feeds scripted frames, mouse, key and UI events through Run, and
 * waits with Until before checking scene names, object state and PlayerPrefs. The checks find
 * objects by scene name through At, Get and Shown, so renaming those objects breaks these tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TitleShowsTheFlashbackFirstAndFadesIntoTheStageSelectOnAClick()
    {
        // Title(false) lands in the flashback after one frame, while Title(true) goes straight to
        // the start scene.
        Title(false);
        Run("frames 1");
        Assert.Equal("FlashBackScene", Engine.scene);

        Title(true);
        Run("frames 10");
        Assert.Equal("StartScene", Engine.scene);
        Run("mouse down 640 360", "mouse up 640 360", "frames 25");
        // Alpha must be 0.5, to two decimals, 25 frames after the click; 30 more frames let the
        // fade finish and the stage scene load.
        Assert.Equal(0.5f, Get<Image>("FadeOut").color.a, 2);
        Run("frames 30");
        Assert.Equal("StageScene", Engine.scene);
    }

    [Fact]
    public void FlashbackFollowsTheGoblinFlashesShowsTheBravemanAndReturnsToTheTitle()
    {
        Title(false);
        Run("frames 1");
        Transform goblin = At("Goblin"), camera = At("Main Camera");
        Run("frames 300");
        Assert.True(goblin.position.x > 0);
        Assert.Equal(goblin.position.x, camera.position.x, 3);

        Until(() => Shown("Flash"), 400);
        Assert.Equal(-3.4f, goblin.position.y, 3);
        Until(() => At("Braveman").position.x == 9.1f, 30);
        SpriteRenderer dark = Get<SpriteRenderer>("Dark");
        Until(() => dark.color.a > 0.5f, 400);
        // FlashBackRead stays 0 while the scene darkens and becomes 1 only once the start scene is
        // reached.
        Assert.Equal(0, PlayerPrefs.GetInt("FlashBackRead"));

        Until(() => Engine.scene == "StartScene", 200);
        Assert.Equal(1, PlayerPrefs.GetInt("FlashBackRead"));
        Run("frames 5");
        Assert.Equal("StartScene", Engine.scene);
    }

    [Fact]
    public void EscapeQuitsOnlyWhenPressedTwiceWithinHalfASecondAndLivesOnAcrossScenes()
    {
        Title(false);
        Run("frames 1");
        Until(() => Engine.scene == "StartScene", 1200);
        Run("frames 1");
        // Exactly one Android_Escape must exist after the move from flashback to title, so it
        // carries over without being duplicated.
        Assert.Single(Engine.Live<Android_Escape>());

        // Presses 40 frames apart must not quit but presses 20 frames apart must, which places the
        // half-second window between those two gaps.
        Run("key down Escape", "frames 40", "key down Escape", "frames 40");
        Assert.False(Engine.quit);
        Run("key down Escape", "frames 20", "key down Escape", "frames 1");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StageSelectLocksLaterStagesAndOpensTheFacePopup()
    {
        Title(true);
        // With Stage set to 2, Stage3 is open and Stage4 locked; picking Stage3 stores 2 in
        // NowStage.
        PlayerPrefs.SetInt("Stage", 2);
        Run("frames 1", "mouse down 640 360", "mouse up 640 360", "frames 60");
        Assert.Equal("StageScene", Engine.scene);
        Assert.Equal("lockImage", Get<Image>("Stage4").sprite.name);
        Assert.Equal("sprite", Get<Image>("Stage3").sprite.name);

        Run("mouse down 100 100", "mouse up 100 100", "frames 1");
        Assert.False(Shown("Popup"));
        Run("mouse down 640 360", "mouse up 640 360", "frames 1");
        Assert.True(Shown("Popup"));
        Run("ui CloseButton MouseUp");
        Assert.False(Shown("Popup"));

        Run("ui Stage4 Click", "frames 60");
        Assert.Equal("StageScene", Engine.scene);
        Run("ui Stage3 Click", "frames 60");
        Assert.Equal("IngameScene", Engine.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("NowStage"));
    }

    [Fact]
    public void StageStartBuildsTheChosenStageFillsTheGaugeAndPlaysTheNormalMusic()
    {
        Enter(2);
        Assert.True(Shown("Stage1-3"));
        Assert.Equal(20, Gauge);
        Assert.Equal(20, Get<DrawingButtonCover>("Cover").totaldrawingGauge);
        Assert.Equal(1, Get<Image>("Cover").fillAmount);
        AudioSource music = Get<AudioSource>("Main Camera");
        Assert.True(music.isPlaying);
        Assert.Equal("normalBGM", music.clip.name);
        Assert.Equal(1, Time.timeScale);
    }
}
