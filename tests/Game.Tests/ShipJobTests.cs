/*
 * Exercises the airship jobs in the main scene. ShipTest adds path-based helpers on top of
 * SceneTest: reaching components, parsing dashboard labels as numbers, reading lights, and
 * scripted boarding, sitting, clicking and lever drags that all go through Do. Each test builds
 * the scene itself and usually sits at the dashboard. It works the controls by typed commands and
 * then compares readouts, lights, sounds and physics with expected values.
 */
using System.Globalization;
using System.Linq;
using Airship;
using Airship.Dashboard;
using Play;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public abstract class ShipTest : SceneTest
    {
        protected static AirshipPowerManager Power => At<AirshipPowerManager>("PowerManager");

        protected static T At<T>(string path) => CommandReader.Find(path).GetComponent<T>();

        /// <summary>
        /// Parses with the invariant culture, so a label such as 150.00 reads the same on any
        /// machine; text that is not a number throws and fails the test.
        /// </summary>
        protected static float Read(string text) => float.Parse(At<TextMeshProUGUI>(text).text, CultureInfo.InvariantCulture);

        protected static bool Lit(string light) => At<Light>(light).enabled;

        protected static float ShipY => At<Rigidbody>("Ship").position.y;

        /// <summary>
        /// Walks forward 0.8 seconds, then climbs the ladder. Sit relies on this to reach the seat,
        /// so the order of these commands matters.
        /// </summary>
        protected static string Board() => Do("wait 0.5", "axis Vertical 1", "wait 0.8", "axis Vertical 0", "aim Ladder", "press Interact", "wait 0.3");

        protected static string Sit() => Board() + Do("aim Seat", "press Interact", "wait 0.2");

        protected static string Click(string name) => Do($"point {name}", "click", "unclick");

        /// <summary>
        /// Presses on the handle, moves the pointer dy up from it and releases after 0.1 seconds,
        /// so the lever follows the drag; dy is pasted into the command text as written.
        /// </summary>
        protected static void Lever(string name, string dy) => Do($"point {name}Handle", "click", $"point {name}Handle 0 {dy} 0", "wait 0.1", "unclick");
    }

    /// <summary>
    /// With no constructor of its own, the scene is built by each test, which lets Job31 rebuild it
    /// on every loop pass.
    /// </summary>
    public class ShipJobTests : ShipTest
    {
        [Fact]
        public void Job08_ShipPowerShowsEnergyLowLightAndHeatAlarm()
        {
            MainScene();
            Sit();
            Click("LightSwitch");
            string screen = Do("wait 1", "show");
            // Capacity and the 0.50 load with only the light on are fixed text; stored energy and
            // supply vary, so they are parsed and checked in ranges.
            Assert.Contains("EnergyCapacity: 300.00", screen);
            Assert.Contains("EnergyLoad: 0.50", screen);
            Assert.InRange(Read("EnergyStored"), 150, 160);
            Assert.InRange(Read("EnergySupply"), 3, 3.3);
            Assert.False(Lit("LowEnergyLight"));
            // Drawing 80 from 150 to 160 leaves 70 to 80 stored, low enough to light the lamp.
            Power.RemoveEnergy(80);
            Assert.True(Lit("LowEnergyLight"));
            var battery = At<Battery>("BatterySlot1/Battery");
            // Moving energy in and out heats it just past its warning.
            while (!battery.HeatWarning)
            {
                // Each pair moves 2 units without changing the stored amount; the alarm sound is
                // counted once however many passes it takes.
                battery.RemoveEnergy(1);
                battery.AddEnergy(1);
            }
            Assert.Equal(1, Count("[sound] heat_alarm"));
            Assert.True(Lit("BatteryHeatLight") && At<AudioSource>("HeatAlarm").loop);
            // Standing with Q and taking the hot battery out of its slot turns off both the light
            // and the looping alarm.
            Do("press Q", "wait 0.1", "aim BatterySlot1/Battery", "press Interact");
            Assert.False(Lit("BatteryHeatLight") || At<AudioSource>("HeatAlarm").loop);
        }

        [Fact]
        public void Job09_SittingFreezesLookAndHidesHudUntilStandKey()
        {
            MainScene();
            Sit();
            string screen = Do("show");
            Assert.Contains("cursor: None", screen);
            Assert.DoesNotContain("JumpJetBar", screen);
            Assert.False(At<PlayerMovement>("Player").PlayerControlled);
            Assert.True(Vector3.Distance(At<Transform>("SeatHead").position, At<Transform>("ProxyCamera").position) < 0.2f);
            float yaw = At<Transform>("Player").eulerAngles.y;
            // Mouse movement while seated leaves the yaw untouched; after Q the same movement
            // turns the player.
            Do("axis Mouse X 1", "wait 0.2", "axis Mouse X 0");
            Assert.Equal(yaw, At<Transform>("Player").eulerAngles.y);
            screen = Do("press Q", "show");
            Assert.Contains("cursor: Locked", screen);
            Assert.Contains("JumpJetBar", screen);
            Assert.True(At<PlayerMovement>("Player").PlayerControlled);
            Do("axis Mouse X 1", "wait 0.2", "axis Mouse X 0");
            Assert.NotEqual(yaw, At<Transform>("Player").eulerAngles.y);
        }

        [Fact]
        public void Job10_DashboardSwitchLeverAndButtonFollowTheMouse()
        {
            MainScene();
            Sit();
            Click("IgnitionLift");
            // The switch state and its animator flag must flip together on each click.
            Assert.True(At<Switch>("IgnitionLift").IsOn && At<Animator>("IgnitionLift").GetBool("IsOn"));
            Click("IgnitionLift");
            Assert.False(At<Switch>("IgnitionLift").IsOn || At<Animator>("IgnitionLift").GetBool("IsOn"));
            var throttle = At<Lever>("Throttle");
            Lever("Throttle", "0.1");
            float value = throttle.NormalizedValue;
            Assert.InRange(value, 0.6f, 0.9f);
            // The handle tilts 60 degrees over the full range: a value of 0.75 puts it at 360 - 45
            // = 315 degrees.
            Assert.Equal(360 - 60 * value, At<Transform>("ThrottleHandle").localEulerAngles.x, 1);
            // Moving the pointer without pressing leaves the lever alone, and a drag down 0.3
            // clamps it at 0.
            Do("point ThrottleHandle 0 -0.3 0", "wait 0.1");
            Assert.Equal(value, throttle.NormalizedValue);
            Lever("Throttle", "-0.3");
            Assert.Equal(0, throttle.NormalizedValue);
            Click("HornButton");
            Assert.Equal(1, At<Animator>("HornButton").triggers["Press"]);
        }

        [Fact]
        public void Job11_LiftUnitLiftsDrawsAndRestartsWhenEnergyReturns()
        {
            MainScene();
            Sit();
            Click("IgnitionLift");
            string screen = Do("wait 20", "show");
            var lift = At<LiftUnit>("LiftUnit");
            var exhaust = At<ParticleSystem>("LiftUnit/Exhaust1");
            Assert.True(lift.IsRunning && exhaust.isPlaying);
            // With the lift alone running the load reads 1.50, and after 20 seconds the ship
            // hovers between 10 and 11.
            Assert.Contains("EnergyLoad: 1.50", screen);
            Assert.InRange(ShipY, 10, 11);
            Do("press Q", "wait 0.1");
            // Taking out all three batteries stops the lift with a single power-off sound.
            for (int i = 1; i <= 3; i++)
            {
                Do($"aim BatterySlot{i}/Battery", "press Interact");
            }
            Assert.Equal(1, Count("[sound] lift_power_off"));
            Assert.False(lift.IsRunning || exhaust.isPlaying);
            // After 15 seconds, refitting one battery does not restart the lift; the second one
            // does.
            Do("wait 15", "aim BatterySlot1", "press Interact", "wait 0.1");
            Assert.False(lift.IsRunning);
            Do("aim BatterySlot2", "press Interact", "wait 0.1");
            Assert.True(lift.IsRunning && exhaust.isPlaying);
        }

        [Fact]
        public void Job12_AirPumpRaisesRestAltitudeToItsMaximumAndLowersIt()
        {
            MainScene();
            Sit();
            Assert.Equal(5, Read("RestAltitude"));
            Click("IgnitionLift");
            Lever("Lifting", "0.3");
            // Twelve seconds of raising reach the 50 limit, and the rest altitude stops there.
            Do("wait 12");
            Assert.Equal(50, Read("RestAltitude"));
            Assert.Equal(50, Read("MaxAltitude"));
            Lever("Lifting", "-0.3");
            Do("wait 2");
            Assert.InRange(Read("RestAltitude"), 35, 45);
            Click("IgnitionLift");
            Do("wait 20");
            // With the lift off for 20 seconds the ship settles at the rest altitude, within 1.
            Assert.Equal(Read("RestAltitude"), ShipY, 1f);
        }

        [Fact]
        public void Job13_EnginesPushSteerAndSpinDown()
        {
            MainScene();
            Sit();
            Click("IgnitionPropulsion");
            // Ignition logs one engine sound per engine, yet before the throttle moves the left
            // engine's audio is not playing.
            Assert.Equal(2, Count("[sound] engine_loop"));
            Do("wait 0.5");
            Assert.False(At<AudioSource>("LeftEngine").isPlaying);
            Lever("Throttle", "0.3");
            var left = At<PropulsionUnit>("LeftEngine");
            var right = At<PropulsionUnit>("RightEngine");
            var propeller = At<Transform>("LeftEngine/EngineBody/Propeller");
            float angle = propeller.localEulerAngles.z;
            Do("wait 4");
            Assert.Equal(1, left.Power);
            Assert.True(At<AudioSource>("LeftEngine").isPlaying);
            Assert.NotEqual(angle, propeller.localEulerAngles.z);
            Assert.True(At<Rigidbody>("Ship").velocity.z > 2);
            // A steering drag of 0.5 cuts the right engine to nothing while the left stays at
            // full. The ship turns to a yaw between 10 and 90 and the rudder sits at 335 degrees.
            Lever("Steering", "0.5");
            Do("wait 2");
            Assert.Equal(0, right.ThrottledPower);
            Assert.Equal(1, left.ThrottledPower);
            Assert.InRange(At<Transform>("Ship").eulerAngles.y, 10, 90);
            Assert.Equal(335, At<Transform>("RudderFin").localEulerAngles.y, 1);
            Click("IgnitionPropulsion");
            // After switching off, 2.5 seconds is enough for power to spin down to 0 and for the
            // audio to stop.
            Do("wait 2.5");
            Assert.Equal(0, left.Power);
            Assert.False(At<AudioSource>("LeftEngine").isPlaying);
        }

        [Fact]
        public void Job14_HeadlightShinesOnlyWhileRunningOnPower()
        {
            MainScene();
            Sit();
            var beam = At<Light>("Headlight/Beam");
            Assert.False(beam.enabled);
            Click("LightSwitch");
            Assert.True(beam.enabled);
            // With the energy gone the beam goes out within 0.1 seconds, and switching off and on
            // again does not relight it.
            Power.RemoveEnergy(999);
            Do("wait 0.1");
            Assert.False(beam.enabled);
            Click("LightSwitch");
            Click("LightSwitch");
            Assert.False(beam.enabled);
        }

        [Fact]
        public void Job15_HornButtonSoundsTheHorn()
        {
            MainScene();
            Sit();
            Assert.Contains("[sound] horn", Click("HornButton"));
        }

        [Fact]
        public void Job16_SolarPanelOutputFallsWithShadeAndDirt()
        {
            MainScene();
            Do("wait 1");
            var bar = At<Image>("SolarBar");
            Assert.InRange(bar.fillAmount, 0.79f, 0.81f);
            // Output is four times the bar's fill, so 0.8 reads as 3.2, inside the 3.1 to 3.3
            // supply range. A minute later shade and dirt leave the bar near 0.16.
            Assert.Equal(4 * bar.fillAmount, At<SolarPanel>("SolarPanel").CurrentOutput, 2);
            Assert.InRange(Read("EnergySupply"), 3.1f, 3.3f);
            Do("wait 60");
            Assert.InRange(bar.fillAmount, 0.15f, 0.17f);
        }

        [Fact]
        public void Job17_EngineWearsUntilDamagedAndItsRepairButtonClearsIt()
        {
            MainScene();
            Sit();
            Lever("Throttle", "0.3");
            Click("IgnitionPropulsion");
            var engines = new[] { At<PropulsionUnit>("LeftEngine"), At<PropulsionUnit>("RightEngine") };
            // Polls for at most 150 × 0.2 = 30 seconds for wear to damage an engine; the First
            // calls below throw unless one engine is damaged and another is not.
            for (int i = 0; i < 150 && !engines.Any(e => e.IsDamaged); i++)
            {
                Do("wait 0.2");
            }
            var bad = engines.First(e => e.IsDamaged);
            var good = engines.First(e => !e.IsDamaged);
            Assert.True(Lit("EngineWarning"));
            Assert.True(bad.transform.Find("Smoke").gameObject.activeSelf);
            // The damaged engine gives 0.75 of the good one's throttled power for 1.5 times its
            // consumption rate.
            Assert.Equal(0.75f * good.ThrottledPower, bad.ThrottledPower, 3);
            Assert.Equal(1.5f * good.energyConsumptionRate, bad.energyConsumptionRate, 3);
            Click("IgnitionPropulsion");
            // The repair is done standing, with the ignition off, through the damaged engine's
            // Repair child; it clears the damage, the warning and the smoke.
            Do("press Q", "wait 0.1", $"aim {bad.name}/Repair", "press Interact");
            Assert.False(bad.IsDamaged || Lit("EngineWarning"));
            Assert.False(bad.transform.Find("Smoke").gameObject.activeSelf);
        }

        [Fact]
        public void Job18_PillarHitOnTheBalloonLeaksUntilPatched()
        {
            MainScene();
            Sit();
            Lever("Throttle", "0.3");
            Click("IgnitionPropulsion");
            Do("wait 14");
            // After 14 seconds at throttle the ship has struck the pillar and one leak is logged;
            // the rest altitude then falls about 1 per second.
            Assert.Equal(1, Count("Leak spawned and init"));
            float rest = Read("RestAltitude");
            Do("wait 2");
            Assert.Equal(rest - 2, Read("RestAltitude"), 1);
            Do("press Q", "axis Vertical 1", "wait 1", "axis Vertical 0", "aim LeakValve", "press Interact", "wait 0.1");
            // Interacting with LeakValve removes the spawned leak, after which the rest altitude
            // holds exactly.
            Assert.Null(Host.Find("AirLeak(Clone)"));
            rest = Read("RestAltitude");
            Do("wait 2");
            Assert.Equal(rest, Read("RestAltitude"));
        }

        [Fact]
        public void Job19_NavigationShowsTheFlightAndIsSkewedUntilRepaired()
        {
            MainScene();
            Do("wait 1");
            var ship = At<Rigidbody>("Ship");
            Assert.Equal(ship.position.y, Read("NavAltitude"), 2);
            // Height reads 0.6 below the altitude, and the GPS line comes from the ship's start
            // position.
            Assert.Equal(ship.position.y - 0.6f, Read("NavHeight"), 2);
            Assert.Equal(ship.transform.eulerAngles.y, Read("NavHeading"), 2);
            Assert.Equal("22°29'17\" S 127°00'00\" E", At<TextMeshProUGUI>("NavGPS").text);
            // The ship's Health fires OnDeath (job 31 crashes for real).
            At<Health>("Ship").Die();
            Do("wait 0.1");
            // Once the Health has died, the altitude reading is skewed 5 to 20 above the true
            // height and the GPS text changes; the NavRepair interaction brings altitude back in
            // line.
            Assert.InRange(Read("NavAltitude") - ship.position.y, 5, 20);
            Assert.NotEqual("22°29'17\" S 127°00'00\" E", At<TextMeshProUGUI>("NavGPS").text);
            Board();
            Do("axis Vertical 1", "wait 0.6", "axis Vertical 0", "aim NavRepair", "press Interact", "wait 0.1");
            Assert.Equal(ship.position.y, Read("NavAltitude"), 2);
        }

        [Fact]
        public void Job20_StabiliserRightsTheTiltedShip()
        {
            MainScene();
            var ship = At<Transform>("Ship");
            // The ship starts tilted 10 degrees from upright and is within 1 degree after 3
            // seconds.
            Assert.Equal(10, Vector3.Angle(ship.up, Vector3.up), 1);
            Do("wait 3");
            Assert.True(Vector3.Angle(ship.up, Vector3.up) < 1);
        }

        [Fact]
        public void Job21_WindPushesTheShipMoreHigherUpTurnsTheVaneAndShowsInDebug()
        {
            MainScene();
            var wind = At<Wind>("Wind");
            var ship = At<Rigidbody>("Ship");
            string screen = Do("wait 6", "press F3", "show");
            Assert.Contains($"Wind Direction: {wind.CurrentWindDirection}", screen);
            var torque = wind.CurrentTorque;
            // Turbulence turns about its own axis, not always the diagonal.
            Assert.False(Mathf.Approximately(torque.x, torque.y) && Mathf.Approximately(torque.y, torque.z));
            // The vane arrow must point along the wind within 1 degree, and the ship's horizontal
            // drift must lie within 30 degrees of the wind's horizontal part.
            Assert.True(Vector3.Angle(At<Transform>("VaneArrow").forward, wind.CurrentWindDirection) < 1);
            var drift = Vector3.ProjectOnPlane(ship.velocity, Vector3.up);
            Assert.True(Vector3.Angle(drift, Vector3.ProjectOnPlane(wind.CurrentWindDirection, Vector3.up)) < 30);
            Sit();
            Click("IgnitionLift");
            Lever("Lifting", "0.3");
            Do("wait 10");
            Click("IgnitionLift");
            Do("wait 6");
            // After 10 seconds of lifting and switching off, the horizontal speed must beat three
            // times the drift measured at the start.
            Assert.True(Vector3.ProjectOnPlane(ship.velocity, Vector3.up).magnitude > 3 * drift.magnitude);
        }

        [Fact]
        public void Job31_HardHitKillsTheShipsHealth()
        {
            foreach (bool breaks in new[] { true, false })
            {
                // SceneTest resets Host once per test, so each pass resets it again before
                // rebuilding.
                Host.Reset();
                MainScene();
                // Kit.Set writes the named field on the ship's Health before the run.
                Kit.Set(At<Health>("Ship"), "breaksOnCollision", breaks);
                Sit();
                Assert.Equal(ShipY, Read("NavAltitude"), 2);
                Lever("Throttle", "0.3");
                Click("IgnitionPropulsion");
                Do("wait 14");
                // Only a Health that breaks on collision dies of the hit.
                Assert.InRange(Read("NavAltitude") - ShipY, breaks ? 5 : -0.01f, breaks ? 20 : 0.01f);
            }
        }
    }
}
