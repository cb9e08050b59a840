/*
 * Plays each job through the scenes with Play's Start and Then. Commands such as run, axis,
 * button, click, key and show drive the scene, and each call returns only what was printed since
 * the last call. Within a test each Then carries on from the state the last one left, so the
 * stages must run in order. A second Start loads the scene again and begins a new log. Checks read
 * objects found by name or type, private fields read by reflection, and the printed log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using State = Bartender.BartenderState;

/// <summary>
/// One test a job of ../shared/JOBS.md, played through the start's scenes.
/// </summary>
public class JobTests : Play {

    [Fact]
    public void MainMenuShowsCreditsReturnsStartsAndQuits() {
        Start("MainMenu", "click ShowCredits");
        Assert.True(Named("CreditsScreen").gameObject.activeSelf);
        Assert.Equal("CreditsBackButton", EventSystem.current.currentSelectedGameObject.name);
        Then("click ReturnToMenu");
        Assert.False(Named("CreditsScreen").gameObject.activeSelf);
        Assert.Equal("StartButton", EventSystem.current.currentSelectedGameObject.name);
        Then("click StartGame", "run 1");
        Assert.NotNull(Find<Bartender>());
        // After QuitGame, clicking ShowCredits must leave the credits hidden, so no further click
        // is expected to act once the game has quit.
        Start("MainMenu", "click QuitGame", "click ShowCredits");
        Assert.True(Engine.HasQuit);
        Assert.False(Named("CreditsScreen").gameObject.activeSelf);
    }

    [Fact]
    public void ArmJointsEaseTowardTheirSticks() {
        Start("Main", "axis ElbowVertical 1", "axis FingersVertical 1", "run 1");
        // After one run the elbow is only part way from straight up (distance 0.1 to 0.5), so it
        // eases toward the stick instead of snapping to it.
        Assert.InRange(Vector3.Distance(Vector3.up, Named("Elbow").up), 0.1f, 0.5f);
        Then("run 60");
        Near(new Vector3(0, 0, -1), Named("Elbow").up);
        Near(new Vector3(0, 0, -1), Named("IndexFinger").localRotation * Vector3.up);
        Near(Vector3.up, Named("Thumb").localRotation * Vector3.up);
        // The elbow stick turns the hand, and the elbow stays
        Then("button ElbowToHand 1", "axis ElbowVertical 0", "axis ElbowHorizontal 1", "run 60", "button ElbowToHand 0");
        Near(new Vector3(0, 0, -1), Named("Elbow").up);
        Near(new Vector3(0, -1, 0), Named("Hand").localRotation * Vector3.up);
        // Handed back, the elbow turns and the hand takes the rude pose while RudeThrow is held
        Then("button HandToElbow 1", "axis RudeThrow 1", "run 60");
        Near(new Vector3(1, 0, 0), Named("Elbow").up);
        Near(Quaternion.Euler(-180, 0, 25) * Vector3.up, Named("Hand").localRotation * Vector3.up);
        Then("axis RudeThrow 0", "run 60");
        Near(new Vector3(0, -1, 0), Named("Hand").localRotation * Vector3.up);
    }

    [Fact]
    public void BackToMenuLoadsTheMenu() {
        Start("Main", "button BackToMenu 1", "run 1");
        Assert.NotNull(Find<UISystem>());
        Assert.Null(Find<Bartender>());
    }

    [Fact]
    public void WavingWhileSheFacesThePlayerGetsHerAttention() {
        Assert.Contains("Wave Score: 1", Start("Main", Wave));
        Assert.Equal(State.HasAttention, Find<Bartender>().CurrentState);
        Then("run 120");
        Near(Named("ServeSpot").position, Named("Bartender").position);
    }

    [Fact]
    public void AnOrderAtTheServeSpotGetsADrinkAndNoOrderSendsHerOff() {
        Start("Main", Wave);
        Then("run 120", "axis FingersVertical 0.5", "run 1", "axis FingersVertical 0", "run 1");
        Bartender bartender = Find<Bartender>();
        Assert.Equal(State.MakingDrink, bartender.CurrentState);
        Assert.Single(Engine.Find("Drink_Beer(Clone)"));
        Assert.Equal(9, Find<TheDrank>().numberOfDrinks);
        Assert.Equal(0, Private(Find<TheSwayy>(), "m_waveKFactor"));
        Then("run 185");
        Assert.Equal(State.Idle, bartender.CurrentState);

        Start("Main", Wave);
        // With no order given she keeps her attention through 320 runs, drops back to Idle within
        // 70 more, and makes no drink.
        Then("run 120", "run 200");
        Assert.Equal(State.HasAttention, Find<Bartender>().CurrentState);
        Then("run 70");
        Assert.Equal(State.Idle, Find<Bartender>().CurrentState);
        Assert.Empty(Engine.Find("Drink_Beer(Clone)"));
    }

    [Fact]
    public void HoldingTheElbowOnABottleSendsHerToMakeADrink() {
        // Holding the elbow at 0.8 has not sent her after 20 runs but has after 60, so the hold
        // needed lies between those.
        Start("Main", "axis ElbowVertical 0.8", "run 20");
        Assert.Equal(State.Idle, Find<Bartender>().CurrentState);
        Then("run 40");
        Assert.Equal(State.MakingDrink, Find<Bartender>().CurrentState);
    }

    [Fact]
    public void SheWandersBetweenHerSpots() {
        Start("Main", "run 60");
        Bartender bartender = Find<Bartender>();
        Near(Named("BarMiddle").position, bartender.transform.position);
        // Private looks fields up by name through reflection, so renaming FinishedMove or
        // CurrentMoveLocation in Bartender breaks this test only when it runs.
        Assert.True((bool)Private(bartender, "FinishedMove"));
        Then("run 100");
        var next = (Transform)Private(bartender, "CurrentMoveLocation");
        Assert.NotEqual("BarMiddle", next.gameObject.name);
        Then("run 160");
        Near(next.position, bartender.transform.position);
    }

    [Fact]
    public void FlippingHerOffThrowsHerDrinkAndSendsHerOff() {
        Start("Main", Wave);
        Then("run 120", "axis FingersVertical 0.5", "run 1", "axis FingersVertical 0", "axis RudeThrow 1", "run 1", "axis RudeThrow 0");
        Assert.Equal(State.FlippedOff, Find<Bartender>().CurrentState);
        GameObject drink = Engine.Find("Drink_Beer(Clone)").Single();
        // A thrown drink is expected to carry a Rigidbody; the next stage checks that it ends up
        // more than one unit from DrinkSpawner.
        Assert.NotNull(drink.GetComponent<Rigidbody>());
        Then("axis FingersVertical 1", "run 30");
        Assert.True(Vector3.Distance(Named("DrinkSpawner").position, drink.transform.position) > 1);
        Then("run 160");
        // Assert.False uses the stub's bool conversion, which is false once the object is
        // destroyed, so this checks that the thrown drink is gone.
        Assert.False(drink);
        Assert.Equal(1, Find<DrinkSpawn>().drinksCount);
        Assert.Equal(State.FlippedOff, Find<Bartender>().CurrentState);
        Then("run 120");
        Assert.Equal(State.Idle, Find<Bartender>().CurrentState);
    }

    [Fact]
    public void EachStateShowsOneOfItsFacesForItsTime() {
        Start("Main", Wave);
        FaceSwapper faces = Find<FaceSwapper>();
        Assert.Equal(State.HasAttention, faces.currentlyShowing.ShowWhen);
        Assert.Contains("_MainTex=" + faces.currentlyShowing.TheSprite.name, Then("show Head"));
        float shownAt = faces.TimeShown;
        Then("run 250");
        Assert.True(faces.TimeShown > shownAt);
        Assert.Equal(State.HasAttention, faces.currentlyShowing.ShowWhen);
        // With no face shown, none comes until her next state.
        faces.currentlyShowing = null;
        // This looks for the word Exception in what was printed during the single run with no face
        // set.
        Assert.DoesNotContain("Exception", Then("run 1"));
        Assert.Null(faces.currentlyShowing);
    }

    [Fact]
    public void TouchingTheGlassGraspsItOnce() {
        // The first four Drink commands grasp the glass and the rest lift and tip it; across the
        // whole log the grasp must be scored only once.
        string log = Start("Main", Drink.Take(4).ToArray());
        Assert.Contains("Grasp Score: 1", log);
        Assert.Equal("Hand", Named("Glass").parent.gameObject.name);
        Vector3 held = Named("Glass").position;
        log += Then(Drink.Skip(4).ToArray());
        Assert.True(Vector3.Distance(held, Named("Glass").position) > 0.3f);
        Assert.Single(Regex.Matches(log, "Grasp Score"));
        Assert.Equal("Hand", Find<MelvelorPickMeUp>().TouchedBy.gameObject.name);
    }

    [Fact]
    public void ThePouredGlassSpillsWhenTipped() {
        Start("Main", "run 150");
        GlassController glass = Find<GlassController>();
        // After 150 runs 17 balls have been poured; tipping doubles the count to 34, leaves the
        // glass's count at 0 and drops its liquid scale below zero.
        Assert.Equal(17, Engine.Find("BoozeBall(Clone)").Count());
        Assert.Equal(0.85f, (float)Private(glass, "m_liquidScaleY"), 3);
        // Skip(1) drops the opening run 150, which Start has already played.
        Then(Drink.Skip(1).ToArray());
        Assert.Equal(34, Engine.Find("BoozeBall(Clone)").Count());
        Assert.Equal(0, Private(glass, "count"));
        Assert.True((float)Private(glass, "m_liquidScaleY") < 0);
    }

    [Fact]
    public void SwallowsMoveTheClockAndShakeTheCameraUntilTheLiverClearsIt() {
        string log = Start("Main", Drink);
        Assert.Contains("Swallow Score: 17", log);
        // The camera rests at (0, 1.6, 0); being within 0.3 of it but not on it means it is
        // shaking.
        Near(new Vector3(0, 1.6f, 0), Named("MainCamera").position, 0.3f);
        Assert.NotEqual(new Vector3(0, 1.6f, 0), Named("MainCamera").position);
        var bloat = (float)Private(Find<TheDrank>(), "alcoholicBloat");
        Assert.True(bloat > 0);
        Then("run 600");
        Assert.Equal(0, (float)Private(Find<TheDrank>(), "alcoholicBloat"));
    }

    [Fact]
    public void TheNightEndsAtNoonAndStartsAgainAtHalfPastEight() {
        Assert.Contains("END", Start("Main", Drink));
        ClockController clock = Find<ClockController>();
        // 43200 seconds is 12:00:00 and 30600 is 8:30:00; each range allows one second over.
        Assert.InRange(clock.GetTotalSeconds(), 43200, 43201);
        Then("run 90");
        // Precision 1 rounds both sides to one decimal place: after 90 runs the end canvas is
        // fully shown while the text is still hidden, and the text shows after 150 more.
        Assert.Equal(1, Named("EndCanvas").GetComponent<CanvasGroup>().alpha, 1);
        Assert.Equal(0, Named("EndText").GetComponent<CanvasGroup>().alpha, 1);
        Then("run 150");
        Assert.Equal(1, Named("EndText").GetComponent<CanvasGroup>().alpha, 1);
        Assert.InRange(clock.GetTotalSeconds(), 30600, 30601);
    }

    [Fact]
    public void TheClockRunsFromTheInspectorTimeAndTicks() {
        string log = Start("Main", "run 61");
        Assert.Equal(30601, Find<ClockController>().GetTotalSeconds());
        Assert.Equal(120, Named("HourHand").localRotation.eulerAngles.z, 1);
        Assert.Equal(180, Named("MinuteHand").localRotation.eulerAngles.z, 1);
        Assert.Equal(354, Named("SecondHand").localRotation.eulerAngles.z, 1);
        log += Then("run 70");
        // Sorting the matched names makes their order irrelevant, so the log must hold exactly one
        // tick and exactly one tock.
        Assert.Equal(new[] { "tick", "tock" }, Regex.Matches(log, "(t..k) plays on Clock").Select(m => m.Groups[1].Value).Order());
        // Past midnight the hands go round again.
        Find<ClockController>().SetTime(23, 59, 59);
        Assert.DoesNotContain("Exception", Then("run 120"));
        Assert.Equal(0, Named("MinuteHand").localRotation.eulerAngles.z, 1);
    }

    [Fact]
    public void ClockTestKeysSetARandomTimeAndLogIt() {
        Start("Main", "run 1", "key A", "run 1");
        ClockController clock = Find<ClockController>();
        // Key A is expected to set a time before noon (0 to 43199 seconds) other than the 8:30
        // start, and to bring Time.timeScale below 1.
        Assert.InRange(clock.GetTotalSeconds(), 0, 43199);
        Assert.NotEqual(30600, clock.GetTotalSeconds());
        Assert.InRange(Time.timeScale, 0, 0.9999f);
        string log = Then("key J", "run 1");
        // Key J must print hours, minutes and seconds, each on its own line, and nothing else
        // during that run.
        Assert.Equal($"{clock.GetTimeHours()}\n{clock.GetTimeMinutes()}\n{clock.GetTimeSeconds()}\n", log);
    }

    // The shake of each stage lasts as long as its clip.
    [Fact]
    public void TrainsRunOnScheduleShakingTheCamera() {
        Assert.DoesNotContain("train", Start("Main", "run 270"));
        Assert.Contains("train_approach plays on Train", Then("run 30"));
        Assert.NotEqual(new Vector3(0, 1.6f, 0), Named("MainCamera").position);
        Assert.Contains("train_passing", Then("run 120"));
        Assert.Contains("train_passed", Then("run 180"));
        Assert.NotEqual(new Vector3(0, 1.6f, 0), Named("MainCamera").position);
        Then("run 120");
        // Once the last stage's shake is over, the camera must be back exactly at rest, not merely
        // near it.
        Assert.Equal(new Vector3(0, 1.6f, 0), Named("MainCamera").position);
    }

    [Fact]
    public void DecorationsScrollTurnAndJump() {
        Assert.Contains("_MainTex offset=(10.00, 0.00)", Start("Main", "run 60", "show Sign"));
        Assert.Equal(120, Named("Spout").rotation.eulerAngles.y, 1);
        LineRenderer line = Find<LineRenderer>();
        Assert.Equal(new Vector3(), line.positions[1]);
        Then("run 70");
        Vector3 end = line.positions[1];
        // The line's end starts at the origin, and after 70 more runs it is expected 90 to 110
        // along z; 130 runs later it has moved again.
        Assert.InRange(end.z, 90, 110);
        Then("run 130");
        Assert.NotEqual(end, line.positions[1]);
    }
}
