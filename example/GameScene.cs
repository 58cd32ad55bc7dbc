// The host's part: the game's scene, built in code as Unity would load it from the saved scene.
// Placeholders stand where art or level design would be: spheres for shapes, silent clips for
// sounds, and plain levels that place the ship and the hangar.
using System.Linq;
using UnityEngine;
using static Scene;

/// <summary>
/// Builds the game's scene in code; every object here is a placeholder for art or level design.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Levels are numbered from 1 to this, both in the map data and in the level panel's loop.
    /// </summary>
    public const int LEVEL_COUNT = 19;
    /// <summary>
    /// How far the hangar stands from the ship's start at the origin: 30 ahead in most levels, 60
    /// in level 4, 30 behind in levels 9 and 10.
    /// </summary>
    const float HANGAR_DISTANCE = 30;

    public static void Build()
    {
        // Create runs inside Host.Load, so no script gets Awake or OnEnable until every object
        // below exists and its fields are set.
        Host.Load(Create);
    }

    static void Create()
    {
        // Built first, because Managers hands it to Levels, which lists it in MapPrefabs.
        GameObject cratePrefab = Crate();
        Managers(cratePrefab);
        Ship();
        // Kept so Ui can point the HUD arrow at it.
        GameObject hangar = Hangar();
        GameObject rig = Obj("Camera Rig");
        rig.AddComponent<CameraManager>();
        GameObject cam = Obj("Main Camera", rig.transform);
        // Camera.main looks a camera up by this tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // These prefabs stay out of the scene; Host.Prefab builds them only for Instantiate to
        // copy.
        Add<AestheticShipPool>(Obj("Background Ships"), ("_prefabs", new[] { BackgroundShip("Freighter"), BackgroundShip("Cruiser"), BackgroundShip("Tug") }));
        Ui(hangar.transform);
    }

    static void Managers(GameObject cratePrefab)
    {
        GameObject gm = Obj("GameManager");
        // Each entry is a name and a clip length in seconds. The loop binds each one to the
        // GameManager field "_" + lower-case name + "AudioSource", so "Countdown" fills
        // _countdownAudioSource and "RCS" fills _rcsAudioSource. A renamed sound needs its field
        // renamed too.
        var sounds = new[] { ("Ding", 0.3f), ("Countdown", 0.5f), ("Money", 0.2f), ("Collision", 0.5f), ("RCS", 1f), ("Error", 1f) };
        GameManager manager = gm.AddComponent<GameManager>();
        foreach ((string sound, float length) in sounds)
        {
            // Each source sits on its own child object, named after its sound.
            var source = Obj(sound, gm.transform).AddComponent<AudioSource>();
            source.clip = Clip(sound, length);
            Set(manager, "_" + sound.ToLower() + "AudioSource", source);
        }
        Add<CALMENIXSettings>(Obj("CALMENIX Settings"), ("GameName", "Placeholder Game"), ("CompanyName", "Placeholder Company"));
        Obj("Admob").AddComponent<Admob>();
        Add<BratalinAPI>(Obj("BratalinAPI"), ("_apiVersion", "2"), ("_gameHash", "placeholdergame"), ("_secretKey", "placeholderkey"));
        Obj("BetterCoroutineManager").AddComponent<BetterCoroutineManager>();
        Add<MusicManager>(Obj("MusicManager"), ("_musicTracks", new[]
        {
            new MusicTrack("Placeholder Drift", Clip("Drift", 10)),
            new MusicTrack("Placeholder Orbit", Clip("Orbit", 12)),
            new MusicTrack("Placeholder Dock", Clip("Dock", 15))
        }));
        Add<MapManager>(Obj("MapManager"), ("MapFactoryDataI", Levels(cratePrefab)));
        Obj("Player").AddComponent<Player>();
        Obj("LinkManager").AddComponent<LinkManager>();
        Obj("FPS").AddComponent<HUDFPS>();
    }

    /// <summary>
    /// Each level places the ship at the origin and the hangar ahead of it; levels 13 to 17 add
    /// crates, saved with a random size as AestheticCube gives them.
    /// </summary>
    static MapFactoryData Levels(GameObject cratePrefab)
    {
        var data = ScriptableObject.CreateInstance<MapFactoryData>();
        // Only the crate is a prefab. The ship and hangar pieces carry the names of objects built
        // in this scene, "Ship [S]" and "Hangar [S]".
        data.MapPrefabs.Add(cratePrefab);
        for (int num = 1; num <= LEVEL_COUNT; num++)
        {
            var level = new Level(num + " (Placeholder)") { MapPieces = new[] { Piece("Ship [S]", Vector3.zero, Vector3.zero) }.ToList() };
            // Where the hangar goes, by level: level 2 raises it 10; levels 9 and 10 put it 30
            // behind, turned 180 degrees to face the ship; level 4 puts it 60 ahead; all others
            // put it 30 ahead.
            if (num == 2)
                level.MapPieces.Add(Piece("Hangar [S]", new Vector3(0, 10, HANGAR_DISTANCE), Vector3.zero));
            else if (num == 9 || num == 10)
                level.MapPieces.Add(Piece("Hangar [S]", new Vector3(0, 0, -HANGAR_DISTANCE), new Vector3(0, 180, 0)));
            else if (num == 4)
                // Level 4's start event pushes the ship forwards, and sync stops it about 60 ahead.
                level.MapPieces.Add(Piece("Hangar [S]", new Vector3(0, 0, 2 * HANGAR_DISTANCE), Vector3.zero));
            else
                level.MapPieces.Add(Piece("Hangar [S]", new Vector3(0, 0, HANGAR_DISTANCE), Vector3.zero));
            // Levels 13 to 17 get num - 10 crates, so 3 to 7. They alternate between x 14 and x
            // -14 at z 5, 11, 17 and so on, so level 17's last crate sits at z 41, past the hangar
            // at 30. Random.Range with two ints leaves out the upper bound, so the scales are
            // whole numbers from 2 to 9.
            for (int i = 0; num >= 13 && num <= 17 && i < num - 10; i++)
                level.MapPieces.Add(Piece("Crate", new Vector3(i % 2 == 0 ? 14 : -14, 0, 5 + 6 * i), Vector3.zero, Random.Range(2, 10)));
            data.Levels.Add(level);
        }
        return data;
    }

    /// <summary>
    /// The scale is uniform, and 1 unless a crate size is given.
    /// </summary>
    static MapFactoryPieceCache Piece(string name, Vector3 position, Vector3 euler, float scale = 1)
    {
        return new MapFactoryPieceCache { Name = name, LocalPos = position, LocalEuler = euler, LocalScale = Vector3.one * scale };
    }

    /// <summary>
    /// A prefab kept out of the scene. Its trigger sphere reports overlaps but blocks nothing.
    /// </summary>
    static GameObject Crate()
    {
        GameObject crate = Host.Prefab("Crate");
        crate.AddComponent<MapFactoryPiece>();
        crate.AddComponent<AestheticCube>();
        Add<SphereCollider>(crate, ("isTrigger", true));
        return crate;
    }

    static Transform BackgroundShip(string name)
    {
        GameObject ship = Host.Prefab(name);
        // Far out, as the pool spawns its copies here until the first reset places them.
        ship.transform.position = new Vector3(0, 0, 2500);
        Add<SphereCollider>(ship, ("isTrigger", true));
        return ship.transform;
    }

    static void Ship()
    {
        GameObject ship = Obj("Ship [S]");
        ship.layer = 9;
        ship.AddComponent<MapFactoryPiece>();
        // The ship model's turning resistance, which Unity would work out from its collider.
        Add<Rigidbody>(ship, ("useGravity", false), ("inertiaTensor", Vector3.one * 5));
        Add<SphereCollider>(ship, ("radius", 1f));
        // Added disabled, so Host gives it Awake at load but no OnEnable and no updates until
        // something enables it.
        ship.AddComponent<SpacePhysicsController>().enabled = false;
        ship.AddComponent<LinePointer>();
        Obj("Line", ship.transform).AddComponent<LineRenderer>();
        // One nozzle on each side, its emitter pointing outwards.
        foreach ((string side, Vector3 outwards) in new[] { ("Front", Vector3.forward), ("Back", -Vector3.forward), ("Left", -Vector3.right), ("Right", Vector3.right), ("Top", Vector3.up), ("Bottom", -Vector3.up) })
        {
            GameObject emitter = Obj("RCS", Obj("Nozzle " + side, ship.transform, outwards).transform);
            // LookRotation turns the emitter's forward axis onto outwards, so Back faces -z and
            // Top faces up.
            emitter.transform.localRotation = Quaternion.LookRotation(outwards);
            emitter.AddComponent<ParticleSystem>();
            emitter.AddComponent<RCSEmitter>();
        }
        // CycleIndex sets the camera order, not the creation order: Chase is 0, Cockpit 1 and Top
        // 2.
        Add<CameraPosition>(Obj("Top", ship.transform, new Vector3(0, 20, 0)), ("CycleIndex", 2));
        Add<CameraPosition>(Obj("Chase", ship.transform, new Vector3(0, 3, -10)), ("CycleIndex", 0));
        Add<CameraPosition>(Obj("Cockpit", ship.transform, new Vector3(0, 0.5f, 0.5f)), ("CycleIndex", 1));
    }

    static GameObject Hangar()
    {
        // Starts 30 ahead, where most levels place it too.
        GameObject hangar = Obj("Hangar [S]", null, new Vector3(0, 0, HANGAR_DISTANCE));
        hangar.AddComponent<MapFactoryPiece>();
        // Disabled at load, like the ship's controller: it gets Awake but no OnEnable.
        hangar.AddComponent<ParkingChecker>().enabled = false;
        // This is the parking zone, a trigger of radius 10. The wall below sits at z 14 with
        // radius 3, so it spans z 11 to 17, just outside the zone's edge at 10.
        Add<SphereCollider>(hangar, ("isTrigger", true), ("radius", 10f));
        // A solid back wall past the parking zone: a ship that overshoots crashes into it.
        Add<SphereCollider>(Obj("Back Wall", hangar.transform, new Vector3(0, 0, 14)), ("radius", 3f));
        return hangar;
    }

    static StarGiver Stars(Component parent)
    {
        StarGiver stars = Obj("Stars", parent).AddComponent<StarGiver>();
        // Three sprites, named Star 1 to Star 3.
        Set(stars, "_starSprites", Enumerable.Range(1, 3).Select(i => Sprite("Star " + i, stars)).ToArray());
        return stars;
    }

    static VCAnalogJoystickNgui Joystick(string name, Component parent)
    {
        var joystick = Obj(name, parent).AddComponent<VCAnalogJoystickNgui>();
        // The stick sprite is the part that moves.
        joystick.movingPart = Sprite("Stick", joystick).gameObject;
        return joystick;
    }

    static void Buttons(Component panel, params string[] names)
    {
        foreach (string name in names)
            Button<NicksAutoButton>(name, panel);
    }

    static void Links(Component panel, params string[] names)
    {
        foreach (string name in names)
            Button<NicksAutoButtonLinkManager>(name, panel);
    }

    static void Ui(Transform hangar)
    {
        var black = Panel<PBlack>("Black");
        black.BlackSprite = Sprite("Black", black);
        black.GameImage = Sprite("Game Image", black);

        var splash = Panel<PSplash>("Splash");
        UILabel play = Button<NicksAutoButton>("ButtonPlay", splash).GetComponent<UILabel>();
        // The play label starts invisible with its collider off, so it cannot be pressed. The
        // splash holds it as _playButton.
        play.alpha = 0;
        play.collider.enabled = false;
        Set(splash, "_playButton", play);
        Set(splash, "_loadingLabel", Label("Loading", splash, "Loading..."));
        Links(splash, "ButtonBratalinPreloader", "ButtonBratalinLogo");
        Label("Portal Welcome", splash, "Welcome, portal player!").gameObject.AddComponent<DeleteIfNotBratalin>();

        var levels = Panel<PLevels>("Levels");
        // One button per level from 1 to LEVEL_COUNT - 1, that is 1 to 18. Each is named by its
        // number and has a blank label and its own stars.
        for (int num = 1; num < LEVEL_COUNT; num++)
        {
            GameObject button = Obj(num.ToString(), levels);
            button.AddComponent<LevelButtonGui>();
            button.AddComponent<UIButton>();
            button.AddComponent<Collider>();
            Label("Label", button.transform, string.Empty);
            Stars(button.transform);
        }
        Buttons(levels, "ButtonFreeRoam");

        var tutorial = Panel<PTutorial>("Tutorial");
        Set(tutorial, "_titleLabel", Label("Title", tutorial, string.Empty));
        Set(tutorial, "_tutorialDescLabel", Label("Description", tutorial, string.Empty));
        Buttons(tutorial, "ButtonUnderstood");

        var countdown = Panel<PRoundCountdown>("Countdown");
        Set(countdown, "_countdownLabel", Label("Count", countdown, string.Empty));

        var hud = Panel<PHud>("Hud");
        Set(hud, "_cameraButtonLabel", Label("Camera", Button<NicksAutoButton>("ButtonCycleCam", hud).transform, string.Empty));
        GameObject drive = Button<NicksAutoButton>("ButtonCycleDriveMode", hud);
        Set(hud, "_controlleeDriveModeButtonSprite", drive.GetComponent<UILabel>());
        Set(hud, "_controlleeDriveModeLabel", Label("Drive Mode", drive.transform, string.Empty));
        Buttons(hud, "ButtonPause");
        Set(hud, "_timeLeftLabel", Label("Time", hud, string.Empty));
        Set(hud, "_fuelLeftLabel", Label("Fuel", hud, string.Empty));
        Set(hud, "_levelLabel", Label("Level", hud, string.Empty));
        // These are public fields, so they are set directly rather than through Set.
        hud.VcAnalogJoystickNguiXz = Joystick("Joystick XZ", hud);
        hud.VcAnalogJoystickNguiY = Joystick("Joystick Y", hud);
        Set(hud, "_isInRangeWidget", Sprite("In Range", hud));
        Set(hud, "_isInSpeedWidget", Sprite("In Speed", hud));
        Set(hud, "_isInAngleForwardsWidget", Sprite("In Angle", hud));
        Set(hud, "_isInAngleForwardsLabel", Label("Angle", hud, string.Empty));
        // The arrow's target is the hangar object built in Create.
        Add<ArrowPointer>(Obj("Arrow", hud), ("_target", hangar));

        var end = Panel<PRoundEnd>("RoundEnd");
        Set(end, "_finalScoreLabel", Label("Score", end, string.Empty));
        // Round stars and best stars each get their own StarGiver under a separate parent.
        Set(end, "_starGiverRound", Stars(Obj("Round Stars", end).transform));
        Set(end, "_starGiverBest", Stars(Obj("Best Stars", end).transform));
        Buttons(end, "ButtonSubmitScore", "ButtonBack", "ButtonCredits");

        var fail = Panel<PRoundFail>("RoundFail");
        Set(fail, "_failReasonLabel", Label("Reason", fail, string.Empty));
        Set(fail, "_starGiverBest", Stars(fail));
        Buttons(fail, "ButtonBack", "ButtonRestart", "ButtonCredits");

        var pause = Panel<PPauseMenu>("Pause");
        Buttons(pause, "ButtonContinue", "ButtonEndRound", "ButtonRestartRound", "ButtonRecalibrate");
        GameObject cube = Obj("Recalibration Cube", pause);
        cube.AddComponent<RecalibrationCube>();
        cube.AddComponent<Renderer>();

        var settings = Panel<PSettings>("Settings");
        Set(settings, "_volumeLabel", Label("Volume", settings, string.Empty));
        Set(settings, "_volumeSlider", Obj("VolumeSlider", settings).AddComponent<UISlider>());
        Set(settings, "_qualityLabel", Label("Quality", settings, string.Empty));
        Set(settings, "_qualitySlider", Add<UISlider>(Obj("QualitySlider", settings), ("numberOfSteps", 6)));
        Set(settings, "_highscoreCyclingLabel", Label("Highscore", settings, string.Empty));
        Buttons(settings, "ButtonToggleFullscreen", "ButtonHighscores");

        var submit = Panel<PHighscoreSubmit>("HighscoreSubmit");
        Set(submit, "_scoreValueLabel", Label("Score", submit, string.Empty));
        Set(submit, "_statusLabel", Label("Status", submit, string.Empty));
        Set(submit, "_nameInput", Add<UIInput>(Obj("NameInput", submit), ("savedAs", "PlayerName")));
        Buttons(submit, "ButtonSubmit", "ButtonMenu");

        var table = Panel<PHighscoreTable>("HighscoreTable");
        Set(table, "_tablecolumnPlayerLabel", Label("Players", table, string.Empty));
        Set(table, "_tablecolumnScoreLabel", Label("Scores", table, string.Empty));
        Set(table, "_statusLabel", Label("Status", table, string.Empty));
        var popup = Obj("LevelPopup", table).AddComponent<UIPopupList>();
        // The popup starts on level 1, matching its label's text.
        popup.value = "1";
        Label("Level", popup, "1");
        Set(table, "_levelPopupList", popup);
        Buttons(table, "ButtonRefresh", "ButtonMenu");

        var credits = Panel<PCredits>("Credits");
        Set(credits, "_creditsLabel", Label("Text", credits, string.Empty));
        Buttons(credits, "ButtonBack");
        Links(credits, "ButtonBratalinMoreGames", "ButtonBratalinFacebook", "ButtonBratalinTwitter", "ButtonY8Logo");
    }
}
