// The start: does Unity's part for the game on the stand-in (stubs/UnityEngine): loads scene 0 (Booter), loads scene 1
// (the game's root objects) when Booter asks for it, steps the frames for the seconds of game time asked (or until the
// game quits), then quits as the host does (Application.Quit writes PlayerPrefs).
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>Scene 0: one GameObject carrying Booter.</summary>
    public static void loadScene0()
    {
        StandIn.load<Booter>("Booter");
    }

    /// <summary>Scene 1: the game's root objects, each setting its pThis in Awake.</summary>
    public static void loadScene1()
    {
        Defines defines = StandIn.load<Defines>("Defines");
        StandIn.load<GameManager>("GameManager");
        UIManager ui = StandIn.load<UIManager>("UIManager");
        StandIn.load<GameCamera>("GameCamera");
        StandIn.load<Minimap>("Minimap");
        StandIn.load<CarManager>("CarManager");
        ParticleSystemsCar particles = StandIn.load<ParticleSystemsCar>("ParticleSystemsCar");
        StandIn.load<SoundManager>("SoundManager");
        StandIn.load<UserInput>("UserInput");
        WorldEditor editor = StandIn.load<WorldEditor>("WorldEditor");

        // What the code binds in the scene beyond blank references: arrays it indexes, prefabs carrying the
        // components it gets from their copies, children it looks up.
        defines.instancesLayers = Enumerable.Range(0, 4).Select(i => StandIn.child<GameObject>(defines, "layer" + i)).ToArray();
        defines.mBrakingCurve.keys = new[] { new Keyframe(0, 1), new Keyframe(1, 1) };
        WorldPiece piece = StandIn.prefab<WorldPiece>("prefabWorldPiece");
        piece.pFilterSide = new[] { StandIn.child<MeshFilter>(piece, "side0"), StandIn.child<MeshFilter>(piece, "side1") };
        piece.pRendererSide = new[] { piece.pFilterSide[0].gameObject.AddComponent<MeshRenderer>(), piece.pFilterSide[1].gameObject.AddComponent<MeshRenderer>() };
        defines.prefabWorldPiece = piece.gameObject;
        defines.prefabMinimapPiece = StandIn.prefab<MinimapPiece>("prefabMinimapPiece").gameObject;
        editor.prefabHandles = Enum.GetValues(typeof(TrackHandleType)).Cast<TrackHandleType>().Where(t => t != TrackHandleType.None)
                                   .Select(t => StandIn.prefab<TrackHandle>("prefabHandle" + t)).ToArray();
        foreach (GameObject ps in new[] { defines.prefabParticleSystemDamage, defines.prefabParticleSystemGearChange, defines.prefabParticleSystemEngine,
                                          defines.prefabParticleSystemStart, defines.prefabParticleSystemBackfire, defines.prefabParticleSystemExplosion,
                                          defines.prefabParticleSystemDebris })
            ps.AddComponent<ParticleSystem>();
        defines.prefabParticleSystemAccelerate = new[] { StandIn.child<ParticleSystem>(defines, "prefabParticleSystemAccelerate").gameObject };
        defines.indexPrefabParticleSystemAccelerate = new int[10];
        defines.mParticleSystemAccelerateStartColor = new Color[10];
        // The checkpoint (its roofCollider filled) and the best marker: each a gate across the road, a child trigger
        // whose tag Car.OnTriggerEnter knows.
        defines.prefabCheckpoint = StandIn.prefab<PropObjectCheckpoint>("prefabCheckpoint").gameObject;
        defines.prefabBest = StandIn.prefab<Transform>("prefabBest").gameObject;
        foreach (GameObject marker in new[] { defines.prefabCheckpoint, defines.prefabBest })
        {
            BoxCollider gate = StandIn.child<BoxCollider>(marker.transform, "trigger");
            gate.isTrigger = true;
            gate.size = new Vector3(40, 10, 4);
            gate.gameObject.tag = marker == defines.prefabBest ? "Best" : "Checkpoint";
        }
        UILevel level = StandIn.prefab<UILevel>("prefabLevel");
        level.prefabPairCarCup = StandIn.prefab<UIPairCarCup>("prefabPairCarCup").gameObject;
        ui.moduleLevels.prefabLevel = level.gameObject;
        ui.moduleBulletsCars.prefabBullet.AddComponent<UnityEngine.UI.Image>();
        ui.moduleBulletsLevels.prefabBullet.AddComponent<UnityEngine.UI.Image>();
        StandIn.child<KitScrollList_ButtonLock>(ui.moduleLevels.list, "buttons");
        UILanguageOpen languages = ui.moduleLanguageOpen;
        foreach (UnityEngine.UI.Text label in new[] { languages.nameBrazil, languages.nameChineseS, languages.nameChineseT, languages.nameEnglish,
                                                      languages.nameFrench, languages.nameGerman, languages.nameItalian, languages.nameJapanese,
                                                      languages.nameKorean, languages.nameSpanish })
            StandIn.child<GameObject>(label, "check");
        UnityEngine.Object.DestroyImmediate(particles.pCar.gameObject);
        for (int i = 0; i < 10; i++)
        {
            Car car = (Car)Resources.Load("Prefabs/Cars/Car_" + i, typeof(Car));
            car.nHandlingIndex = i;
            // The hidden customize data: body (colour 0) and spoiler (colour 1), each on its own material.
            car.mCustomColorsDefault = new[] { Color.white, Color.white };
            car.mCustomMaterial = new[] { new Material(), new Material() };
            car.mCustomShaderPropertyName = new[] { "_Color", "_Color" };
            car.nCustomColorIndex = new[] { 0, 1 };
            car.gameObject.AddComponent<Rigidbody>();
            car.bodyCollider.gameObject.AddComponent<BoxCollider>();
            // The car's nose is its -z (Car.reset faces it against the track's point order): the steer sensor sits
            // ahead of it and the wheel colliders face it, each with the tyres' forward extremum force.
            car.steerSensor.localPosition = new Vector3(0, 0, -1);
            foreach (WheelCollider collider in new[] { car.colliderLF, car.colliderRF, car.colliderRR, car.colliderLR })
            {
                collider.transform.localRotation = Quaternion.Euler(0, 180, 0);
                WheelFrictionCurve forward = collider.forwardFriction;
                forward.extremumValue = 40000f;
                collider.forwardFriction = forward;
            }
            UnityEngine.Object.DestroyImmediate(car.mController.pCar.gameObject);
            car.mController.pCar = car;
            foreach (Transform wheel in new[] { car.wheelMeshLF, car.wheelMeshRF, car.wheelMeshRR, car.wheelMeshLR })
                wheel.parent = StandIn.child<Transform>(StandIn.child<Transform>(car, "steer"), "wheel");
        }
    }

    /// <summary>Loads scene 0, holds the keys named (e.g. "W") and runs seconds_ of game time or until the game quits.</summary>
    public static void start(float seconds_, string keys_)
    {
        KitDebugInfo.bConsole = true;
        StandIn.onLoadLevel = level_ => { if (level_ == 1) loadScene1(); };
        loadScene0();
        foreach (char c in keys_)
            Input.setKey((KeyCode)Enum.Parse(typeof(KeyCode), c.ToString(), true), true);
        StandIn.run(seconds_);
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        Scenes.start(seconds, args.Length > 1 ? args[1] : "");
        // The seconds have run: the host quits.
        Application.Quit();
        return 0;
    }
}
