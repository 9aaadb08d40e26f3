/*
 * Plays whole runs from the Loading scene: the intro, driving, getting unstuck, picking up gifts
 * and bonuses, delivering them down the lit chimney, and the ways a run ends or is left. Tests put
 * the team straight on a point with PutSantaAt or set Ingamelogic fields. They then wait game time
 * and read state, hidden HUD parts and printed sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    private static DeerControl Deers { get { return Get<DeerControl>("Szarvasok"); } }

    [Fact]
    public void ARunStartsWithGiftsBonusesAndOneLitChimneyThenTheIntroHandsOver()
    {
        Run("load Loading", "wait 0.1");
        // Pickups are the objects whose names start with Z, chimneys left out. Seventy of them are
        // gifts, and their positions make 82 distinct points.
        GameObject[] pickups = Host.Objects.Where(o => o.name.StartsWith("Z") && !o.name.StartsWith("ZChimney")).ToArray();
        Assert.Equal(70, pickups.Count(o => o.name.StartsWith("ZGift")));
        Assert.Equal(82, pickups.Select(o => o.transform.position).Distinct().Count());
        Assert.Equal(Obj("gp126").transform.position, Obj("ZGift0").transform.position);
        Assert.Equal(Obj("gp127").transform.position, Obj("ZGift1").transform.position);
        Assert.Equal(6, Host.Objects.Count(o => o.name.StartsWith("ZChimney")));
        // Of the six chimneys, only one has its Lights switched on.
        Assert.Equal(1, Host.Objects.Count(o => o.name == "Lights" && o.active));
        Assert.Equal(50f, Logic.faith);
        Assert.Equal(0f, Logic.score);
        Assert.True(Hidden("IngameScreen"));
        Assert.Contains(new[] { "startcam1", "startcam2", "startcam3" }, c => Get<Animation>("Start Camera").IsPlaying(c));
        Assert.False(Deers.enabled);
        // After 3.5 s the intro camera has handed over: the HUD is on screen, the team and spark
        // are enabled, the sledge camera is on and the start camera is destroyed.
        Run("wait 3.5");
        Assert.False(Hidden("IngameScreen"));
        Assert.False(Hidden("lbl_tiltToSteer"));
        Assert.False(Get<MeshRenderer>("gift0").enabled);
        Assert.True(Deers.enabled);
        Assert.True(Get<GPS>("Magic_Arrow").enabled);
        Assert.True(Get<Camera>("Sledge Camera").enabled);
        Assert.Null(Obj("Start Camera"));
    }

    [Fact]
    public void AccelerateTiltBrakeAndReverseDriveTheTeam()
    {
        StartRun();
        Transform team = Obj("Szarvasok").transform;
        Run("press btn_Accelerate", "wait 2");
        Assert.Equal(1, Deers.gear);
        Assert.True(team.position.z > 5);
        Assert.True(Get<Animation>("Deer0/_deer").IsPlaying("a_walk"));
        Assert.True(Vector3.Distance(Obj("PullingPoint").transform.position, Obj("FollowPoint").transform.position) < 0.01f);
        // A tilt of -1 0.3 0 is expected to steer fully, with a steer ratio of 1, and move the
        // team to x > 1.
        Run("tilt -1 0.3 0", "wait 1");
        Assert.Equal(1f, Deers.steerRatio);
        Assert.True(team.position.x > 1);
        Assert.NotEqual(Quaternion.identity, Obj("head").transform.localRotation);
        // Holding brake for 4 s switches to reverse gear. The velocity in the team's own frame
        // then points backwards, and the camera pivot turns to face the other way.
        Run("tilt -1 0 0", "release btn_Accelerate", "press btn_Brake", "wait 4");
        Assert.Equal(-1, Deers.gear);
        Assert.True(team.InverseTransformDirection(team.rigidbody.velocity).z < -1);
        Assert.True(Vector3.Dot(Obj("CamPivot").transform.forward, team.forward) < -0.99f);
    }

    [Fact]
    public void HoldingUpWhileStuckMovesTheTeamToTheNearestRescuePoint()
    {
        StartRun();
        Transform team = Obj("Szarvasok").transform;
        // Just behind the crate, which stops the team.
        team.position = new Vector3(0, 0.1f, -30.55f);
        // Held against the crate for 4.2 s, the team is moved to the rescue point at (0, 1, 0) and
        // frozen by infinite drag until Up is released. It is then freed within 1.1 s.
        Run("wait 0.1", "hold UpArrow", "wait 4.2");
        Assert.Equal(new Vector3(0, 1, 0), team.position);
        Assert.True(float.IsPositiveInfinity(team.rigidbody.drag));
        Run("release UpArrow", "wait 1.1");
        Assert.Equal(0f, team.rigidbody.drag);
    }

    [Fact]
    public void SantaPicksUpAGiftThatHopsIntoTheSledge()
    {
        StartRun();
        PutSantaAt(Obj("ZGift0").transform.position);
        Assert.Equal(1, Logic.numCollectedGifts);
        Assert.True(Get<MeshRenderer>("gift0").enabled);
        Assert.False(Get<MeshRenderer>("gift1").enabled);
        Assert.Matches("sound ZGift0: gift[123]", Output);
        // Within a second the gift has hopped onto its sledge slot gib_0 and sits at that slot's
        // origin.
        Run("wait 1");
        Assert.Same(Obj("gib_0").transform, Obj("ZGift0").transform.parent);
        Assert.Equal(Vector3.zero, Obj("ZGift0").transform.localPosition);
        Assert.False(Hidden("lbl_followSpark"));
    }

    [Fact]
    public void TheSparkFliesToTheNearestGiftThenToTheLitChimney()
    {
        StartRun();
        GPS spark = Get<GPS>("Magic_Arrow");
        // Before any pickup, the spark aims at the gift nearest the sledge body Szanko.
        Vector3 nearest = Logic.gifts.Select(g => g.transform.position).OrderBy(p => Vector3.Distance(p, Obj("Szanko").transform.position)).First();
        Assert.Equal(nearest, Field<Vector3>(spark, "endPos"));
        PutSantaAt(Obj("ZGift0").transform.position);
        Assert.Equal(LitChimney(), Field<Vector3>(spark, "endPos"));
        // Over 3 s of flight the spark never dips below height 1.
        for (int i = 0; i < 30; i++)
        {
            Run("wait 0.1");
            Assert.True(spark.transform.position.y >= 1f);
        }
    }

    [Fact]
    public void AThrowInsideTheLitChimneyDeliversTheCarriedGifts()
    {
        StartRun();
        PutSantaAt(Obj("ZGift0").transform.position);
        PutSantaAt(Obj("ZGift1").transform.position);
        Vector3 lit = LitChimney();
        PutSantaAt(lit);
        // Inside the lit chimney with gifts aboard, the gift counter pulses and the faith bar
        // stays hidden until the throw.
        Assert.True(Chimney.isInsideActived);
        Assert.True(Field<bool>(Get<GiftCounter>("GiftCounter"), "isPulsing"));
        Assert.True(Hidden("pBar_Faith"));
        Run("tap btn_Throw");
        Assert.Equal(2, Logic.numDeliveredGifts);
        // Two gifts give 200 points and lift faith from the starting 50 to just under 70. The
        // carried count returns to 0 and another chimney is lit.
        Assert.Equal(200f, Logic.score);
        Assert.InRange(Logic.faith, 69f, 70f);
        Assert.Equal(0, Logic.numCollectedGifts);
        Assert.Equal("33", Get<SpriteText>("lbl_Progress").Text);
        Assert.Equal("200", Get<SpriteText>("lbl_Score").Text);
        Assert.True(Logic.isFaithBarActived);
        Assert.False(Field<bool>(Get<GiftCounter>("GiftCounter"), "isPulsing"));
        Assert.NotEqual(lit, LitChimney());
        Assert.False(Chimney.isInsideActived);
        Run("wait 1.1");
        // About a second after the throw, the delivered gifts are destroyed and the faith bar is
        // back; hohoho sounds once for the delivery.
        Assert.Null(Obj("ZGift0"));
        Assert.Null(Obj("ZGift1"));
        Assert.False(Hidden("pBar_Faith"));
        Assert.Equal(1, Count(Output, "sound Ingame: hohoho"));
    }

    [Fact]
    public void TheLastDeliveryEndsTheRun()
    {
        StartRun();
        // One short of the total, so the next delivery is the last.
        Logic.numDeliveredGifts = Ingamelogic.GIFTS_TO_DELIVER - 1;
        PutSantaAt(Obj("ZGift0").transform.position);
        PutSantaAt(LitChimney());
        Run("tap btn_Throw");
        Assert.False(Logic.isRunning);
        Assert.False(Hidden("Endgame"));
    }

    [Fact]
    public void BonusesArePickedUpThroughTheirTriggers()
    {
        StartRun();
        foreach (string bonus in new[] { "_cookie", "_carrot" })
        {
            // Each bonus is a fresh copy of a resource prefab, so its sound line carries the
            // (Clone) name.
            GameObject pickup = (GameObject)Object.Instantiate(Resources.Load(bonus));
            pickup.transform.position = new Vector3(0, 0.5f, 60);
            PutSantaAt(pickup.transform.position);
            Assert.Contains("sound " + bonus + "(Clone): itembox", Output);
        }
        Assert.Equal(2f, Logic.scoreMultiplier);
        Assert.True(Logic.isCarrotEnabled);
        Run("wait 0.5");
        Assert.False(Hidden("cake"));
        Assert.False(Hidden("lbl_doubleScore"));
        // The bonus bar has drained for roughly 0.9 s of a 30 s span, leaving about 0.97, hence
        // the range.
        Assert.InRange(Get<UIProgressBar>("pBar_cake").Value, 0.95f, 0.99f);
    }

    [Fact]
    public void BonusesExpireAfterThirtySecondsAndASecondPickupRestartsThem()
    {
        StartRun();
        Logic.enableCarrotBonus();
        Logic.enableHorseshoeBonus();
        // The carrot sets the z drag to 3, and the horseshoe sets x to 100 and halves maxAngleMul.
        Assert.Equal(3f, Field<Vector3>(Deers, "dragMultiplier").z);
        Assert.Equal(100f, Field<Vector3>(Deers, "dragMultiplier").x);
        Assert.Equal(0.5f, Get<SledgeEngine>("Szanko").maxAngleMul);
        // The horseshoe runs from 0 to 30 s. The carrot, restarted at 12 s, runs to 42 s, as does
        // the cookie taken at 12 s. At 31 s only the horseshoe has ended; at 51 s all three have.
        Run("wait 12");
        Logic.enableCarrotBonus();
        Logic.enableCookieBonus();
        Run("wait 1");
        // The hint shown again stays for its own 10 s.
        Assert.True(Field<bool>(Get<Hint>("fasterSledge"), "isShowing"));
        Run("wait 18");
        Assert.False(Logic.isHorseshoeEnabled);
        Assert.Equal(6f, Field<Vector3>(Deers, "dragMultiplier").x);
        Assert.Equal(1f, Get<SledgeEngine>("Szanko").maxAngleMul);
        Assert.True(Hidden("horseshoe"));
        Assert.True(Logic.isCarrotEnabled);
        Run("wait 20");
        Assert.Equal(5f, Field<Vector3>(Deers, "dragMultiplier").z);
        Assert.Equal(1f, Logic.scoreMultiplier);
        Assert.True(Hidden("carrot"));
    }

    [Fact]
    public void WhenFaithRunsOutTheEndPanelShowsTheScoreAndReturnOpensHighScores()
    {
        StartRun();
        Logic.score = 1234;
        Logic.isFaithBarActived = true;
        // Faith 10.5 is low enough for the hurry label. Faith 0.1 then runs out within 0.2 s and
        // ends the run.
        Logic.faith = 10.5f;
        Run("wait 0.5");
        Assert.False(Hidden("lbl_hurry"));
        Logic.faith = 0.1f;
        Run("wait 0.2");
        Assert.Matches("sound Music: end[1-4]", Output);
        Assert.False(Logic.isRunning);
        Assert.False(Hidden("Endgame"));
        Assert.True(Hidden("GiftCounter"));
        Assert.Equal("1234", Get<SpriteText>("lbl_EndScore").Text);
        Assert.True(Get<Animation>("pS_YourScore").isPlaying && Get<Animation>("pS_PressEnter").isPlaying);
        // Return from the end panel opens HighScores with its name input.
        Run("key Return", "wait 0.1");
        Assert.Contains("HighScores", Host.LoadedScenes);
        Assert.NotNull(Obj("HsInput(Clone)"));
    }

    [Fact]
    public void EscapeOrTheBackButtonLeavesTheRunThroughLoading()
    {
        StartRun();
        Logic.score = 300;
        Run("key Escape", "wait 0.2");
        Assert.Equal(0f, Logic.score);
        // Escape resets the score and passes through Loading back to main_menu.
        Assert.Equal(new[] { "Loading", "main_menu" }, Host.LoadedScenes.ToArray());
        StartRun();
        Run("tap btn_Esc", "wait 0.2");
        Assert.False(Logic.isRunning);
        Assert.Equal(new[] { "Loading", "main_menu" }, Host.LoadedScenes.ToArray());
    }

    [Fact]
    public void MSwitchesBetweenTheCreditsAndTheGeneralTune()
    {
        StartRun();
        ClearOutput();
        // Each M toggles between the Credits and General modes, printing the new tune.
        Run("key M");
        Assert.Equal(MusicModes.Credits, SoundManager.Instance.CurrentMode);
        Run("key M");
        Assert.Equal(MusicModes.General, SoundManager.Instance.CurrentMode);
        Assert.Equal("sound Music: credits\nsound Music: general\n", Output);
    }
}
