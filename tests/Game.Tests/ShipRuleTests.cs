/*
 * Checks finer ship rules in the main scene with ShipTest's helpers. They cover the threshold on
 * power draws after emptying, the heat alarm over several batteries, damage counting per category
 * and the air pump's draw at its maximum. They also cover per-side steering throttle, one-time
 * damage multipliers, a hard landing without a leak and GPS text formatting.
 */
using Airship;
using Airship.Dashboard;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShipRuleTests : ShipTest
    {
        [Fact]
        public void EmergencyRefusesDrawsUntilEnergyIsBackAtTheThreshold()
        {
            MainScene();
            Do("wait 1");
            Power.RemoveEnergy(60);
            Assert.True(Lit("LowEnergyLight"));
            // Below the low-energy level, draws are still allowed; they are refused only after the
            // store has been emptied.
            Assert.True(Power.TryRemoveEnergy(1));
            Power.RemoveEnergy(999);
            Do("wait 20");
            // Twenty seconds of supply refill 10 to 90 units, yet draws stay refused until the
            // store is topped up to exactly 100, for example 40 plus 60.
            Assert.InRange(Power.TotalEnergy, 10, 90);
            Assert.False(Power.HasEnergy || Power.TryRemoveEnergy(1));
            Assert.True(Lit("LowEnergyLight"));
            Power.AddEnergy(100 - Power.TotalEnergy);
            Assert.False(Lit("LowEnergyLight"));
            Assert.True(Power.HasEnergy && Power.TryRemoveEnergy(1));
        }

        [Fact]
        public void HeatAlarmStaysOnWhileAnyFittedBatteryIsHot()
        {
            MainScene();
            Board();
            foreach (var slot in new[] { "BatterySlot1/Battery", "BatterySlot2/Battery" })
            {
                var battery = At<Battery>(slot);
                while (!battery.HeatWarning)
                {
                    battery.RemoveEnergy(1);
                    battery.AddEnergy(1);
                }
            }
            // Two hot batteries sound the alarm once. Light and loop stay on until both batteries
            // are out, and fitting a hot one back relights the lamp.
            Assert.Equal(1, Count("[sound] heat_alarm"));
            Do("aim BatterySlot1/Battery", "press Interact");
            Assert.True(Lit("BatteryHeatLight") && At<AudioSource>("HeatAlarm").loop);
            Do("aim BatterySlot2/Battery", "press Interact");
            Assert.False(Lit("BatteryHeatLight") || At<AudioSource>("HeatAlarm").loop);
            Do("aim BatterySlot1", "press Interact");
            Assert.True(Lit("BatteryHeatLight"));
        }

        [Fact]
        public void DamageControlCountsDamagedPartsPerCategory()
        {
            MainScene();
            Do("wait 0.5");
            var left = At<PropulsionUnit>("LeftEngine");
            var right = At<PropulsionUnit>("RightEngine");
            // Starting from a repaired left engine, the warning stays lit while either engine is
            // damaged and never touches the lift warning.
            left.Repair();
            left.Damage();
            Assert.True(Lit("EngineWarning"));
            right.Damage();
            left.Repair();
            Assert.True(Lit("EngineWarning"));
            Assert.False(Lit("LiftWarning"));
            right.Repair();
            Assert.False(Lit("EngineWarning"));
        }

        [Fact]
        public void AirPumpStopsDrawingAtItsMaximumAndDrawsAgainWhenRaisingResumes()
        {
            MainScene();
            Sit();
            Click("IgnitionLift");
            Lever("Lifting", "0.3");
            Do("wait 12");
            var pump = At<AirPump>("AirPump");
            // At the 50 maximum the pump draws nothing. Calling ModRestingAltitude with -5 and 50
            // lowers the rest altitude, so within 0.1 seconds the pump draws 1 again and climbs
            // back to 45.4 to 46.
            Assert.Equal(0, pump.energyConsumptionRate);
            At<Balloon>("Ship").ModRestingAltitude(-5, 50);
            Do("wait 0.1");
            Assert.Equal(1, pump.energyConsumptionRate);
            Assert.InRange(Read("RestAltitude"), 45.4f, 46);
        }

        [Fact]
        public void SteeringLeftThrottlesBackOnlyTheLeftEngine()
        {
            MainScene();
            Sit();
            Lever("Throttle", "0.3");
            Click("IgnitionPropulsion");
            Lever("Steering", "-0.1");
            Do("wait 4");
            float steering = At<Lever>("Steering").NormalizedValue;
            Assert.InRange(steering, 0.1f, 0.4f);
            // Steering left of centre throttles only the left engine, to twice the lever value
            // (0.6 for 0.3), and turns the ship to a yaw above 270.
            Assert.Equal(2 * steering, At<PropulsionUnit>("LeftEngine").ThrottledPower, 3);
            Assert.Equal(1, At<PropulsionUnit>("RightEngine").ThrottledPower);
            Assert.True(At<Transform>("Ship").eulerAngles.y > 270);
            // Refitted into the left slot while steering, the right engine is throttled back as a left one.
            Do("press Q", "wait 0.1", "aim RightEngine", "press Interact", "aim LeftEngine", "press Interact", "aim LeftEngineSlot", "press Interact", "wait 4");
            // The side follows the slot, not the engine: RightEngine fitted in LeftEngineSlot is
            // throttled as the left one.
            Assert.Equal(2 * steering, At<PropulsionUnit>("LeftEngineSlot/RightEngine").ThrottledPower, 3);
        }

        [Fact]
        public void DamagedEngineMultipliersApplyOnceAndRepairUndoesThem()
        {
            MainScene();
            Sit();
            Lever("Throttle", "0.3");
            Click("IgnitionPropulsion");
            Do("wait 4");
            var left = At<PropulsionUnit>("LeftEngine");
            left.Damage();
            left.Damage();
            // A second Damage only logs. Power and consumption stay at 0.75 and 1.5 × 1.5 = 2.25
            // through both lever drags, and Repair restores 1 and 1.5.
            Assert.Equal(1, Count("Tried to damage and already damaged component"));
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(0.75f, left.ThrottledPower, 3);
                Assert.Equal(2.25f, left.energyConsumptionRate, 3);
                Lever("Throttle", "0.3");
            }
            left.Repair();
            Assert.Equal(1, left.ThrottledPower);
            Assert.Equal(1.5f, left.energyConsumptionRate);
        }

        [Fact]
        public void HardLandingBelowTheBalloonRootLeaksNothing()
        {
            MainScene();
            Sit();
            Click("IgnitionLift");
            Lever("Lifting", "0.3");
            Do("wait 4");
            Lever("Lifting", "-0.3");
            Do("wait 8");
            // The skewed altitude reading shows the landing killed the ship's Health, yet no leak
            // was logged.
            Assert.InRange(Read("NavAltitude") - ShipY, 5, 20);
            Assert.Equal(0, Count("Leak spawned"));
        }

        [Fact]
        public void GpsRoundsToWholeSecondsWithHemisphereLetters()
        {
            var coordinates = ScriptableObject.CreateInstance<CoordinateSystem>();
            // One degree spans 1000 world units from 22°30' S 127° E at the origin: z 23000 moves
            // 23 degrees north, and x -128000 moves 128 degrees west.
            Assert.Equal("22°30'00\" S 127°00'00\" E", coordinates.WorldPositionToGPS(Vector3.zero));
            Assert.Equal("0°30'00\" N 1°00'00\" W", coordinates.WorldPositionToGPS(new Vector3(-128000, 0, 23000)));
            // z 24499.9 gives 1.9999 degrees north, whose seconds round to 60 and carry into
            // 2°00'00".
            Assert.Equal("2°00'00\" N 127°00'00\" E", coordinates.WorldPositionToGPS(new Vector3(0, 0, 24499.9f)));
        }
    }
}
