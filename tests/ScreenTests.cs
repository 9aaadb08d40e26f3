/*
 * xUnit tests that drive each screen through scripted Run commands (load, tap, type, click, key,
 * wait) and then check scene objects, Host.LoadedScenes, PlayerPrefs and SoundManager. The tests
 * cover the Loading, HighScores, Options and Credits screens, and also exercise HiScore directly
 * without a scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void LoadingStartsTheTrackOrLoadsTheRequestedScene()
    {
        Run("load Loading", "wait 0.1");
        Assert.Contains("track", Host.LoadedScenes);
        Assert.Null(Obj("Loading"));
        Assert.True(Logic.isRunning);
        // Setting nextScene to 0 makes Loading load main_menu instead of track, and the check
        // after the load expects nextScene to be reset to -1.
        Logic.nextScene = 0;
        Run("load Loading", "wait 0.1");
        Assert.Equal(new[] { "Loading", "main_menu" }, Host.LoadedScenes.ToArray());
        Assert.Equal(-1, Logic.nextScene);
    }

    [Fact]
    public void AQualifyingScoreIsEnteredInPlaceThenAnyKeyLeaves()
    {
        PlayerPrefs.SetString("LastPlayerName", "RUDOLF");
        // The score 650.7 is expected to show as 650 at index 4, between 700 and 600, which pushes
        // the old tenth entry off so index 9 becomes 200.
        Logic.score = 650.7f;
        Run("load HighScores");
        Assert.Equal("RUDOLF", Get<SpriteText>("lbl_Name").Text);
        Run("tap tF_Name", "type BOB", "click btn_Ok");
        Assert.Null(Obj("HsInput(Clone)"));
        Assert.Equal(new[] { "700", "650", "600" }, new[] { 3, 4, 5 }.Select(i => Get<SpriteText>("lbl_Score" + i).Text));
        Assert.Equal("BOB", Get<SpriteText>("lbl_Name4").Text);
        Assert.Equal("200", Get<SpriteText>("lbl_Score9").Text);
        // The saved prefs file should hold an entry for key 4_name with type s and value BOB.
        Assert.Contains("4_name\ts\tBOB", System.IO.File.ReadAllText(PrefsPath));
        Assert.Equal("BOB", PlayerPrefs.GetString("LastPlayerName"));
        Run("key A", "wait 0.1");
        Assert.Contains("main_menu", Host.LoadedScenes);
    }

    [Fact]
    public void ReturnCommitsTheName()
    {
        Logic.score = 5000;
        // Typing XY, then Z, then Backspace leaves XY, and Return commits it without btn_Ok; 5000
        // ranks at index 0.
        Run("load HighScores", "tap tF_Name", "type XY", "type Z", "key Backspace", "key Return");
        Assert.Equal("XY", PlayerPrefs.GetString("0_name"));
        Assert.Equal(5000, PlayerPrefs.GetInt("0_point"));
    }

    [Fact]
    public void HighScoresRankTiesBelowAndDropTheTenth()
    {
        HiScore hs = new HiScore();
        // The default list runs from 1000 down to 100 in steps of 100.
        Assert.Equal(Enumerable.Range(1, 10).Select(i => 1100 - i * 100), hs.hiScoresList.Select(d => d.Score));
        // A score that equals the lowest entry does not qualify; only a strictly higher one does.
        Assert.False(hs.isQualified(100));
        Assert.True(hs.isQualified(101));
        hs.addToList("TIE", 500);
        // A tie at 500 goes below the existing 500 held by SANTA at index 5.
        Assert.Equal("SANTA", hs.hiScoresList[5].Name);
        Assert.Equal("TIE", hs.hiScoresList[6].Name);
        Assert.Equal(200, hs.hiScoresList[9].Score);
        // A fresh HiScore still sees TIE, so addToList must persist the list.
        Assert.Equal("TIE", new HiScore().hiScoresList[6].Name);
    }

    [Fact]
    public void OptionsSlidersAndTogglesChangeVolumeAndBackUndoesThem()
    {
        Run("load Options");
        Assert.Null(Obj("graphics"));
        // The #n suffix selects a particular SliderSensor clone; these taps set music to 0.5 and
        // effects to 0.25.
        Run("tap music/SliderSensor(Clone)#3", "tap effects/SliderSensor(Clone)#2");
        Assert.Equal(0.5f, SoundManager.Instance.MusicSource.volume);
        Assert.Equal(0.25f, SoundManager.Instance.EffectsVolume);
        Run("click btn_Sound");
        Assert.Equal(0f, SoundManager.Instance.EffectsVolume);
        Assert.Equal(Color.grey, Obj("btn_Sound").renderer.material.color);
        Run("click btn_Sound");
        Assert.Equal(1f, SoundManager.Instance.EffectsVolume);
        // Back is expected to undo the unapplied changes, putting both volumes back to 1.
        Run("click btn_Back", "wait 0.1");
        Assert.Equal(1f, SoundManager.Instance.MusicVolume);
        Assert.Equal(1f, SoundManager.Instance.EffectsVolume);
        Assert.Contains("main_menu", Host.LoadedScenes);
    }

    [Fact]
    public void ApplyKeepsTheVolumesAndSavesTheGraphicsQuality()
    {
        Run("load Options", "tap music/SliderSensor(Clone)#2");
        // changeGraphics(1f) is expected to map to eQuality.High, which Apply stores as Quality 2.
        Get<Options>("Options").changeGraphics(1f);
        Run("click btn_Apply");
        Assert.Equal(eQuality.High, GfxSettings.Quality);
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
    }

    [Fact]
    public void AnyKeyLeavesTheCredits()
    {
        Run("load Credits");
        Assert.Equal(CameraClearFlags.SolidColor, Get<Camera>("Credits Camera").clearFlags);
        Run("key Space", "wait 0.1");
        Assert.Contains("main_menu", Host.LoadedScenes);
    }
}
