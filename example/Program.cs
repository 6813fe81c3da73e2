/*
 * Plays each level in turn: Load prints a heading and has Scenes rebuild the scene, then Main
 * calls the level's own methods, steps 0.02 s frames with Application.Run and prints what those
 * calls left behind. Road serves the road levels: it sends the vehicle's trigger for each piece,
 * waits 0.6 s, prints the piece's state and the progress text, and then reports the completion
 * panel. Singletons such as GameManager.instance and MissionAI.instance are read only after a
 * Load, since each new scene's Awake replaces them.
 */
using System;
using System.Linq;
using ControlFreak2;
using TouchScript.Examples.Portal;
using UnityEngine;

/// <summary>
/// The start: loads each level's scene, steps its frames and delivers the triggers and input a
/// player would cause, printing what the screen shows and where things end up.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Load("Level 3: pillar structure placed, then the cement pour", Scenes.Level3);
        Scenes.structure.StartAnimation();
        // Run(1) steps 50 frames of 0.02 s before the scales are read, so only what finishes
        // within that second shows up.
        Application.Run(1);
        Level3.MissionAI pour = Level3.MissionAI.Instance;
        Print("structure Y scales", Ys(Scenes.structure.transform));
        pour.MissionDone();
        // MissionAI.instance is the one-step MissionAI that Scenes.Missions builds, which is a
        // different object from Level3.MissionAI. Its Step 1 is built hidden, so True means
        // something showed it during this level.
        Print("horizontal mesh, MissionAI step 1, portal placed, vertical mesh", $"{pour.horizontalMesh.activeSelf}, {MissionAI.instance.steps[0].activeSelf}, {Vortex.instance.placed}, {pour.verticalMesh.activeSelf}");
        pour.MissionDone();
        Application.Run(1);
        Print("mixer camera, car controls, structure, touch scene", $"{pour.rccCam.activeSelf}, {pour.carControls.activeSelf}, {pour.structureForFilling.activeSelf}, {pour.touchScene.activeSelf}");
        // The alpha is read at 1 s and at 2 s after the second call to follow the fade.
        // GameManager.FadeInOut climbs to 1 over its first half and falls back to 0 over its
        // second.
        Print("fade alpha at 1 s", GameManager.instance.fadeImage.color.a);
        Application.Run(1);
        Print("at 2 s", GameManager.instance.fadeImage.color.a);
        pour.MissionDone();
        Application.Run(2.5f);
        Print("mixer parked at, frozen, controllable, pouring", $"{pour.cementMixer.transform.position} {pour.cementMixer.transform.eulerAngles}, {pour.cementMixer.GetComponent<Rigidbody>().constraints}, {pour.cementMixer.GetComponent<RCC_CarControllerV3>().canControl}, {pour.cementParticle.activeSelf}");
        Application.Run(1.5f);
        Print("filled quad scales, pouring", Ys(pour.filledQuad) + ", " + pour.cementParticle.activeSelf);
        Complete();

        Load("Level 4: pillar molds", Scenes.Level4);
        Scenes.mission4.Mission4Done();
        Application.Run(6);
        Print("MissionAI step 1 at 6 s", MissionAI.instance.steps[0].activeSelf);
        Scenes.mission4.CementFillingAnim();
        Animator molds = Scenes.mission4.moldsParent.GetComponent<Animator>();
        // Four readings 6.8 s (340 frames) apart. moldState reads 0 until something sets it, and a
        // pillar prints as hidden while its object is inactive.
        for (int i = 0; i < 4; i++)
        {
            Print("moldState " + molds.GetInteger("moldState") + ", pillars' Y", string.Join(", ", new[] { Scenes.mission4.cementFilledPiller1, Scenes.mission4.cementFilledPiller2, Scenes.mission4.cementFilledPiller3 }.Select(p => p.gameObject.activeSelf ? p.localScale.y.ToString("0.##") : "hidden")));
            Application.Run(6.8f);
        }
        Complete();

        Load("Level 6: pallets on the road parts", Scenes.Level6);
        // Reads the road's last child as the newest pallet, which holds only if each placed pallet
        // ends up under the road after its pieces.
        Road(part => "pallet at " + part.parent.GetChild(part.parent.childCount - 1).position + " " + part.parent.GetChild(part.parent.childCount - 1).eulerAngles);
        Scenes.Meet(Scenes.pieces[0]);
        // Counts the road's children beyond its pieces, which shows whether meeting the first part
        // a second time added one more.
        Print("the first part again, pallets", Scenes.pieces[0].parent.childCount - Scenes.pieces.Length);

        Load("Level 7: asphalt dropped", Scenes.Level7);
        // The road has a collider of its own, so the vehicle can be sent a trigger for it. The
        // text stays null unless GameManager.Percentage ran, hence the fallback.
        Scenes.Meet(Scenes.pieces[0].parent);
        Print("the road itself met, progress", GameManager.instance.percentageText.text ?? "none");
        Road(piece => "layer Y " + piece.GetChild(0).localScale.y);

        Load("Level 8: asphalt spread", Scenes.Level8);
        // Scenes.Road builds each Layer flat, so every reading starts at 0.
        Print("layers at start", string.Join(", ", Scenes.pieces.Select(p => p.GetChild(0).localScale.y)));
        Road(piece => "layer Y " + piece.GetChild(0).localScale.y + ", " + piece.GetComponent<Renderer>().material?.name);

        Load("Level 9: road painted, then the light poles", Scenes.Level9);
        Mission9AI mission9 = Mission9AI.instance;
        Print("quads' materials, layers shown", string.Join(", ", Scenes.pieces.Select(p => p.GetComponent<Renderer>().material.name + " " + p.GetChild(0).gameObject.activeSelf)));
        // activeInHierarchy turns false once a piece or its road is destroyed.
        Road(piece => "destroyed " + !piece.gameObject.activeInHierarchy);
        Print("MissionAI step 1", MissionAI.instance.steps[0].activeSelf);
        mission9.PlaceAnimation();
        for (int second = 1; second <= 6; second++)
        {
            Application.Run(1);
            Print(second + " s: crane controllable, placing left, right, poles at", $"{mission9.crane.GetComponent<RCC_CarControllerV3>().canControl}, {mission9.craneAnimator.GetBool("PlaceLeft")}, {mission9.craneAnimator.GetBool("PlaceRight")}, {mission9.lighPolesinTruck[0].position} {mission9.lighPolesinTruck[1].position}");
        }
        Complete();

        Load("Mobile crane", Scenes.Crane);
        foreach (float deflection in new[] { 0.5f, 1, -1 })
        {
            // Every axis gets the same deflection. GetAxis gives 0 for names not in the
            // dictionary, which is why the dictionary is cleared after the loop.
            foreach (string axis in new[] { "BigPart", "InnerPart", "StateRotatPart", "Rope" }) CF2Input.axes[axis] = deflection;
            // 4 s is 200 frames, so each pass can be compared with the limits Scenes sets on the
            // crane.
            Application.Run(4);
            MobileCrane crane = Scenes.crane;
            Print("axes at " + deflection + ": boom, inner part, turret, rope, hook, hookPos", $"{crane.bigPart.localEulerAngles.x:0.#}, {crane.innerPart.localPosition.z:0.##}, {crane.rotatPart.localEulerAngles.y:0.#}, {crane.rope.localScale.y:0.#}, {crane.hook.position}, {crane.hookPos.position}");
        }
        CF2Input.axes.Clear();

        Load("Traffic", Scenes.Traffic);
        // Load already stepped 0.1 s, so loaded is the time at which the scene was built. The loop
        // then steps one frame per pass for 60 s and prints only when the count of active cars
        // changes.
        float loaded = Time.time - 0.1f;
        for (int active = 0; Time.time < loaded + 60; Application.Run(Time.deltaTime))
        {
            int now = Scenes.traffic.cars.Count(car => car.activeSelf);
            if (now != active) Print((Time.time - loaded).ToString("0.##") + " s, cars active", active = now);
        }

        Load("Ad SDK sample screen", Scenes.SampleScreen);
        Sample sample = Scenes.sample;
        sample.ButtonClick();
        Print("label, done panel", sample.text.text + ", " + sample.pnDone.activeSelf);
        sample.resetDone();
        sample.btnReward();
        sample.btnShowNative();
        sample.btnHideNative();
        sample.btnOpenStore();
        sample.btnReloadScene();
        // Build assigns a new Sample each time it runs, so a different object means the scene was
        // rebuilt.
        Print("reloaded", Scenes.sample != sample);
        Application.Run(0.1f);
        sample = Scenes.sample;
        // The key is down only in the next frame. Run(0.02f) steps exactly that one frame before
        // Release clears it.
        Input.Press(KeyCode.Escape);
        Application.Run(0.02f);
        Print("Escape reloaded", Scenes.sample != sample);
    }

    // The vehicle meets each road piece in turn.
    static void Road(Func<Transform, object> state)
    {
        foreach (Transform piece in Scenes.pieces)
        {
            Scenes.Meet(piece);
            // 0.6 s is 30 frames, which gives whatever the trigger started time to finish before
            // the state and the progress text are read.
            Application.Run(0.6f);
            Print(piece.gameObject.name + ": " + state(piece) + ", progress", GameManager.instance.percentageText.text);
        }
        Complete();
    }

    /// <summary>
    /// Prints each direct child's Y scale with at most two decimals; a parent filled by
    /// Scenes.Children prints 2, 2, 2.
    /// </summary>
    static string Ys(Transform parent) => string.Join(", ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).localScale.y.ToString("0.##")));

    /// <summary>
    /// Scenes builds the panel hidden, so True means GameManager.LevelComplete ran in this level.
    /// </summary>
    static void Complete() => Print("level complete", GameManager.instance.levelCompletePanel.activeSelf);

    static void Load(string title, int level)
    {
        Console.WriteLine("\n== " + title);
        Scenes.Load(level);
    }

    static void Print(string label, object value) => Console.WriteLine("  " + label + ": " + value);
}
