/*
 * Exercises the graphics settings, the music player and the scene parts the game wires up. Most
 * tests run inside the booted player, and one starts the built game as its own process. Settings
 * are read back through GfxSettings, PlayerPrefs and camera components, and sounds through the
 * printed lines.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void StoredGraphicsFlagsWinOverThePlatformPreset()
    {
        // Each prefs line is key, type and value, split by tabs. Only bloom and vignetting are
        // stored, so glow is left to the Android preset.
        File.WriteAllLines(PrefsPath, new[] { "GfxBloom\ti\t1", "GfxVignetting\ti\t1" });
        // A fresh dotnet process reads the prefs file named by GAME_PREFS with its statics at
        // their defaults. The quit written to its input ends it, so ReadToEnd returns.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Game).Assembly.Location + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["GAME_PREFS"] = PrefsPath;
        using (Process player = Process.Start(start))
        {
            player.StandardInput.WriteLine("quit");
            string shown = player.StandardOutput.ReadToEnd();
            Assert.Contains("log GFX Settings: Android", shown);
            Assert.Contains("log Enable bloom: True", shown);
            Assert.Contains("log Enable glow: False", shown);
            Assert.Contains("log Enable vignetting: True", shown);
        }
    }

    [Fact]
    public void AQualityLevelSetsAndSavesItsFlagsAndTheCameraEffectsFollow()
    {
        GfxSettings.Quality = eQuality.Mid;
        Assert.True(GfxSettings.Bloom && GfxSettings.Vignetting && GfxSettings.BumpedMaterilas);
        Assert.False(GfxSettings.Glow || GfxSettings.Antialiasing);
        Assert.True(Get<BloomAndLensFlares>("Main Camera").enabled);
        Assert.False(Get<GlowEffect>("Main Camera").enabled);
        // Mid is expected to be stored under Quality as 1, beside one int per flag: 1 for on and 0
        // for off.
        Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { "Quality", "GfxBloom", "GfxGlow", "GfxVignetting" }.Select(k => PlayerPrefs.GetInt(k)));
        GfxSettings.Quality = eQuality.High;
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.True(Get<GlowEffect>("Main Camera").enabled);
    }

    [Fact]
    public void TheMusicPlayerKeepsModesVolumesAndMute()
    {
        MusicPlayer player = SoundManager.Instance;
        player.SetMusicMode(MusicModes.end2);
        Assert.False(player.MusicSource.loop);
        // end2 does not loop, so after 8.1 s of game time it must have ended.
        Run("wait 8.1");
        Assert.False(player.MusicSource.isPlaying);
        player.SetMusicMode(MusicModes.Credits);
        Assert.True(player.MusicSource.loop);
        player.MusicVolume = 0.3f;
        player.EffectsVolume = 0.6f;
        player.AmbientVolume = 0.4f;
        PlayerPrefs.Save();
        // Rebooting with the same prefs file must bring back the three volumes saved just before.
        Game.Boot(PrefsPath);
        Assert.Equal(0.3f, SoundManager.Instance.MusicSource.volume);
        Assert.Equal(0.6f, SoundManager.Instance.EffectsVolume);
        Assert.Equal(0.4f, SoundManager.Instance.AmbientSource.volume);
        ClearOutput();
        SoundManager.Instance.PlayGUI(GUISounds.click01);
        SoundManager.Instance.mute();
        // While muted this sound must print nothing, so the output holds only the click before it
        // and gift2 after.
        SoundManager.Instance.PlayIngameSound(EffectSounds.gift1, null);
        Assert.True(SoundManager.Instance.MusicSource.mute);
        SoundManager.Instance.unMute();
        SoundManager.Instance.PlayIngameSound(EffectSounds.gift2, null);
        Assert.Equal("sound Interface: click01\nsound Ingame: gift2\n", Output);
    }

    [Fact]
    public void AClipLoadedFromAUrlPlaysAndIsCached()
    {
        string wav = Path.Combine(Path.GetTempPath(), "jingle.wav");
        // The file is a 44-byte header plus 16000 data bytes. The byte rate written at offset 28
        // is 8000, so the clip should last 16000 / 8000 = 2 s.
        byte[] data = new byte[44 + 16000];
        System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(data, 0);
        System.BitConverter.GetBytes(8000).CopyTo(data, 28);
        File.WriteAllBytes(wav, data);
        MusicPlayer player = SoundManager.Instance;
        player.StartCoroutine(player.PlayWWWClip("file://" + wav, null, 1f));
        Run("wait 0.1");
        // The file is gone before the second play of the same URL, so that play can only come from
        // the cache; this gives two jingle lines.
        File.Delete(wav);
        Assert.Equal(2f, player.IngameSource.clip.length);
        player.StartCoroutine(player.PlayWWWClip("file://" + wav, null, 1f));
        player.StartCoroutine(player.PlayWWWClip("http://nowhere.example/x.wav", null, 1f));
        Run("wait 0.1");
        Assert.Equal(2, Count(Output, "sound Ingame: jingle"));
        Assert.Contains("log Can't find WWW clip http://nowhere.example/x.wav", Output);
    }

    [Fact]
    public void TheHudFollowsTheScreenSizeAndThePreset()
    {
        StartRun();
        Assert.Null(Obj("Fullscreen"));
        Assert.Null(Obj("Mute"));
        Assert.Null(Obj("useArrows"));
        Assert.Equal(2, Get<Hint>("tiltToSteer").index);
        Screen.SetResolution(1280, 720, false);
        Run("wait 0.1");
        // Half the GUI height is 384, so at 1280 × 720 half the width is 384 × 1280 / 720 ≈ 682.7.
        // The score sits 70 inside the left edge, near -612.7.
        float halfWidth = 384f * 1280 / 720;
        Assert.Equal(-halfWidth + 70, Obj("Score").transform.localPosition.x, 3);
        Assert.Equal(halfWidth, Obj("Powerups").transform.localPosition.x, 3);
        Assert.Equal(-284f, Obj("GiftCounter").transform.localPosition.y, 3);
    }

    [Fact]
    public void TheMenuSceneryMovesWithTheDevice()
    {
        Run("wait 0.1");
        Mesh globe = Get<MeshFilter>("SnowGlobe").mesh;
        Vector3 flake = globe.vertices[0];
        Run("tilt 2 0 2", "wait 0.2");
        Assert.NotEqual(flake, globe.vertices[0]);
        Vector3 before = Obj("TiltSnow").particleEmitter.particles[0].velocity;
        Run("tilt -1 0.8 0");
        Assert.NotEqual(before, Obj("TiltSnow").particleEmitter.particles[0].velocity);
        // Every snow particle must stay within 2 units of its emitter; the small margin absorbs
        // float error.
        Assert.All(Obj("TiltSnow").particleEmitter.particles, p => Assert.True(Vector3.Distance(p.position, Obj("TiltSnow").transform.position) <= 2.001f));
        Assert.True(Get<Animation>("Snowflake").IsPlaying("snowflake"));
    }

    [Fact]
    public void TheTrackSceneryReactsAndTheEditorMenuAppliesSettings()
    {
        StartRun();
        Assert.Equal("Diffuse", Obj("Walls").renderer.material.shader.name);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.3f), Obj("pS_GiftHouse").renderer.material.color);
        Transform team = Obj("Szarvasok").transform;
        // A hit sounds from the crate's own source within the effects volume, then, once that
        // source is gone, from the shared one.
        SoundManager.Instance.EffectsVolume = 0.5f;
        AudioSource own = Obj("Crate").AddComponent<AudioSource>();
        team.position = new Vector3(0, 0.1f, -31.5f);
        // From z = -31.5 the team reaches the crate within a second of holding Up.
        Run("wait 0.1", "hold UpArrow", "wait 1");
        Assert.Matches("sound Crate: hit_wood[12]", Output);
        Assert.InRange(own.volume, 0.01f, 0.5f);
        Object.Destroy(own);
        team.position = new Vector3(0, 0.1f, -31.5f);
        Run("wait 1");
        Assert.Matches("sound one shot audio: hit_wood[12]", Output);
        Assert.Equal(new Vector3(10, 0.6f, -10), Obj("OldSled").transform.position);
        team.position = new Vector3(-60, 0.1f, 130);
        Run("wait 0.5");
        // Driving near (-60, 130) is expected to switch the walls to the bumped shader and blow
        // the snow towards negative z.
        Assert.Equal("Bumped Diffuse", Obj("Walls").renderer.material.shader.name);
        Assert.True(Obj("SnowFall").particleEmitter.worldVelocity.z < -2);
        team.position = new Vector3(-20, 0.1f, 1);
        Run("wait 0.2");
        // Driving on through the fence posts, which do not push the team aside.
        Assert.Equal(-20f, team.position.x, 3);
        Assert.True(team.position.z > 2);
        // The editor menu command must strip the decoration and swap in the mobile shader.
        Run("menu SceneCustomizer Apply settings");
        Assert.Null(Obj("Decoration"));
        Assert.Equal("Mobile/Diffuse", Obj("OldSled").renderer.material.shader.name);
    }
}
