/*
 * Builds the menu and bar scenes in code for the engine to load by name. Register must run before
 * Engine.Start. It names the Drink layer and ties each scene name to its builder, which the engine
 * calls after clearing the old scene, so every object and reference is in place before the first
 * frame calls Start. Small helpers place objects under parents, give scripts their own sphere
 * colliders, set private fields and make blank clips; Bar then wires the scripts to one another by
 * hand.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The two scenes of the build, made from the real scripts with the fields a Unity scene holds for
/// them. Art and sound are blank placeholders. The player sits at the origin facing -z, across the
/// bar from the bartender.
/// </summary>
public static class Scenes {

    public static void Register() {
        // Bar looks the bottle's layer up by this name; without this entry NameToLayer would give
        // -1.
        Engine.Layers["Drink"] = 8;
        Engine.RegisterScene("MainMenu", Menu);
        Engine.RegisterScene("Main", Bar);
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are offsets in the parent's space; with
    /// no parent the object is a root and they are world coordinates.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, GameObject parent = null) {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// The collider lets the engine send the script trigger messages whenever another active sphere
    /// comes within the two radii; T needs a parameterless constructor.
    /// </summary>
    static T Add<T>(GameObject g, float radius) where T : Component, new() {
        g.AddComponent<SphereCollider>().radius = radius;
        return g.AddComponent<T>();
    }

    // What the inspector sets in a private [SerializeField].
    static void Serialize(object script, string field, object value) {
        // GetField finds a private field only on the script's own class, not one inherited from a
        // base class; a name it can't find gives null, and SetValue then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static void Menu() {
        GameObject camera = Make("MenuCamera", 0, 1, -10);
        camera.tag = "MainCamera";
        UISystem ui = Make("UISystem", 0, 0, 0).AddComponent<UISystem>();
        ui.MenuCamera = camera.AddComponent<Camera>();
        ui.DefaultButton = Make("StartButton", 0, 0, 0);
        ui.CreditsScreen = Make("CreditsScreen", 0, 0, 0);
        ui.CreditsButton = Make("CreditsBackButton", 0, -1, 0, ui.CreditsScreen);
        ui.CreditsScreen.SetActive(false);
        Make("EventSystem", 0, 0, 0).AddComponent<EventSystem>();
    }

    static void Bar() {
        GameObject camera = Make("MainCamera", 0, 1.6f, 0);
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();

        // The clock on the wall behind the bar, with the end screen and the train schedule
        GameObject clockObject = Make("Clock", -2, 2.5f, -5);
        clockObject.AddComponent<AudioSource>();
        ClockController clock = clockObject.AddComponent<ClockController>();
        clock.m_hour = 8;
        clock.m_minutes = 30;
        clock.hourhHand = Make("HourHand", 0, 0, 0, clockObject).transform;
        clock.minuteHand = Make("MinuteHand", 0, 0, 0, clockObject).transform;
        clock.secondHand = Make("SecondHand", 0, 0, 0, clockObject).transform;
        clock.tickTock = new[] { Clip("tick", 0.2f), Clip("tock", 0.2f) };
        clockObject.AddComponent<ClockTest>().clocky = clock;
        EndGameUI end = clockObject.AddComponent<EndGameUI>();
        GameObject canvas = Make("EndCanvas", 0, 0, 0);
        end.EndGameCanvas = canvas.AddComponent<CanvasGroup>();
        end.EndGameText = Make("EndText", 0, 0, 0, canvas).AddComponent<CanvasGroup>();
        end.EndGameCanvas.alpha = end.EndGameText.alpha = 0;
        canvas.SetActive(false);

        GameObject trainObject = Make("Train", 20, 0, -30);
        trainObject.AddComponent<AudioSource>();
        TrainController train = trainObject.AddComponent<TrainController>();
        train.trainSoundApproach = Clip("train_approach", 2);
        train.trainSoundPassing = Clip("train_passing", 3);
        train.trainsoundPassed = Clip("train_passed", 2);
        train.approachPowerMinMax = new Vector2(0.02f, 0.05f);
        train.passingPowerMinMax = new Vector2(0.1f, 0.2f);
        train.passedPowerMinMax = new Vector2(0.02f, 0.05f);
        ScheduleController schedule = clockObject.AddComponent<ScheduleController>();
        schedule.m_clocky = clock;
        schedule.m_trainController = train;
        schedule.m_clockKeeper = new[] { new ScheduleController.ClockKeeper { m_hour = 8, m_minute = 30, m_second = 5 } };

        // The bartender, her spots behind the bar and her faces
        GameObject bartenderObject = Make("Bartender", 0, 0, -3);
        Bartender bartender = bartenderObject.AddComponent<Bartender>();
        bartender.speed = 2;
        bartender.MoveLocations = new List<Transform> { Make("BarMiddle", 0, 0, -4).transform, Make("BarLeft", -3, 0, -3).transform, Make("BarRight", 3, 0, -3).transform };
        bartender.ServeLocation = Make("ServeSpot", 0, 0, -1.8f).transform;
        bartender.DrinkSpawner = Make("DrinkSpawner", 0.2f, 1, -1.4f).AddComponent<DrinkSpawn>();
        // The prefab field is private, hence reflection. Prefab first takes Drink_Beer out of the
        // scene's objects, so it never updates or triggers and serves only as the template.
        Serialize(bartender.DrinkSpawner, "DrinkToSpawn", Engine.Prefab(new GameObject("Drink_Beer")));
        FaceSwapper faces = bartender.m_FaceSwapper = bartenderObject.AddComponent<FaceSwapper>();
        faces.SpriteData = new List<FaceSwapper.SpriteInfo>();
        faces.AvailableOptions = new List<FaceSwapper.SpriteInfo>();
        faces.currentlyShowing = new FaceSwapper.SpriteInfo();
        foreach (Bartender.BartenderState state in Enum.GetValues<Bartender.BartenderState>()) {
            for (int i = 1; i <= 2; i++) {
                // Two faces per BartenderState value: for a state S, "SFace1" lasts 2 and "SFace2"
                // lasts 4, so SpriteData holds twice as many entries as the enum has values.
                faces.SpriteData.Add(new FaceSwapper.SpriteInfo { TheSprite = new Texture { name = state + "Face" + i }, ShowWhen = state, HowLong = 2 * i });
            }
        }
        faces.MeshRenderer = Make("Head", 0, 1.7f, 0, bartenderObject).AddComponent<MeshRenderer>();
        faces.MeshRenderer.sharedMaterials = new[] { new Material { name = "FaceMaterial" } };

        // A bottle on the shelf behind the bar, to point at
        GameObject bottle = Make("Whiskey", 0.3f, 2.7f, -5.5f);
        // Layer 8, set in Register, puts the bottle under mask bit 1 << 8, that is 256; a raycast
        // whose mask lacks that bit passes through it.
        bottle.layer = LayerMask.NameToLayer("Drink");
        bottle.AddComponent<SphereCollider>().radius = 0.4f;

        // The arm: the elbow stick turns the elbow, or the hand once it is handed over
        GameObject shoulder = Make("Shoulder", 0.3f, 0.85f, -0.2f);
        ArmController arm = shoulder.AddComponent<ArmController>();
        arm.TheBartender = bartender;
        bartender.ArmController = arm;
        ControlMe elbow = Joint("Elbow", 0, 0, shoulder, ControlMe.LimbJoint.Elbow);
        ControlMe wrist = Joint("Wrist", 0, 0.6f, elbow.gameObject, ControlMe.LimbJoint.Wrist);
        // The joints chain upward: the wrist sits 0.6 above the elbow and the hand 0.15 above the
        // wrist, so with no turning the hand starts at (0.3, 1.6, -0.2).
        ControlMe hand = Joint("Hand", 0, 0.15f, wrist.gameObject, ControlMe.LimbJoint.Hand);
        hand.disabled = true;
        // At build time this 0.1 sphere and the mouth's 0.2 one overlap, their centres about 0.245
        // apart against 0.3 combined, so unless a script moves the arm first, the first frame
        // sends both of them OnTriggerEnter.
        hand.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
        ControlMe index = Joint("IndexFinger", -0.03f, 0.1f, hand.gameObject, ControlMe.LimbJoint.Fingers);
        index.isolate = true;
        ControlMe middle = Joint("MiddleFinger", 0, 0.1f, hand.gameObject, ControlMe.LimbJoint.Fingers);
        ControlMe thumb = Joint("Thumb", 0.05f, 0.05f, hand.gameObject, ControlMe.LimbJoint.Fingers);
        thumb.isThumb = true;
        arm.ShoulderTransform = shoulder.transform;
        arm.ElbowTransform = elbow.transform;
        arm.HandTransform = hand.transform;
        ControlMe[] joints = shoulder.AddComponent<ControlsManager>().controllables = new[] { elbow, wrist, hand, index, middle, thumb };
        foreach (ControlMe joint in joints) joint.TheBartender = bartender;

        // The glass on the bar, filled by its own booze balls
        GameObject glassObject = Make("Glass", 0.3f, 0.85f, -0.85f);
        glassObject.AddComponent<SphereCollider>().radius = 0.12f;
        GlassController glass = glassObject.AddComponent<GlassController>();
        glassObject.AddComponent<MelvelorPickMeUp>().PickUpAble = true;
        // The liquid trigger sits at the glass's centre, inside the glass's own collider; the
        // engine skips a pair when one object lies in the other's hierarchy, so these two never
        // trigger each other.
        Add<LiquidCounter>(Make("LiquidTrigger", 0, 0, 0, glassObject), 0.06f).m_Glass = glass;
        glass.m_fakeLiquid = Make("FakeLiquid", 0, 0, 0, glassObject).transform;
        glass.m_pourHeight = Make("PourHeight", 0, 0.05f, 0, glassObject).transform;
        glass.m_SpillPoint = Make("SpillPoint", 0, 0.2f, 0, glassObject).transform;
        glass.m_amountOfBoozeBalls = 17;
        glass.m_liquidGrowthScale = 0.05f;
        // The ball is taken out of the scene before its collider and script are added, so only
        // clones of it run and touch; each clone keeps the Liquid tag.
        GameObject ball = Engine.Prefab(new GameObject("BoozeBall") { tag = "Liquid" });
        Add<BoozeBalls>(ball, 0.02f).deathDelay = 20;
        glass.m_boozeBall = ball;

        // The player's mouth, and the drunkenness that moves the clock
        TheDeepThroat mouth = Add<TheDeepThroat>(Make("Mouth", 0.2f, 1.5f, -0.4f), 0.2f);
        GameObject player = Make("Player", 0, 0, 0);
        TheSwayy sway = mouth.sway = player.AddComponent<TheSwayy>();
        sway.clocky = clock;
        sway.deepJuans = mouth;
        sway.drenks = player.AddComponent<TheDrank>();
        // The sway script is handed the bartender's own spawner, so both use one DrinkSpawn.
        sway.drinkSpawn = bartender.DrinkSpawner;

        // Decorations
        Make("Sign", -3, 3, -5).AddComponent<ScrollMe>().toScroll = new Material { name = "SignMaterial" };
        // The spout and the laser's rotator get no settings here and run on their fields'
        // defaults.
        Make("Spout", 1, 1.3f, -1.5f).AddComponent<SpoutRotator>();
        GameObject laser = Make("Laser", 3, 3, -5);
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<LineRendererRotator>();
    }

    /// <summary>
    /// Every joint lies in its parent's z = 0 plane, offset only in x and y, and gets movement
    /// speed 1.
    /// </summary>
    static ControlMe Joint(string name, float x, float y, GameObject parent, ControlMe.LimbJoint limb) {
        ControlMe joint = Make(name, x, y, 0, parent).AddComponent<ControlMe>();
        Serialize(joint, "joint", limb);
        joint.movementSpeed = 1;
        return joint;
    }
}
