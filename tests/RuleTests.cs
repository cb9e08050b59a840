/*
 * Checks the thresholds and branches under the jobs by calling scripts' public methods and setting
 * their fields directly between short runs. Each test loads Main fresh with Start, so changes to
 * fields such as successThreshold or SpriteData last only for that test.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using State = Bartender.BartenderState;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play {

    [Fact]
    public void SwallowsBelowTheThresholdSetTheClockBackAndFromItForwardUntilNoon() {
        Start("Main", "run 1");
        TheSwayy sway = Find<TheSwayy>();
        ClockController clock = Find<ClockController>();
        // 36000 is 10:00:00. One wave, one grasp and one swallow below the threshold set the clock
        // back 300 seconds, to 35700.
        clock.SetTime(36000);
        sway.WaveSuccess();
        sway.GraspSuccess();
        sway.SwallowSuccess();
        Assert.Equal(35700, clock.GetTotalSeconds());
        // Lowering successThreshold to 2 turns the next swallow into a forward jump of 1610 to
        // 1649 seconds.
        sway.successThreshold = 2;
        sway.SwallowSuccess();
        Assert.InRange(clock.GetTotalSeconds(), 35700 + 1610, 35700 + 1649);
        // The clock is kept from 8:30
        sway.successThreshold = 10;
        // 30650 is 50 seconds past 8:30, and a step back from here stops at 30600 instead of going
        // below it.
        clock.SetTime(30650);
        sway.SwallowSuccess();
        Assert.Equal(30600, clock.GetTotalSeconds());
        // and ends at noon
        sway.successThreshold = 1;
        // A forward jump from 42000 would pass 43200, so the clock stops at noon and the end
        // canvas is switched on.
        clock.SetTime(42000);
        sway.SwallowSuccess();
        Assert.Equal(43200, clock.GetTotalSeconds());
        Assert.True(Named("EndCanvas").gameObject.activeSelf);
    }

    [Fact]
    public void ASpilledBallThatOutlivesItsTimeOrFallsBelowTheFloorFailsTheSwallow() {
        Start("Main", "run 30");
        TheSwayy sway = Find<TheSwayy>();
        GameObject ball = Find<GlassController>().m_boozeBall;
        // Two balls are spilled, at heights 5 and -1, each with a one-second death delay. The
        // swallow factor drops by one per ball, and both balls end up destroyed.
        BoozeBalls[] spilled = new[] { 5f, -1f }.Select(y => Object.Instantiate(ball, new Vector3(5, y, 5), Quaternion.identity).GetComponent<BoozeBalls>()).ToArray();
        foreach (BoozeBalls b in spilled) {
            b.sway = sway;
            b.deathDelay = 1;
        }
        Then("run 2");
        Assert.Equal(-1, Private(sway, "m_swallowKFactor"));
        Then("run 70");
        Assert.Equal(-2, Private(sway, "m_swallowKFactor"));
        Assert.All(spilled, b => Assert.False(b));
    }

    [Fact]
    public void SheHearsAWaveOnlyWithin45DegreesAndKeepsARepeatedState() {
        Start("Main", "run 1");
        Bartender bartender = Find<Bartender>();
        bartender.transform.rotation = Quaternion.Euler(0, 50, 0);
        bartender.PlayerWaved();
        Assert.Equal(State.Idle, bartender.CurrentState);
        bartender.transform.rotation = Quaternion.Euler(0, -40, 0);
        bartender.PlayerWaved();
        Assert.Equal(State.HasAttention, bartender.CurrentState);
        // With her attention, a pointed drink is refused
        Assert.False(bartender.PointedAt(null));
        bartender.SetState(State.MakingDrink);
        Then("run 30");
        FaceSwapper.SpriteInfo face = Find<FaceSwapper>().currentlyShowing;
        bartender.SetState(State.MakingDrink);
        Assert.Equal(0.5f, (float)Private(bartender, "IdleTimer"), 2);
        Assert.Same(face, Find<FaceSwapper>().currentlyShowing);
    }

    [Fact]
    public void AStateWithNoFaceKeepsTheFaceShown() {
        Start("Main", Wave);
        FaceSwapper faces = Find<FaceSwapper>();
        FaceSwapper.SpriteInfo face = faces.currentlyShowing;
        faces.SpriteData.RemoveAll(f => f.ShowWhen == State.FlippedOff);
        Then("axis RudeThrow 1", "run 1");
        Assert.Equal(State.FlippedOff, Find<Bartender>().CurrentState);
        Assert.Same(face, faces.currentlyShowing);
        Then("axis RudeThrow 0", "run 280");
        Assert.Same(face, faces.currentlyShowing);
    }

    [Fact]
    public void AScheduledTrainRunsOnceIgnoresACallWhileRunningAndRearmsWhenTheClockGoesBack() {
        string log = Start("Main", "run 360");
        // The call comes after 360 runs, and only one approach sound may play in the next 600.
        // Setting the clock back to 8:30 lets the schedule run the train once more.
        Find<TrainController>().MakeTrainKGo();
        log += Then("run 600");
        Assert.Single(Regex.Matches(log, "train_approach"));
        Find<ClockController>().SetTime(30600);
        Assert.Single(Regex.Matches(Then("run 600"), "train_approach"));
    }

    [Fact]
    public void TheGlassSpillsTippedPast90DegreesEitherWay() {
        Start("Main", "run 150");
        Transform glass = Named("Glass");
        // Each pair is a world tilt and the number of balls it must add in one run: 100 degrees
        // about z either way, or 100 about x, spills one, while -80 about x spills none.
        foreach (var (tilt, spills) in new[] { (new Vector3(0, 0, 100), 1), (new Vector3(0, 0, -100), 1), (new Vector3(100, 0, 0), 1), (new Vector3(-80, 0, 0), 0) }) {
            int before = Engine.Find("BoozeBall(Clone)").Count();
            glass.rotation = Quaternion.Euler(tilt);
            Then("run 1");
            Assert.Equal(before + spills, Engine.Find("BoozeBall(Clone)").Count());
        }
    }

    [Fact]
    public void TheTickTockShuffleCanKeepAClipInPlace() {
        string log = Start("Main", "run 2420");
        string[] clips = Regex.Matches(log, "(t..k) plays on Clock").Select(m => m.Groups[1].Value).ToArray();
        // The predicate holds when a pair of clips opens with the same clip as the pair before.
        // With six clips it compares clips[2] with clips[0] and clips[4] with clips[2], and any
        // match passes.
        Assert.Contains(Enumerable.Range(1, clips.Length / 2 - 1), cycle => clips[2 * cycle] == clips[2 * cycle - 2]);
    }
}
