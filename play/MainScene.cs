/*
 * Assembles the main scene as one tree of GameObjects under a single root, then activates it.
 * Build runs fixed steps in order: Assets loads shared events, item categories and surfaces into
 * static fields, and the later steps read those fields and each other's results. That is why
 * BuildPlayer must come before BuildHud, which wires the HUD to the player's inventory, jump jet,
 * breathing and transform. Many components are linked by handing one event asset to several of
 * them, such as the sitting, hint, oxygen, tablet-toggle and extract events.
 */
using UnityEngine;
using UnityEngine.UI;
using static Play.Kit;

namespace Play
{
    // The main scene: desert ground, the player and HUD, props near the spawn, and the airship (MainScene.Ship.cs).
    public static partial class MainScene
    {
        static Transform root;
        static ScriptEventSitting sitting;
        static ScriptEventTransform cameraChange;
        static ScriptEventString hint;
        static ScriptEventFloat oxygen;
        static ScriptEventBool tabletToggle;
        static ScriptEventExtractData extract;
        static ScriptEventInt scrap;
        static ItemCategory battery, fuel, engine, lift, pump, lamp, horn, solar, equipment;
        static CoordinateSystem coords;
        static InvestigationData investigation;
        static PhysicMaterial sand;
        static SurfaceData sandSurface, defaultSurface;
        static GameObject player, playerCam;
        static PlayerMovement movement;
        static Inventory inventory;
        static JumpJet jumpJet;
        static Breathing breathing;
        static DataTablet tablet;
        static HUD hud;
        static Rigidbody shipBody;
        static Wind wind;

        public static GameObject Build()
        {
            var scene = Root("MainScene");
            root = scene.transform;
            // Must run first, because every later step reads the static fields it fills.
            Assets();
            // Passes the same sand PhysicMaterial instance that SandSurface is given in Assets.
            Ground(root, sand);
            Block("Platform", root, V(0, 0.1f, -5), V(4, 0.2f, 4), "metal", new PhysicMaterial("Metal"));
            BuildPlayer();
            BuildHud();
            BuildProps();
            BuildShip();
            // This runs after every build step, so shipBody and wind are read only once BuildShip
            // has run.
            Set(hud, "rigidbody", shipBody, "wind", wind);
            Set(tablet, "airshipData", New<InvestigationTargetData>("Name", "Airship", "Transform", shipBody.transform, "Icon", Tex("airship_icon")));
            return Activate(scene);
        }

        static void Assets()
        {
            sitting = Asset<ScriptEventSitting>("SittingEvents");
            cameraChange = Asset<ScriptEventTransform>("OnCameraTransformChange");
            hint = Asset<ScriptEventString>("ShowHint");
            oxygen = Asset<ScriptEventFloat>("OnOxygenChange");
            tabletToggle = Asset<ScriptEventBool>("OnTabletToggle");
            extract = Asset<ScriptEventExtractData>("OnExtractData");
            scrap = Asset<ScriptEventInt>("OnGainScrap");
            // Prints each scrap amount raised on the shared OnGainScrap event, including the 3
            // given by the Scrap prop in BuildProps.
            scrap.Event += n => Host.Print($"scrap +{n}");
            battery = Asset<ItemCategory>("Battery");
            fuel = Asset<ItemCategory>("Fuel");
            engine = Asset<ItemCategory>("Engine");
            lift = Asset<ItemCategory>("Lift");
            pump = Asset<ItemCategory>("Pump");
            lamp = Asset<ItemCategory>("Light");
            horn = Asset<ItemCategory>("Horn");
            solar = Asset<ItemCategory>("Solar");
            equipment = Asset<ItemCategory>("Equipment");
            coords = Asset<CoordinateSystem>("Coordinates");
            investigation = Asset<InvestigationData>("InvestigationData");
            sand = new PhysicMaterial("Sand");
            // Both surfaces get three footstep clips, but only SandSurface is tied to a
            // PhysicMaterial.
            sandSurface = Asset<SurfaceData>("SandSurface", "footSteps", Clips("footstep_sand", 3), "PhysicMaterial", sand);
            defaultSurface = Asset<SurfaceData>("DefaultSurface", "footSteps", Clips("footstep_default", 3));
        }

        static void BuildPlayer()
        {
            player = Go("Player", root);
            player.layer = PlayerLayer;
            // With center y 1 and height 2, the capsule spans y 0 to 2 relative to the player, so
            // its base rests at the player's origin.
            var cc = Add<CharacterController>(player, "center", V(0, 1, 0), "height", 2f, "radius", 0.4f);
            // Places the eye 1.6 up, inside the 0 to 2 span of the capsule.
            playerCam = Go("PlayerCamera", player.transform, 0, 1.6f, 0);
            playerCam.layer = PlayerLayer;
            Add<Camera>(playerCam);
            var cam = playerCam.transform;
            // Sets every layer bit except the player's. For example, if PlayerLayer were 8, 1 << 8
            // is 256, and its complement clears only bit 8, so movement and interaction rays skip
            // the player's own colliders.
            int notPlayer = ~(1 << PlayerLayer);
            movement = Add<PlayerMovement>(player, "controller", cc, "cameraTransform", cam, "worldCollisionMask", notPlayer, "sittingEvents", sitting);
            Add<PlayerCamera>(player, "bodyTransform", player.transform, "cameraTransform", cam, "sittingEvents", sitting);
            Add<PlayerInteraction>(player, "OriginTransform", cam, "Range", 5f, "layerMask", notPlayer, "onCameraTransformChange", cameraChange);
            inventory = Add<Inventory>(player, "cameraTransform", cam, "onCameraTransformChange", cameraChange);
            jumpJet = Add<JumpJet>(player, "movement", movement);
            Add<PlayerAudio>(player, "movement", movement, "surfaceDataArray", new[] { sandSurface }, "defaultSurface", defaultSurface,
                "footStepSounds", Clips("footstep", 2), "softLandingSounds", Clips("landing_soft", 2), "hardLandingSounds", Clips("landing_hard", 2));
            breathing = Add<Breathing>(player, "duration", 120f, "onOxygenChange", oxygen, "pollutionCurve", Curve(0, 0.2f, 1, 2));
            // Raises tabletToggle, the same asset that DataTabletUi listens to in BuildHud.
            tablet = Add<DataTablet>(player, "data", investigation, "extractDataEvent", extract, "onToggle", tabletToggle);
        }

        static void BuildHud()
        {
            var canvas = Go("Canvas", root);
            var hudRoot = Go("HUD", canvas.transform);
            var box = Go("InteractBox", hudRoot.transform);
            var boxText = Text("InteractText", box.transform);
            var jetBar = Bar("JumpJetBar", hudRoot.transform, 0);
            var o2Bar = Bar("OxygenBar", hudRoot.transform);
            var help = Go("Help", hudRoot.transform);
            Text("HelpText", help.transform, "Axes Horizontal/Vertical move, Mouse X/Y look, Mouse ScrollWheel selects | Sprint, Jump (jet), Interact, "
                + "Fire2 drops | Tab tablet, F1 help, F3 debug, Q stand up, Alpha1 grapple fire/reel in, Alpha2 pay out, Escape quit");
            // The help panel starts hidden; the HUD is given F1 as its toggleHelpKey.
            help.SetActive(false);
            var hintUi = Go("Hint", hudRoot.transform);
            var hintText = Text("HintText", hintUi.transform);
            var debug = Go("DebugPanel", canvas.transform);
            var debugText = Text("DebugText", debug.transform);
            var invUi = Go("InventoryUi", hudRoot.transform);
            // Makes six slots, named Slot1 to Slot6 because of i + 1. Each slot pairs an icon
            // image with a selected-border child.
            var slots = new InventorySlotUi[6];
            for (int i = 0; i < slots.Length; i++)
            {
                var slot = Go($"Slot{i + 1}", invUi.transform);
                var icon = Add<RawImage>(Go($"Slot{i + 1}Icon", slot.transform));
                var selected = Go($"Slot{i + 1}Selected", slot.transform);
                Add<RawImage>(selected, "texture", Tex("selected_border"));
                slots[i] = Add<InventorySlotUi>(slot, "icon", icon, "selectedBorder", selected);
            }
            Add<InventoryUi>(invUi, "inventory", inventory, "slots", slots);
            var tabletUi = Go("TabletUi", canvas.transform);
            var tabletRoot = Go("Tablet", tabletUi.transform);
            // The tablet UI sits outside hudRoot, under the canvas, and shares the investigation
            // data and toggle event with the player's DataTablet.
            Add<DataTabletUi>(tabletUi, "data", investigation, "rootObject", tabletRoot, "text", Text("TabletText", tabletRoot.transform),
                "onToggle", tabletToggle, "coordinateSystem", coords, "playerTransform", player.transform);
            // The HUD receives the same sitting, hint and oxygen events that the player components
            // and the Quit prop use, so it follows their state without holding those components.
            hud = Add<HUD>(canvas, "hudRoot", hudRoot, "interactUi", box, "interactUiText", boxText, "jumpJet", jumpJet, "jumpJetBar", jetBar,
                "oxygenBar", o2Bar, "breathing", breathing, "debugUiRoot", debug, "helpUi", help, "hintUi", hintUi, "hintText", hintText,
                "sittingEvents", sitting, "showHint", hint, "onOxygenChange", oxygen, "debugUi", debugText,
                "toggleHelpKey", KeyCode.F1, "toggleDebugKey", KeyCode.F3);
        }

        /// <summary>
        /// Builds a pickup battery on IgnorePlayerLayer with a 0.3 x 0.4 x 0.3 box, a 2-unit-mass
        /// body and the given starting charge.
        /// </summary>
        static GameObject BatteryObject(string name, Transform parent, Vector3 pos, float charge)
        {
            var go = Go(name, parent, pos);
            go.layer = IgnorePlayerLayer;
            Box(go, 0.3f, 0.4f, 0.3f);
            var heat = new Gradient();
            // Heat colour runs from black at 0 to red at 1, with full alpha at both ends.
            heat.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.red, 1) },
                new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
            Add<Battery>(go, "rigidbody", Add<Rigidbody>(go, "mass", 2f), "Data", Data(battery, "Battery", "battery_icon"),
                "initialChangePercent", charge, "overheatSound", Clip("battery_overheat"), "renderer", Look(go, "battery"), "heatColorGradient", heat);
            return go;
        }

        /// <summary>
        /// A socket that accepts only the battery category. Its 0.4 x 0.45 x 0.4 box is slightly
        /// larger than a battery's 0.3 x 0.4 x 0.3.
        /// </summary>
        static ItemSlot BatterySlot(string name, Transform parent, float x, float y, float z)
        {
            var go = Go(name, parent, x, y, z);
            Look(go, "socket");
            return Add<ItemSlot>(go, "category", battery, "collider", Box(go, 0.4f, 0.45f, 0.4f), "InteractMessage", "Insert Battery");
        }

        static void BuildProps()
        {
            // A charge of 1 is passed as initialChangePercent.
            BatteryObject("SpareBattery", root, V(-1, 0.2f, 2.5f), 1);
            // Pickups are put on IgnorePlayerLayer as soon as they are created.
            var can = Go("FuelCan", root, 1, 0.25f, 2.5f);
            can.layer = IgnorePlayerLayer;
            Box(can, 0.3f, 0.5f, 0.2f);
            Add<FuelCan>(can, "rigidbody", Add<Rigidbody>(can, "mass", 3f), "Data", Data(fuel, "Fuel Can", "fuel_can_icon"), "Capacity", 20f);
            Look(can, "fuel_can");
            var wrench = Go("Wrench", root, -1.8f, 0.05f, 1.2f);
            wrench.layer = IgnorePlayerLayer;
            Box(wrench, 0.4f, 0.1f, 0.1f);
            Add<EquipableItem>(wrench, "rigidbody", Add<Rigidbody>(wrench, "mass", 1f), "Data", Data(equipment, "Wrench", "wrench_icon"));
            Look(wrench, "wrench");
            var scrapGo = Go("Scrap", root, 1.8f, 0.1f, -1.5f);
            Box(scrapGo, 0.3f, 0.2f, 0.3f);
            Look(scrapGo, "scrap");
            Add<Scrap>(scrapGo, "scrapCount", 3, "onGainScrap", scrap);
            BatterySlot("DemoSlot", root, -2.5f, 1, 2.5f);

            var terminal = Go("Terminal", root, -3, 1, 0);
            Box(terminal, 0.6f, 2, 0.6f);
            // Two shared materials, with screen_on first. The Terminal is also handed screen_off
            // as its off material.
            var screen = Add<MeshRenderer>(terminal, "sharedMaterials", new[] { Mat("screen_on"), Mat("terminal_body") });
            Add<Terminal>(terminal, "targetData", New<InvestigationTargetData>("Name", "Relay Station", "Transform", terminal.transform, "Icon", Tex("relay_icon")),
                "extractDataEvent", extract, "extractSound", Clip("data_extract"), "renderer", screen, "offScreen", Mat("screen_off"));

            var navSlot = BatterySlot("NavLightSlot", root, -3, 1, -2);
            // Placed at the slot's x and z, 1.2 units above it.
            var navLight = Go("NavLight", root, -3, 2.2f, -2);
            // Two flares at x offsets of +0.3 and -0.3, both starting at brightness 0.
            var flares = new[] { Add<LensFlare>(Go("Flare1", navLight.transform, 0.3f), "brightness", 0f),
                Add<LensFlare>(Go("Flare2", navLight.transform, -0.3f), "brightness", 0f) };
            Add<NavigationLight>(navLight, "slot", navSlot, "flares", flares, "brightnessCurve", Curve(0, 0, 0.5f, 1, 1, 0), "animationDuration", 1f);

            var doorSlot = BatterySlot("DoorSlot", root, 3, 1, 1);
            var door = Block("Door", root, V(5, 1.5f, 0), V(0.2f, 3, 2), "door");
            // The door draws power from the battery in DoorSlot and is given an open offset of 1
            // along z.
            var powered = Add<PoweredDoor>(door, "powerDrawRate", 1f, "batterySlot", doorSlot, "openingDuration", 2f, "openOffset", V(0, 0, 1));
            Pushbutton("DoorButton", root, V(3, 1, 0), "Open/Close Door", powered.Toggle);
            var leverGo = Go("DoorLever", root, 3, 1, -1);
            Box(leverGo, 0.2f, 0.4f, 0.2f);
            var lever = Add<InteractiveLever>(leverGo, "animator", Add<Animator>(leverGo), "sound", Clip("lever_pull"));
            // Both lever directions call Toggle, so every pull flips the door, like the button.
            On(lever, "OnUp", powered.Toggle);
            On(lever, "OnDown", powered.Toggle);

            // The polluted zone is given AirPollution 1 and the clean zone 0, each in a 6 x 3 x 6
            // trigger box.
            Add<PollutionVolume>(Trigger("PollutedZone", root, V(-15, 1.5f, -4), V(6, 3, 6)), "AirPollution", 1f);
            Add<PollutionVolume>(Trigger("CleanZone", root, V(15, 1.5f, -10), V(6, 3, 6)), "AirPollution", 0f);
            // Turned 90 degrees about y. The crate below is placed at the same centre, inside this
            // field.
            var field = Trigger("ForceField", root, V(-12, 0.5f, -10), V(4, 2, 4), 0);
            field.transform.rotation = Quaternion.Euler(0, 90, 0);
            Add<TriggerForce>(field, "magnitude", 20f);
            Add<Rigidbody>(Block("Crate", root, V(-12, 0.5f, -10), V(1, 1, 1), "crate"), "mass", 2f, "drag", 1f);
            // A centre of y 20 with height 40 puts the pillar's base at y 0 and its top at 40.
            Block("Pillar", root, V(0, 20, 45), V(3, 40, 3), "rock");

            // The rock and tumbleweed templates sit under Prefabs at y 500, far above the ground,
            // and are handed to the spawner as its prefabs.
            var rock = Go("Rock", Prefabs, 0, 500, 0);
            Look(rock, "rock");
            var weed = Go("Tumbleweed", Prefabs, 0, 500, 0);
            Look(weed, "tumbleweed");
            Add<SpawnerZone>(Go("Spawner", root, -30, 0.5f, 30), "prefabs", new[] { rock, weed }, "spawnZoneRadius", 10f);

            var sun = Go("Sun", root);
            sun.transform.rotation = Quaternion.Euler(80, 30, 0);
            // AtmosphereManager copies this light's forward vector into SunDirection on Awake and
            // in every Update.
            Add<AtmosphereManager>(Go("Atmosphere", root), "sun", Lamp(sun, LightType.Directional));
            // The same skybox material is set globally and drawn on the Sky object, which
            // RotateSkybox turns at rate 5.
            RenderSettings.skybox = Mat("skybox");
            var sky = Go("Sky", root);
            Add<MeshRenderer>(sky, "sharedMaterial", RenderSettings.skybox);
            Add<RotateSkybox>(sky, "rotationRate", 5f);
            // Reuses the hint event as the quit confirmation prompt, the same event the HUD shows
            // hints from.
            Add<Quit>(Go("Quit", root), "quitButton", KeyCode.Escape, "confirmPrompt", hint);
        }
    }
}
