/*
 * Tests drive each level's scripted sequence by calling its mission methods, meeting road pieces
 * through Scenes.Meet, setting CF2Input axes or pressing keys, and advancing time with
 * Application.Run. They then check visible state: active flags, scales, positions, Rigidbody
 * constraints, the progress label and the level-complete panel. Scenes.Load sets up each test's
 * scene first, and the singletons such as GameManager.instance, MissionAI.instance and
 * Vortex.instance are read after it. Most timing checks bracket an event between two Run
 * durations.
 */
using System;
using System.IO;
using System.Linq;
using ControlFreak2;
using TouchScript.Examples.Portal;
using UnityEngine;
using Xunit;

// One class: its tests run one at a time, as the engine stand-in keeps one scene for the process.
public class GameTests
{
    /// <summary>
    /// Null until some piece has shown progress, as the Level 7 test asserts.
    /// </summary>
    static string Progress => GameManager.instance.percentageText.text;
    static bool Complete => GameManager.instance.levelCompletePanel.activeSelf;

    // The vehicle meets each road piece in turn: the progress shown after each, or done.
    static string Drive() => string.Join(" ", Scenes.pieces.Select(piece => { Scenes.Meet(piece); return Complete ? "done" : Progress; }));

    // Each child's Y scale, or - while it is hidden.
    static string Children(Transform parent) => string.Join(" ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i))
        .Select(child => child.gameObject.activeSelf ? child.localScale.y.ToString("0.#") : "-"));

    /// <summary>
    /// Sums the absolute per-axis differences, so (0.004, 0.004, 0.004) still passes, but a single
    /// axis off by 0.01 fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.01f);

    /// <summary>
    /// The first three MissionDone calls bring up the pouring setup and the fade. The fourth parks
    /// the mixer and pours. A fifth call after completion is checked not to start the pour again.
    /// </summary>
    [Fact]
    public void Level3PourParksTheMixerFillsInOrderAndCompletesOnce()
    {
        Scenes.Load(Scenes.Level3);
        Level3.MissionAI pour = Level3.MissionAI.Instance;
        pour.MissionDone();
        pour.MissionDone();
        pour.MissionDone();
        Assert.True(pour.horizontalMesh.activeSelf && pour.verticalMesh.activeSelf && pour.rccCam.activeSelf && pour.carControls.activeSelf && pour.structureForFilling.activeSelf && !pour.touchScene.activeSelf);
        Application.Run(1);
        // The fade image reaches full alpha after one second and clears after a second one.
        Assert.Equal(1, GameManager.instance.fadeImage.color.a, 3);
        Application.Run(1);
        Assert.Equal(0, GameManager.instance.fadeImage.color.a, 3);
        pour.MissionDone();
        Assert.Equal(RigidbodyConstraints.FreezeAll, pour.cementMixer.GetComponent<Rigidbody>().constraints);
        Application.Run(3.3f);
        Near(pour.mixerParkPos.position, pour.cementMixer.transform.position);
        Near(pour.mixerParkPos.eulerAngles, pour.cementMixer.transform.eulerAngles);
        Assert.True(pour.cementParticle.activeSelf);
        // After 3.3 s the first quad is full at Y scale 2, the second has not grown, and the third
        // is still hidden. One second later all three are full.
        Assert.Equal("2 0 -", Children(pour.filledQuad));
        Application.Run(1);
        Assert.Equal("2 2 2", Children(pour.filledQuad));
        Assert.False(pour.cementParticle.activeSelf);
        Assert.True(Complete);
        pour.MissionDone();
        Application.Run(4);
        Assert.False(pour.cementParticle.activeSelf);
    }

    /// <summary>
    /// About 0.26 s into the animation only the first child is grown. The animation's end shows the
    /// Level3 horizontal mesh and the first MissionAI step, and leaves the portal unplaced.
    /// </summary>
    [Fact]
    public void PillarStructureGrowsInOrderThenAdvancesBothMissions()
    {
        Scenes.Load(Scenes.Level3);
        Scenes.structure.StartAnimation();
        Application.Run(0.26f);
        Assert.Equal("2 0 -", Children(Scenes.structure.transform));
        Application.Run(1);
        Assert.Equal("2 2 2", Children(Scenes.structure.transform));
        Assert.True(Level3.MissionAI.Instance.horizontalMesh.activeSelf);
        Assert.True(MissionAI.instance.steps[0].activeSelf);
        Assert.False(Vortex.instance.placed);
    }

    /// <summary>
    /// The first mission step appears between 5.9 and 6.1 s after Mission4Done. CementFillingAnim
    /// then steps moldState from 1 to 2 by 6.9 s and to 4 by 20.5 s, filling pillars to Y scale 5.
    /// Completion falls between 25.3 and 25.5 s.
    /// </summary>
    [Fact]
    public void Level4MoldsFillEachPillarInTurnAndComplete5sAfterTheFourth()
    {
        Scenes.Load(Scenes.Level4);
        Mission4AI mission = Scenes.mission4;
        Animator molds = mission.moldsParent.GetComponent<Animator>();
        mission.Mission4Done();
        Application.Run(5.9f);
        Assert.False(MissionAI.instance.steps[0].activeSelf);
        Application.Run(0.2f);
        Assert.True(MissionAI.instance.steps[0].activeSelf);
        mission.CementFillingAnim();
        Assert.Equal(1, molds.GetInteger("moldState"));
        Application.Run(6.9f);
        Assert.Equal(2, molds.GetInteger("moldState"));
        Assert.Equal(5, mission.cementFilledPiller1.localScale.y, 3);
        Application.Run(13.6f);
        Assert.Equal(4, molds.GetInteger("moldState"));
        Assert.Equal(5, mission.cementFilledPiller3.localScale.y, 3);
        Application.Run(4.8f);
        Assert.False(Complete);
        Application.Run(0.2f);
        Assert.True(Complete);
    }

    /// <summary>
    /// Four parts give 0%, 33%, 66% and then completion. Meeting the first part again is followed
    /// by a check for eight children, with children 4 to 7 at the positions of parts 0 to 3.
    /// </summary>
    [Fact]
    public void Level6PalletsCountEachPartOnceAndCompleteOnTheLast()
    {
        Scenes.Load(Scenes.Level6);
        Transform[] parts = Scenes.pieces;
        Assert.Equal("0% 33% 66% done", Drive());
        Scenes.Meet(parts[0]);
        Application.Run(0.3f);
        Assert.Equal(8, parts[0].parent.childCount);
        for (int i = 0; i < 4; i++) Near(parts[i].position, parts[i].parent.GetChild(4 + i).position);
    }

    [Fact]
    public void Level7DroppingRaisesEachLayerAndShowsProgressUntilTheLastPiece()
    {
        Scenes.Load(Scenes.Level7);
        // Meeting the parent rather than a piece leaves the progress label unset.
        Scenes.Meet(Scenes.pieces[0].parent);
        Assert.Null(Progress);
        Assert.Equal("0% 25% 50% 75% done", Drive());
        Application.Run(0.3f);
        // Each piece's first child ends at Y scale 0.1, the layer height that the Level 8 test
        // starts from.
        Assert.All(Scenes.pieces, piece => Assert.Equal(0.1f, piece.GetChild(0).localScale.y, 3));
    }

    [Fact]
    public void Level8SpreadingFlattensEachLayerIntoAsphalt()
    {
        Scenes.Load(Scenes.Level8);
        Assert.All(Scenes.pieces, piece => Assert.Equal(0.1f, piece.GetChild(0).localScale.y, 3));
        Assert.Equal("0% 25% 50% 75% done", Drive());
        Application.Run(0.6f);
        Assert.All(Scenes.pieces, piece => Assert.Equal(0, piece.GetChild(0).localScale.y, 3));
        // Spreading leaves every first child at Y scale 0 and swaps each renderer to the shared
        // asphalt material.
        Assert.All(Scenes.pieces, piece => Assert.Same(Scenes.asphalt, piece.GetComponent<Renderer>().material));
    }

    [Fact]
    public void Level9PaintingDestroysEachPieceAndAdvancesTheMission()
    {
        Scenes.Load(Scenes.Level9);
        Assert.All(Scenes.pieces, piece => Assert.Same(Scenes.asphalt, piece.GetComponent<Renderer>().material));
        Assert.All(Scenes.pieces, piece => Assert.False(piece.GetChild(0).gameObject.activeSelf));
        // Four pieces show 0%, 33%, 66% and then 66% again, so the last piece advances the mission
        // step instead of completing the level.
        Assert.Equal("0% 33% 66% 66%", Drive());
        Assert.True(MissionAI.instance.steps[0].activeSelf);
        Application.Run(0.3f);
        // The condition fails unless each piece is both inactive and detached from its parent.
        Assert.All(Scenes.pieces, piece => Assert.False(piece.gameObject.activeInHierarchy || piece.parent != null));
    }

    /// <summary>
    /// The crane stays frozen from PlaceAnimation until about 6.1 s. The hook reaches the first
    /// truck pole at 0.5 s. That pole sits on its road spot by 3.1 s, and the second pole matches
    /// its road position and rotation by 5.1 s.
    /// </summary>
    [Fact]
    public void Level9PolesAreHookedAndPlacedWhileTheCraneIsFrozen()
    {
        Scenes.Load(Scenes.Level9);
        Mission9AI mission = Mission9AI.instance;
        Rigidbody body = mission.crane.GetComponent<Rigidbody>();
        mission.PlaceAnimation();
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Application.Run(0.5f);
        Near(mission.hookTransform.position, mission.lighPolesinTruck[0].position);
        Application.Run(2.6f);
        Near(mission.lightPolesOnRoad[0].position, mission.lighPolesinTruck[0].position);
        Application.Run(2);
        Near(mission.lightPolesOnRoad[1].position, mission.lighPolesinTruck[1].position);
        Near(mission.lightPolesOnRoad[1].eulerAngles, mission.lighPolesinTruck[1].eulerAngles);
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Application.Run(1);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Assert.True(MissionAI.instance.steps[0].activeSelf);
    }

    [Fact]
    public void MissionAIShowsEachStepThenCompletesTheLevel()
    {
        Scenes.Load(Scenes.Level4);
        GameObject[] steps = MissionAI.instance.steps = new[] { MissionAI.instance.steps[0], new GameObject("Step 2") };
        steps[1].SetActive(false);
        MissionAI.instance.MissionDone();
        Assert.True(steps[0].activeSelf && !steps[1].activeSelf);
        MissionAI.instance.MissionDone();
        Assert.True(steps[1].activeSelf);
        Assert.False(Complete);
        MissionAI.instance.MissionDone();
        Assert.True(Complete);
    }

    /// <summary>
    /// Each call sets all four axes, runs four seconds and checks that the hook has followed
    /// hookPos. Half deflection moves nothing: rope scale stays at 2 and the other parts at 0.
    /// </summary>
    [Fact]
    public void CraneMovesOnlyAtFullDeflectionAndStopsAtItsLimits()
    {
        Scenes.Load(Scenes.Crane);
        MobileCrane crane = Scenes.crane;
        float[] Parts(float deflection)
        {
            foreach (string axis in new[] { "BigPart", "InnerPart", "StateRotatPart", "Rope" }) CF2Input.axes[axis] = deflection;
            Application.Run(4);
            Near(crane.hookPos.position, crane.hook.position);
            return new[] { crane.bigPart.localEulerAngles.x, crane.innerPart.localPosition.z, crane.rotatPart.localEulerAngles.y, crane.rope.localScale.y };
        }
        Assert.Equal(new[] { 0f, 0, 0, 2 }, Parts(0.5f));
        // Each limit may be passed by one step.
        Assert.All(Parts(1).Zip(new[] { 40, 3, 30, 0.9f }, new[] { 40, 3.05f, 30.41f, 1 }), p => Assert.InRange(p.First, p.Second, p.Third));
        // Negative deflection drives toward the lower limits. A boom pitch of 350 is -10 wrapped
        // into 0 to 360, and rope length grows toward 4.
        Assert.All(Parts(-1).Zip(new[] { 350, -0.05f, 329.59f, 4 }, new[] { 350, 0, 330.01f, 4.11f }), p => Assert.InRange(p.First, p.Second, p.Third));
        // Clearing the axes keeps these deflections out of later tests that share the input state.
        CF2Input.axes.Clear();
    }

    /// <summary>
    /// The first car turns on between 0.9 and 0.94 s, and no second car turns on before 2.88 s.
    /// After all four are on, a car turned off is never reactivated.
    /// </summary>
    [Fact]
    public void TrafficActivatesOneCarAtATimeUntilAllThenStops()
    {
        Scenes.Load(Scenes.Traffic);
        GameObject[] cars = Scenes.traffic.cars;
        int Active() => cars.Count(car => car.activeSelf);
        Application.Run(0.9f);
        Assert.Equal(0, Active());
        Application.Run(0.04f);
        Assert.Equal(1, Active());
        Application.Run(1.94f);
        Assert.Equal(1, Active());
        Application.Run(100);
        Assert.Equal(4, Active());
        cars[0].SetActive(false);
        Application.Run(20);
        Assert.False(cars[0].activeSelf);
    }

    [Fact]
    public void SampleScreenCallsTheAdSdkAndReloads()
    {
        // The SDK calls and the sample's own messages are expected in this capture, which relies
        // on Debug.Log writing to Console.Out.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Scenes.Load(Scenes.SampleScreen);
        Sample sample = Scenes.sample;
        sample.ButtonClick();
        Assert.Equal(" Button Clicked 0", sample.text.text);
        Assert.True(sample.pnDone.activeSelf);
        sample.resetDone();
        Assert.False(sample.pnDone.activeSelf);
        sample.btnReward();
        sample.btnShowNative();
        sample.btnHideNative();
        sample.btnOpenStore();
        Console.SetOut(console);
        // The "ad SDK: " prefix is stripped and each logged line becomes one comma-separated
        // entry, so the order of calls is checked.
        Assert.Equal("LogScreen Main Menu,SetGenderAge Male 28,ShowSequence 1,LogScreen Level : 1,rewarded video,ShowSequence 2,ShowNative,HideNative,Level Up",
            log.ToString().Replace("ad SDK: ", "").Trim().ReplaceLineEndings(","));
        Assert.Equal("0", sample.txtRewarded.text);
        sample.btnReloadScene();
        // The first argument is read before the assignment, so the old sample is compared with the
        // reloaded one, and sample then holds the new instance for the Escape check.
        Assert.NotSame(sample, sample = Scenes.sample);
        Input.Press(KeyCode.Escape);
        Application.Run(0.02f);
        Assert.NotSame(sample, Scenes.sample);
    }
}
