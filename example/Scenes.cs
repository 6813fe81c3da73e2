/*
 * Builds every level's scene in code. Load sets Build as Application's builder, LoadLevel destroys
 * all objects and calls it, and 0.1 s of frames then run so active behaviours have had Awake and
 * Start before Program reads anything. Build always makes a GameManager with its percentage text,
 * hidden completion panel and fade image, then the chosen level's objects and inspector values.
 * The static fields carry what Program drives afterwards, and each is overwritten only by a level
 * that sets it.
 */
using System.Linq;
using TouchScript.Examples.Portal;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: each level's scene laid out in code, as the editor would, with the
/// inspector fields its scripts read. Application.LoadLevel runs Build.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the indexes passed to LoadLevel and switched on in Build. 5 has no case, so
    /// loading it would build only the GameManager.
    /// </summary>
    public const int SampleScreen = 0, Crane = 1, Traffic = 2, Level3 = 3, Level4 = 4, Level6 = 6, Level7 = 7, Level8 = 8, Level9 = 9;

    // What the host drives: the object whose trigger script meets the road pieces, and the pieces.
    public static GameObject vehicle;
    public static Transform[] pieces;
    public static PillarStructureAnim structure;
    public static Mission4AI mission4;
    public static MobileCrane crane;
    public static TrafficGenerator traffic;
    public static Sample sample;
    /// <summary>
    /// One Material is shared by level 8's spreader and level 9's mission, so both hold the same
    /// object named Asphalt.
    /// </summary>
    public static Material asphalt = new Material { name = "Asphalt" };

    // The host delivers the trigger that the vehicle's collider meets.
    public static void Meet(Component other) => vehicle.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    // Loads a level and steps its first frames.
    public static void Load(int level)
    {
        // Must be set before LoadLevel, which calls builder after clearing the scene.
        Application.builder = Build;
        Application.LoadLevel(level);
        Application.Run(0.1f);
    }

    static void Build(int level)
    {
        // The GameManager is built first: AddComponent wakes it at once, so GameManager.instance
        // is set before any later behaviour's Awake runs.
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.percentageText = Make("Percentage").AddComponent<Text>();
        manager.levelCompletePanel = Hidden("LevelCompletePanel");
        manager.fadeImage = Make("Fade").AddComponent<Image>();
        switch (level)
        {
            case SampleScreen:
                sample = Make("Sample").AddComponent<Sample>();
                sample.text = Make("Text").AddComponent<Text>();
                sample.txtRewarded = Make("Rewarded").AddComponent<Text>();
                sample.pnDone = Hidden("DonePanel");
                break;
            case Crane:
                crane = Make("MobileCrane").AddComponent<MobileCrane>();
                crane.rotatPart = Make("Turret", crane.transform, 0, 1, 0).transform;
                crane.bigPart = Make("Boom", crane.rotatPart, 0, 1, 0).transform;
                crane.innerPart = Make("InnerBoom", crane.bigPart).transform;
                crane.rope = Make("Rope", crane.innerPart, 0, 0, 6).transform;
                crane.rope.localScale = new Vector3(1, 2, 1);
                // HookPos sits 1 below the rope in local space, but the rope's Y scale of 2 makes
                // that 2 below it in world space. SetParent in Make also gave HookPos a local
                // scale of (1, 0.5, 1) to keep its world scale of 1.
                crane.hookPos = Make("HookPos", crane.rope, 0, -1, 0).transform;
                crane.hook = Make("Hook").transform;
                crane.maxRotatePart = 30;
                crane.minRotatePart = -30;
                crane.bigPartMax = 40;
                crane.bigPartMin = -10;
                crane.maxOutInnerPart = 3;
                crane.ropeExtensionMaxValue = 4;
                crane.ropeExtensionMinValue = 1;
                break;
            case Traffic:
                traffic = Make("TrafficGenerator").AddComponent<TrafficGenerator>();
                // Range(1, 4) yields 1 to 4, so four cars, Car 1 to Car 4, are built, all
                // inactive.
                traffic.cars = Enumerable.Range(1, 4).Select(i => Hidden("Car " + i)).ToArray();
                traffic.timeToActiveNewCar = 2;
                break;
            case Level3:
                Missions();
                // placed starts true, and Program prints it after the first MissionDone.
                Make("Portal").AddComponent<Vortex>().placed = true;
                structure = Make("PillarStructure").AddComponent<PillarStructureAnim>();
                Children(structure.transform, 3);
                // global:: is needed because the constant Level3 in this class would otherwise
                // hide the Level3 type name.
                global::Level3.MissionAI mission = Make("MissionAI").AddComponent<global::Level3.MissionAI>();
                mission.horizontalMesh = Hidden("HorizontalMesh");
                mission.verticalMesh = Hidden("VerticalMesh");
                mission.structureForFilling = Hidden("StructureForFilling");
                mission.rccCam = Hidden("RCCCamera");
                mission.carControls = Hidden("CarControls");
                mission.cementParticle = Hidden("CementParticle");
                mission.touchScene = Make("TouchScene");
                mission.cementMixer = Vehicle("CementMixer");
                // Lot is at (2, 0, 0) and turned 30° about Y, so the park position at local (5, 0,
                // 8) lands near (10.33, 0, 4.43) in world space, facing 120° about Y.
                Transform lot = Make("Lot", null, 2, 0, 0).transform;
                lot.localEulerAngles = new Vector3(0, 30, 0);
                mission.mixerParkPos = Make("MixerParkPos", lot, 5, 0, 8).transform;
                mission.mixerParkPos.localEulerAngles = new Vector3(0, 90, 0);
                mission.filledQuad = Make("FilledQuad").transform;
                Children(mission.filledQuad, 3);
                break;
            case Level4:
                Missions();
                mission4 = Make("Mission4AI").AddComponent<Mission4AI>();
                mission4.moldsParent = Make("Molds").transform;
                mission4.moldsParent.gameObject.AddComponent<Animator>();
                mission4.cementFilledPiller1 = Hidden("CementPillar 1").transform;
                mission4.cementFilledPiller2 = Hidden("CementPillar 2").transform;
                mission4.cementFilledPiller3 = Hidden("CementPillar 3").transform;
                break;
            case Level6:
                Make("Mission6AI").AddComponent<Mission6AI>();
                Road(4, "RoadPart");
                vehicle = Make("Forklift", null, 0, 1, -3);
                // The pallet object stays active in the scene, parked 50 below the origin.
                vehicle.AddComponent<PlacingPalet>().placingPrefab = Make("Pallet", null, 0, -50, 0);
                break;
            case Level7:
                Make("Mission7AI").AddComponent<Mission7AI>();
                Road(5, "ARoad");
                vehicle = Make("AsphaltDropper");
                vehicle.AddComponent<AsphaltDropper>();
                break;
            case Level8:
                // The mission's quads are the same array as pieces.
                Make("Mission8AI").AddComponent<Mission8AI>().quads = Road(5, "ARoad");
                vehicle = Make("AsphaltSpreader");
                vehicle.AddComponent<AsphaltSpreader>().asphaltMaterial = asphalt;
                break;
            case Level9:
                Missions();
                Mission9AI mission9 = Make("Mission9AI").AddComponent<Mission9AI>();
                mission9.quads = Road(4, "ARoad");
                mission9.asphaltMaterial = asphalt;
                mission9.crane = Vehicle("Crane");
                mission9.craneAnimator = mission9.crane.AddComponent<Animator>();
                mission9.hookTransform = Make("Hook", mission9.crane.transform, 0, 6, 4).transform;
                // GroundPoles is parented to the road, so the road then has one child more than it
                // has pieces.
                mission9.groundPoleParent = Make("GroundPoles", mission9.quads[0].parent).transform;
                Transform truck = Make("Truck", null, -4, 1, 0).transform;
                // The left pole sits at the truck's (-4, 1, 0), and the right pole 0.5 higher at
                // (-4, 1.5, 0).
                mission9.lighPolesinTruck = new[] { Make("Pole L", truck).transform, Make("Pole R", truck, 0, 0.5f, 0).transform };
                mission9.lightPolesOnRoad = new[] { Make("Slot L", null, -3, 0, 2).transform, Make("Slot R", null, 3, 0, 2).transform };
                mission9.lightPolesOnRoad[1].localEulerAngles = new Vector3(0, 180, 0);
                vehicle = Make("RoadPainter");
                vehicle.AddComponent<RoadPainter>();
                break;
        }
    }

    /// <summary>
    /// SetParent keeps the new object's world pose, so localPosition and rotation are set after it
    /// to make them relative to the parent. The scale is not reset, so under a scaled parent it
    /// comes out divided by that parent's scale.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localEulerAngles = Vector3.zero;
        return go;
    }

    static GameObject Hidden(string name)
    {
        GameObject go = Make(name);
        // Components added after this get no Awake until the object is shown, since Wake only
        // reaches objects that are active in the hierarchy.
        go.SetActive(false);
        return go;
    }

    static void Missions()
    {
        // With one step, MissionDone's first call shows Step 1 and every later call raises the
        // completion panel.
        Make("MissionAI").AddComponent<MissionAI>().steps = new[] { Hidden("Step 1") };
    }

    static GameObject Vehicle(string name)
    {
        GameObject go = Make(name);
        // A Rigidbody starts with no constraints, and the car controller with canControl true.
        go.AddComponent<Rigidbody>();
        go.AddComponent<RCC_CarControllerV3>();
        return go;
    }

    static void Children(Transform parent, int count)
    {
        // For a count of 3 this makes Part 0, 1 and 2 at local Y 0, 1 and 2, each with Y scale 2.
        for (int i = 0; i < count; i++) Make("Part " + i, parent, 0, i, 0).transform.localScale = new Vector3(1, 2, 1);
    }

    // Road pieces under a turned road that has a collider of its own; each piece has a collider, a
    // renderer and a first child left flat.
    static Transform[] Road(int count, string tag)
    {
        Transform road = Make("Road", null, 0, 0, 10).transform;
        // The road is turned 90° about Y, so a piece at local z 2i lands at world (2i, 0, 10): (0,
        // 0, 10), (2, 0, 10), and so on.
        road.localEulerAngles = new Vector3(0, 90, 0);
        // The road's own collider lets Meet be called with the road itself, as level 7 does.
        road.gameObject.AddComponent<Collider>();
        pieces = Enumerable.Range(0, count).Select(i =>
        {
            GameObject piece = Make("Piece " + i, road, 0, 0, i * 2);
            // The tag is RoadPart for level 6 and ARoad for levels 7 to 9.
            piece.tag = tag;
            piece.AddComponent<Collider>();
            piece.AddComponent<Renderer>();
            // Each Layer gets Y scale 0, the flat start that level 8 prints.
            Make("Layer", piece.transform).transform.localScale = new Vector3(1, 0, 1);
            return piece.transform;
        }).ToArray();
        return pieces;
    }
}
