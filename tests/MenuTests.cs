/*
 * Checks the main menu that the base constructor boots with the Android preset. Each test drives
 * it through text commands or direct input events, then reads the printed sound, URL, Android and
 * quit lines and the scenes recorded in Host.LoadedScenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensWithMusicAdsAndTheAndroidPreset()
    {
        // No command runs first, so everything asserted here comes from Game.Boot in the
        // constructor alone.
        Assert.Contains("sound Music: general", Output);
        Assert.Equal("http://promo.example/crosspromo/android_tablet/", Field<string>(Get<MainMenu>("MainMenu"), "adBaseURL"));
        Assert.Null(Obj("plane1"));
        Assert.Null(Obj("plane2"));
        Assert.Null(Get<WorldParticleCollider>("snow"));
        Assert.False(Get<BloomAndLensFlares>("Main Camera").enabled);
        Assert.Contains("android com.zalderex.santaride.MainActivity.getInstance", Output);
    }

    [Theory]
    [InlineData("btn3D_Start", "cam_move_start", "track")]
    [InlineData("btn3D_HighScores", "cam_move_1", "HighScores")]
    [InlineData("btn3D_Credits", "cam_move_2", "Credits")]
    [InlineData("btn3D_Options", "cam_move_3", "Options")]
    public void AMenuButtonMovesTheCameraThenLoadsItsScene(string button, string clip, string scene)
    {
        Run("click " + button);
        Assert.True(Obj("pS_Fade").active);
        Assert.Contains("sound Interface: click02Tap", Output);
        Assert.True(Get<Animation>("Main Camera").IsPlaying(clip));
        // The camera clip gets two seconds of game time before the button's scene must be loaded;
        // for Start that scene is track.
        Run("wait 2");
        Assert.Contains(scene, Host.LoadedScenes);
    }

    [Fact]
    public void AdAndDonateButtonsOpenTheirUrls()
    {
        Run("click btn3D_Ad1", "click btn3D_Ad3", "click btn3D_donate");
        Assert.Contains("open url http://publisher.example/#游戏作品", Output);
        Assert.Contains("open url http://mm.10086.cn/android/info/YOUR_APP_ID", Output);
        Assert.EndsWith("open url http://publisher.example", Output.Trim());
    }

    [Fact]
    public void ATouchOnAButtonSoundsOncePerPressAndEscapeQuits()
    {
        // The Start button is at the screen's centre column, a third of the way up from the middle.
        Run("touch 512 450");
        Assert.DoesNotContain("click015", Output);
        Run("touch 100 700", "touch 512 450", "touch 512 450");
        Assert.Equal(1, Count(Output, "sound Interface: click015"));
        // Execute returns true while the player keeps running and false once Escape has quit it.
        Assert.True(Game.Execute("wait 0.1"));
        Assert.False(Game.Execute("key Escape"));
        Assert.EndsWith("quit", Output.Trim());
    }

    [Fact]
    public void HelpBackReturnsToTheMenuAndHoverSoundsOncePerEntry()
    {
        Run("load Help");
        UIButton back = Get<UIButton>("btn_Back");
        // Two MOVE events in a row, then MOVE_OFF and MOVE again, make two entries and so two
        // hover sounds. The trailing newline in the count keeps longer click01 names out.
        foreach (POINTER_INFO.INPUT_EVENT e in new[] { POINTER_INFO.INPUT_EVENT.MOVE, POINTER_INFO.INPUT_EVENT.MOVE, POINTER_INFO.INPUT_EVENT.MOVE_OFF, POINTER_INFO.INPUT_EVENT.MOVE })
            back.OnInput(new POINTER_INFO { evt = e });
        Assert.Equal(2, Count(Output, "sound Interface: click01\n"));
        Run("tap btn_Back");
        Run("wait 0.1");
        Assert.Equal(new[] { "main_menu" }, Host.LoadedScenes.ToArray());
    }
}
