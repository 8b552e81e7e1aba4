/*
 * Builds the airship in code through Kit: a rigidbody ship with hull, envelope, dashboard, power
 * manager, slots holding part templates, navigation, fuel, grapple, balloon and wind, plus a
 * static copy of the deck placed far off for ProxyCamera. The steps run in an order the wiring
 * needs: BuildDashboard fills dash and the two bars, and BuildPower fills power, before any Slot
 * call or the fuel tank and solar panel read them. Parts are made by Part as inactive templates
 * under Kit.Prefabs and given to slots as itemPrefab. Shared static fields of MainScene such as
 * root, playerCam and the item categories are read here, and shipBody and wind are assigned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Airship;
using Airship.Dashboard;
using UnityEngine;
using UnityEngine.UI;
using static Play.Kit;

namespace Play
{
    // The airship (gondola deck with dashboard, power, parts in slots, balloon) and its static copy for the proxy camera.
    public static partial class MainScene
    {
        /// <summary>
        /// Slot copies dash and power into every slot, so BuildDashboard and BuildPower must run
        /// before any Slot call.
        /// </summary>
        static ControlDashboard dash;
        static AirshipPowerManager power;
        /// <summary>
        /// Created in BuildDashboard and later handed to FuelTank and SolarPanelEffects.
        /// </summary>
        static Image fuelBar, solarBar;

        static void BuildShip()
        {
            // The proxy camera comes first because BuildDashboard gives its Camera to the
            // dashboard; ProxyCamera itself is configured near the end, once the static copy
            // exists.
            var proxyGo = Go("ProxyCamera", root);
            var proxyCam = Add<Camera>(proxyGo);
            var proxy = Add<ProxyCamera>(proxyGo);
            // The ship starts at height 5, z 12, rolled 10 degrees about z.
            var ship = Go("Ship", root, 0, 5, 12);
            ship.transform.rotation = Quaternion.Euler(0, 0, 10);
            var s = ship.transform;
            // Stored in shipBody before the slots, navigation unit, grapple, balloon and wind read
            // it.
            shipBody = Add<Rigidbody>(ship, "mass", 100f, "drag", 0.5f, "angularDrag", 8f);
            Block("Hull", s, V(0, -0.25f, 0), V(4, 0.5f, 8), "hull");
            Block("Envelope", s, V(0, 4.6f, 0), V(6, 4, 12), "envelope");
            // At y 2.6, the bottom face of the envelope block (centre 4.6, height 4).
            var balloonRoot = Go("BalloonRoot", s, 0, 2.6f, 0);
            // The dashboard sets dash, which BuildPower and every Slot read, and BuildPower sets
            // power, which the slots below read.
            BuildDashboard(s, proxyCam);
            BuildPower(s);

            // The left slot is kept because the rudder is given it below.
            var left = Slot("LeftEngineSlot", s, V(-2.5f, 0.5f, -1), engine, Engine("LeftEngine", -1).gameObject);
            Slot("RightEngineSlot", s, V(2.5f, 0.5f, -1), engine, Engine("RightEngine", 1).gameObject);
            // Curve arguments are time/value pairs: lift energy use runs from 0.5 at 0 to 2.5 at
            // 1, and the lift multiplier from 0 to 1.1.
            var liftUnit = Part<LiftUnit>("LiftUnit", lift, V(1, 0.6f, 1), V(0, 1.5f, 0), "energyConsumptionCurve", Curve(0, 0.5f, 1, 2.5f),
                "liftMultiplierCurve", Curve(0, 0, 1, 1.1f), "powerOffSound", Clip("lift_power_off"));
            // Two exhaust emitters, 0.3 to either side and 0.4 below the lift unit's centre.
            var exhausts = new[] { Add<ParticleSystem>(Go("Exhaust1", liftUnit.transform, -0.3f, -0.4f)), Add<ParticleSystem>(Go("Exhaust2", liftUnit.transform, 0.3f, -0.4f)) };
            Add<LiftUnitAnimation>(liftUnit.gameObject, "liftUnit", liftUnit, "particleSystems", exhausts);
            // Minutes to damage differ per part: 2 for the lift unit, 1 for the pump and 0.5 for
            // each engine.
            Add<Degradation>(liftUnit.gameObject, "component", liftUnit, "minutesTillDamaged", 2f);
            Slot("LiftSlot", s, V(0, -0.9f, 1.5f), lift, liftUnit.gameObject);
            // The pump's energy curve runs through (0, 1), (0.5, 0) and (1, 1), so use is lowest
            // at the middle setting, while the rest-altitude change rate runs from -5 through 0 to
            // 5 over the same range.
            var airPump = Part<AirPump>("AirPump", pump, V(0.6f, 0.6f, 0.6f), V(0.5f, 0.3f, 0), "maximumAltitude", 50f,
                "energyConsumptionCurve", Curve(0, 1, 0.5f, 0, 1, 1), "restAltitiudeChangeRateCurve", Curve(0, -5, 0.5f, 0, 1, 5));
            Add<Degradation>(airPump.gameObject, "component", airPump, "minutesTillDamaged", 1f);
            Slot("PumpSlot", s, V(-1.5f, 0.35f, -1.5f), pump, airPump.gameObject);
            var headlight = Part<Headlight>("Headlight", lamp, V(0.4f, 0.4f, 0.3f), V(0, 0.5f, -0.3f), "energyConsumptionRate", 0.5f);
            // The spot light sits on a Beam child 0.2 forward and starts switched off.
            Set(headlight, "light", Lamp(Go("Beam", headlight.transform, 0, 0, 0.2f), LightType.Spot, false));
            Slot("HeadlightSlot", s, V(0.8f, -0.25f, 4.35f), lamp, headlight.gameObject);
            var hornPart = Part<Horn>("Horn", horn, V(0.3f, 0.3f, 0.3f), V(0, 0.5f, -0.3f));
            Set(hornPart, "audio", Speaker(hornPart.gameObject, "horn"), "radius", 50f);
            Slot("HornSlot", s, V(-0.8f, -0.25f, 4.35f), horn, hornPart.gameObject);
            // BuildSolar needs solarBar from the dashboard, and dash and power for its slot.
            BuildSolar(s);

            var rudder = Go("Rudder", s, 0, 0.8f, -4.6f);
            var fin = Go("RudderFin", rudder.transform);
            Look(fin, "rudder");
            // The mount is given the left engine slot and a fin that turns up to 25 degrees.
            Add<RotatingMount>(rudder, "slot", left, "rotationRoot", fin.transform, "maxAngle", 25f);

            var sensor = Go("GroundSensor", s, 0, -0.6f, 0);
            var navGo = Go("NavUnit", s, 1.5f, 0.5f, 2.5f);
            Box(navGo, 0.4f, 0.4f, 0.4f);
            // The ground check starts at the sensor 0.6 below the deck centre. Repair is wired to
            // a button here, and Damage to the ship's Health death event further down.
            var nav = Add<NavigationUnit>(navGo, "dashboard", dash, "rigidbody", shipBody, "groundDistanceCheckOrigin", sensor.transform, "coordinateSystem", coords);
            Pushbutton("NavRepair", navGo.transform, V(0, 0.35f, -0.3f), "Repair Navigation", nav.Repair);

            var tank = Go("FuelTank", s, 1.5f, 0.4f, -1.5f);
            // On the ignore-player layer, which Kit.Layers keeps from colliding with the player
            // layer.
            tank.layer = IgnorePlayerLayer;
            Box(tank, 0.6f, 0.8f, 0.6f);
            // fuelBar must already exist, so this follows BuildDashboard.
            var fuelTank = Add<FuelTank>(tank, "Data", Data(fuel, "Fuel Tank", "fuel_tank_icon"), "CanInteract", false, "fillBar", fuelBar);
            var leak = Go("FuelLeak", tank.transform, -0.4f, 0.2f, 0);
            Box(leak, 0.15f, 0.15f, 0.15f);
            Add<FuelLeak>(leak, "tank", fuelTank, "drainRate", 2f);

            // Templates sit at y 500 under Prefabs and stay inactive along with their holder.
            var hook = Go("Hook", Prefabs, 0, 500, 0);
            Look(hook, "hook");
            var grappleGo = Go("Grapple", s, 0, 0.3f, 4.5f);
            // Names such as detactSound must match the component's fields exactly, because Set
            // resolves them by name and throws on an unknown one.
            var grapple = Add<Grapple>(grappleGo, "shipRigidbody", shipBody, "line", Add<LineRenderer>(grappleGo),
                "willHitIndicator", Indicator("GrappleSight", grappleGo.transform, 0, 0.2f, 0, false), "hookPrefab", hook,
                "audio", Speaker(grappleGo, "grapple_fire"), "fireSound", Clip("grapple_fire"), "reelingSound", Clip("grapple_reel"), "detactSound", Clip("grapple_detach"));
            Pushbutton("GrappleRelease", s, V(0.8f, 1, 3.6f), "Release Grapple", grapple.OnFireButtonPressed);

            // Air leak template with a Patch Leak valve 2.3 below it; Balloon takes it as
            // airLeakPrefab.
            var leakPrefab = Go("AirLeak", Prefabs, 0, 500, 0);
            Box(leakPrefab, 0.4f, 0.4f, 0.4f);
            Look(leakPrefab, "air_leak");
            var balloonLeak = Add<BalloonLeak>(leakPrefab, "restAltitudeChangeRate", -1f);
            Pushbutton("LeakValve", leakPrefab.transform, V(0, -2.3f, -1.5f), "Patch Leak", balloonLeak.Repair);

            // Damage control is given all eight item categories.
            var damage = Add<DamageControl>(ship, "dashboard", dash, "componentCategories", new[] { battery, fuel, engine, lift, pump, lamp, horn, solar });
            // On requires OnDeath to be a plain UnityEvent field before it can wire nav.Damage.
            On(Add<Health>(ship, "breaksOnCollision", true, "minimumCollisionImpulseToKill", 400f), "OnDeath", nav.Damage);
            // Balloon shares the ship's rigidbody; its rest altitude of 5 equals the ship's
            // starting height.
            Add<Balloon>(ship, "balloonRigidbody", shipBody, "dashboard", dash, "damageControl", damage, "balloonRoot", balloonRoot.transform,
                "airLeakPrefab", leakPrefab, "leakOccuranceDelay", 10f, "collisionImpulseDamageThreshold", 200f, "RestAltitude", 5f);
            Add<Stablizer>(ship, "rigidbody", shipBody, "stabilization", 0.5f);

            // The ladder block spans y -4.8 to 0 below the stern, and its destination is LadderTop
            // on the deck above it.
            var top = Go("LadderTop", s, 0, 0.05f, -3.4f);
            Add<TouchTeleport>(Block("Ladder", s, V(0, -2.4f, -4.25f), V(0.5f, 4.8f, 0.5f), "rope"), "destination", top.transform, "InteractMessage", "Climb Ladder");
            // This trigger spans y 0.01 to 2.51 around LadderTop; ProxyVolume on it links the
            // moving ship root with the static copy.
            var volume = Trigger("ShipVolume", s, V(0, 1.26f, -3.4f), V(1.6f, 2.5f, 1.2f));

            // The static copy sits 500 along x from the ship at the same height and depth, with
            // only a floor and a large trigger and no rigidbody.
            var copy = Go("StaticShip", root, 500, 5, 12);
            Block("StaticFloor", copy.transform, V(0, -0.25f, 0), V(4, 0.5f, 8), "deck");
            // Leaving the static volume calls proxy.Stop.
            var exit = Add<TriggerVolume>(Trigger("StaticVolume", copy.transform, V(0, 1.2f, 0), V(5, 3.4f, 9)));
            // ProxyCamera is configured only now because it needs the static copy, the ship root
            // and the player objects.
            Set(proxy, "staticVehicleRoot", copy.transform, "realCamera", playerCam.transform, "dynamicVehicleRoot", s,
                "onCameraTransformChange", cameraChange, "playerMovement", movement, "playerCameraObject", playerCam, "sittingEvents", sitting);
            On(exit, "OnExit", proxy.Stop);
            Add<ProxyVolume>(volume, "proxyCamera", proxy, "dynamicRoot", s, "staticRoot", copy.transform);

            var windGo = Go("Wind", root);
            var perlin = typeof(PerlinDirection);
            // Both noise sources are PerlinDirection instances filled by name through Make:
            // direction changes slowly in x and z only, turbulence faster in all three axes. The
            // private affectedBodies list is then read with Get and given a private nested
            // AffectedBody for the ship body; this runs before Activate, so the list must already
            // be non-null.
            wind = Add<Wind>(windGo, "direction", Make(perlin, "Amplitude", V(1, 0, 1), "ChangeSpeed", V(0.05f, 0.05f, 0.05f)), "amplitude", 2f,
                "turbulence", Make(perlin, "Amplitude", V(1, 1, 1), "ChangeSpeed", V(0.3f, 0.3f, 0.3f)), "turbulenceAmplitude", 2f,
                "dustParticles", Add<ParticleSystem>(Go("Dust", windGo.transform)));
            ((IList)Get(wind, "affectedBodies")).Add(Make(typeof(Wind).GetNestedType("AffectedBody", BindingFlags.NonPublic), "Rigidbody", shipBody));
            var vane = Go("WindVane", root, 6, 0, 6);
            var arrow = Go("VaneArrow", vane.transform, 0, 3, 0);
            Look(arrow, "vane");
            // The vane is given the wind and turns its arrow 3 above the ground.
            Add<WindVane>(vane, "wind", wind, "rotatingTransform", arrow.transform);
        }

        static void BuildDashboard(Transform s, Camera proxyCam)
        {
            // The seat sits 1 forward of deck centre; its head point is 1.15 above it, pitched 8
            // degrees down.
            var seatGo = Go("Seat", s, 0, 0.25f, 1);
            Box(seatGo, 0.6f, 0.5f, 0.6f);
            var head = Go("SeatHead", seatGo.transform, 0, 1.15f, 0);
            head.transform.localRotation = Quaternion.Euler(8, 0, 0);
            var seat = Add<DriverSeat>(seatGo, "sittingEvents", sitting, "HeadTransform", head.transform);

            var d = Go("Dashboard", s, 0, 1.2f, 2.5f).transform;
            // Assigned before the local builders run, because MakeLever gives dash to each lever.
            dash = Add<ControlDashboard>(d.gameObject);
            // Switches sit on the panel 0.25 up and 0.05 toward the seat, each with its own
            // Animator.
            Switch MakeSwitch(string name, float x)
            {
                var go = Go(name, d, x, 0.25f, -0.05f);
                Box(go, 0.1f, 0.1f, 0.1f);
                return Add<Switch>(go, "animator", Add<Animator>(go));
            }
            // The Lever sits on the parent object and the grabbable Handle on a child; the
            // Handle's grab and release events drive the lever, which starts at the given
            // normalized value with rotationHigh -60.
            Lever MakeLever(string name, float x, float value)
            {
                var handle = Go(name + "Handle", Go(name, d, x).transform, 0, 0, -0.05f);
                Box(handle, 0.08f, 0.08f, 0.08f);
                var lever = Add<Lever>(handle.transform.parent.gameObject, "dashboard", dash, "normalizedValue", value, "handleTransform", handle.transform, "rotationHigh", -60f);
                var grip = Add<Handle>(handle);
                On(grip, "OnGrab", lever.OnGrab);
                On(grip, "OnRelease", lever.OnRelease);
                return lever;
            }
            var hornGo = Go("HornButton", d, 0.6f, 0.25f, -0.05f);
            Box(hornGo, 0.1f, 0.1f, 0.1f);

            var balloon = Go("BalloonDisplay", d, -0.6f, -0.3f).transform;
            var nav = Go("NavDisplay", d, 0, -0.3f).transform;
            var energy = Go("EnergyDisplay", d, 0.6f, -0.3f).transform;
            var lights = Go("WarningLights", d, 0, 0.45f).transform;
            var warnings = new List<WarningLights.ComponentWarning>();
            // Category warnings are spaced 0.2 apart from x -0.3: engine -0.3, lift -0.1, pump 0.1
            // and lamp 0.3; the low energy and battery heat lights follow at 0.5 and 0.7.
            var categories = new[] { engine, lift, pump, lamp };
            for (int i = 0; i < categories.Length; i++)
            {
                var indicator = Indicator(categories[i].name + "Warning", lights, -0.3f + 0.2f * i, 0, 0);
                warnings.Add(New<WarningLights.ComponentWarning>("Category", categories[i], "Indicator", indicator));
            }
            // Kept in static fields because the fuel tank and solar panel are built after this
            // method returns.
            fuelBar = Bar("FuelBar", d);
            solarBar = Bar("SolarBar", d);
            // Arguments are evaluated left to right before Set runs, so the switches, levers and
            // displays are created under the dashboard in this order.
            Set(dash, "Seat", seat, "IgnitionPropulsion", MakeSwitch("IgnitionPropulsion", -0.6f), "IgnitionLift", MakeSwitch("IgnitionLift", -0.4f),
                "LightSwitch", MakeSwitch("LightSwitch", -0.2f), "Throttle", MakeLever("Throttle", 0, 0), "Steering", MakeLever("Steering", 0.2f, 0.5f),
                "Lifting", MakeLever("Lifting", 0.4f, 0.5f), "HornButton", Add<Airship.Dashboard.Button>(hornGo, "animator", Add<Animator>(hornGo), "animatorTrigger", "Press"),
                "BalloonDisplay", Add<BalloonDisplay>(balloon.gameObject, "restAltitude", Text("RestAltitude", balloon), "maxAltitude", Text("MaxAltitude", balloon)),
                "NavDisplay", Add<NavDisplay>(nav.gameObject, "altitude", Text("NavAltitude", nav), "climb", Text("NavClimb", nav), "landSpeed", Text("NavLandSpeed", nav),
                    "heading", Text("NavHeading", nav), "height", Text("NavHeight", nav), "gps", Text("NavGPS", nav)),
                "EnergyDisplay", Add<EnergyDisplay>(energy.gameObject, "supply", Text("EnergySupply", energy), "load", Text("EnergyLoad", energy),
                    "stored", Text("EnergyStored", energy), "capacity", Text("EnergyCapacity", energy)),
                "WarningLights", Add<WarningLights>(lights.gameObject, "lowEnergy", Indicator("LowEnergyLight", lights, 0.5f, 0, 0),
                    "batteryHeat", Indicator("BatteryHeatLight", lights, 0.7f, 0, 0), "componentWarnings", warnings),
                "camera", proxyCam);
        }

        static void BuildPower(Transform s)
        {
            var go = Go("PowerManager", s, 0, 0.3f, -2.5f);
            // Three battery slots 0.5 apart, at x -0.5, 0 and 0.5.
            var slots = new ItemSlot[3];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = BatterySlot($"BatterySlot{i + 1}", go.transform, -0.5f + 0.5f * i, 0, 0);
            }
            // initialBatteryCount 3 matches the three slots, and the battery template goes under
            // Prefabs; dash must already be set, so this follows BuildDashboard.
            power = Add<AirshipPowerManager>(go, "filterDirt", Add<Dirtyable>(Go("Filter", go.transform, 0.9f), "secondsToFullyDirty", 120f),
                "initialBatteryCount", 3, "batteryPrefab", BatteryObject("Battery", Prefabs, V(0, 500, 0), 0.5f), "lowPowerThreshold", 100f,
                "dashboard", dash, "heatAlarm", Speaker(Go("HeatAlarm", go.transform), "heat_alarm"));
        }

        static void BuildSolar(Transform s)
        {
            // Output falls to a quarter in full shade, and the dirt curve runs from 1 at 0 to 0.2
            // at 1.
            var panel = Part<SolarPanel>("SolarPanel", solar, V(1.5f, 0.1f, 1.5f), V(0, 0.3f, 0.9f), "peakOutputRate", 4f,
                "fullShadeOutputMultiplier", 0.25f, "shadeSpherCastRadius", 0.1f, "dirtyOutputMultiplier", Curve(0, 1, 1, 0.2f));
            var points = new Transform[4];
            for (int i = 0; i < points.Length; i++)
            {
                // Four test points 0.3 above the panel, inside its 1.5 square: i = 0 and 1 at z
                // -0.5, i = 2 and 3 at z 0.5, with x alternating -0.5 and 0.5.
                points[i] = Go($"ShadeTest{i + 1}", panel.transform, i % 2 == 0 ? -0.5f : 0.5f, 0.3f, i < 2 ? -0.5f : 0.5f).transform;
            }
            // Unit vector pointing opposite to the direction that Euler(80, 30, 0) faces.
            Vector3 towardSun = -(Quaternion.Euler(80, 30, 0) * Vector3.forward);
            // A 0.5 cube centred one unit from the first test point along towardSun, so a cast
            // from that point in that direction meets it.
            Block("Shade", panel.transform, points[0].localPosition + towardSun, V(0.5f, 0.5f, 0.5f), "shade");
            Set(panel, "shadeTestPoints", points, "dirtyable", Add<Dirtyable>(panel.gameObject, "secondsToFullyDirty", 60f));
            Add<SolarPanelEffects>(panel.gameObject, "panel", panel, "outputUiBar", solarBar);
            // At y 6.75, above the envelope's top face at 6.6.
            Slot("SolarSlot", s, V(0, 6.75f, 0), solar, panel.gameObject);
        }

        /// <summary>
        /// Each slot gets a 0.5 cube collider, the part template as itemPrefab, and the shared
        /// dash, power and shipBody.
        /// </summary>
        static AirshipComponentSlot Slot(string name, Transform s, Vector3 pos, ItemCategory category, GameObject prefab)
        {
            var go = Go(name, s, pos);
            return Add<AirshipComponentSlot>(go, "category", category, "collider", Box(go, 0.5f, 0.5f, 0.5f), "itemPrefab", prefab,
                "Dashboard", dash, "PowerManager", power, "ShipRigidbody", shipBody, "InteractMessage", "Install");
        }

        // A part prefab: an item with a body, kept under Prefabs, with a Repair button (InteractiveButton -> Repair).
        static T Part<T>(string name, ItemCategory category, Vector3 size, Vector3 repairAt, params object[] fields) where T : AirshipComponent
        {
            // Templates sit at y 500 on the ignore-player layer, with material and icon named
            // after the lowercased part name: "LiftUnit" gives "liftunit" and "liftunit_icon".
            var go = Go(name, Prefabs, 0, 500, 0);
            go.layer = IgnorePlayerLayer;
            Box(go, size);
            Look(go, name.ToLowerInvariant());
            var part = Add<T>(go, "rigidbody", Add<Rigidbody>(go, "mass", 5f), "Data", Data(category, name, name.ToLowerInvariant() + "_icon"), "CanBeDamaged", true);
            // Caller fields are applied after the common ones, so they can override rigidbody,
            // Data or CanBeDamaged.
            Set(part, fields);
            Pushbutton("Repair", go.transform, repairAt, "Repair " + name, part.Repair);
            return part;
        }

        static PropulsionUnit Engine(string name, float side)
        {
            // side is -1 for the left engine and 1 for the right, so the repair button lands at
            // local x 0.6 and -0.6, facing the hull centre from slots at x -2.5 and 2.5. The gear
            // curve maps 0..1 onto itself.
            var unit = Part<PropulsionUnit>(name, engine, V(0.8f, 0.8f, 1.2f), V(-side * 0.6f, 0.6f, 0), "force", 150f, "spinUpTime", 4f, "spinDownTime", 2f,
                "energyConsumptionCurve", Curve(0, 0.2f, 1, 1.5f), "gearCurve", Curve(0, 0, 1, 1));
            var go = unit.gameObject;
            var body = Go("EngineBody", go.transform);
            // The propeller is a child of EngineBody, 0.7 back; the animation component is given
            // both transforms and the Smoke object as damagedRoot.
            var propeller = Go("Propeller", body.transform, 0, 0, -0.7f);
            Look(propeller, "propeller");
            var smoke = Go("Smoke", go.transform, 0, 0.5f, 0);
            Add<ParticleSystem>(smoke);
            Add<PropulsionUnitAnimation>(go, "engine", unit, "damagedRoot", smoke, "engineRoot", body.transform, "propellorRoot", propeller.transform,
                "audio", Speaker(go, "engine_loop", true), "engineRotationNoise", new PerlinDirection(), "propellorMaximumRotationSpeed", 1000f);
            Add<Degradation>(go, "component", unit, "minutesTillDamaged", 0.5f);
            return unit;
        }
    }
}
