/*
 * Checks single game rules after a run has started: ground friction and gears, faith clamping, and
 * the spark's curve.
 */
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    /// <summary>
    /// Looked up anew on each use, since each test boots its own scene.
    /// </summary>
    private static DeerControl Deers { get { return Get<DeerControl>("Szarvasok"); } }

    [Fact]
    public void GroundSetsFrictionAndSoundsAndReverseGearDragsHarder()
    {
        StartRun();
        Transform team = Obj("Szarvasok").transform;
        // x = 40 lies on ice and x = -40 on wood. The Loop1 sound follows the ground while Loop2
        // stays on szan_jeg.
        team.position = new Vector3(40, 0.5f, 5);
        Run("wait 0.5");
        Assert.Equal(GroundData.GroundTypes.ice, Deers.ActGroundType);
        Assert.Equal(3f, Field<Vector3>(Deers, "dragMultiplier").x);
        Assert.Contains("sound Loop1: pata_jeg\nsound Loop2: szan_jeg", Output);
        Deers.AddExtraGrip();
        Assert.Equal(100f, Field<Vector3>(Deers, "dragMultiplier").x);
        team.position = new Vector3(-40, 0.5f, 5);
        Run("wait 0.5");
        Assert.Equal(GroundData.GroundTypes.wood, Deers.ActGroundType);
        Assert.Contains("sound Loop1: pata_fa\nsound Loop2: szan_jeg", Output);
        Run("hold DownArrow", "wait 0.2");
        Assert.Equal(-1, Deers.gear);
        Assert.Equal(70f, Field<Vector3>(Deers, "dragMultiplier").z);
        Run("release DownArrow", "hold LeftControl", "wait 1");
        Assert.True(Deers.handbrake && Deers.Braking);
        Assert.Equal(0, Deers.gear);
        Assert.Equal(5f, Field<Vector3>(Deers, "dragMultiplier").z);
    }

    [Fact]
    public void FaithIsClampedAndTheBarCatchesUpSlowly()
    {
        StartRun();
        Logic.isFaithBarActived = true;
        Logic.faith = 150;
        Run("wait 0.1");
        // Faith 150 is clamped to 100 and then falls a little within 0.1 s. The bar, starting from
        // the run's 50, has only begun to follow.
        Assert.InRange(Logic.faith, 99.8f, 100f);
        Assert.InRange(Get<FaithStuff>("FaithStuff").barValue, 0.5f, 0.55f);
        Run("wait 5.5");
        Assert.InRange(Get<FaithStuff>("FaithStuff").barValue, 0.9f, 1f);
        Assert.InRange(Logic.faith, 94f, 95f);
    }

    [Fact]
    public void TheSparksCurveRunsFromItsStartToItsTarget()
    {
        StartRun();
        GPS spark = Get<GPS>("Magic_Arrow");
        Vector3 a = new Vector3(1, 2, 3), b = new Vector3(4, 8, 5), c = new Vector3(-3, 1, 9), d = new Vector3(7, 0, -2);
        // The curve passes through its first point at t = 0 and its last at t = 1, whatever the
        // two control points are.
        Assert.Equal(a, spark.bezier(a, b, c, d, 0));
        Assert.Equal(d, spark.bezier(a, b, c, d, 1));
    }
}
