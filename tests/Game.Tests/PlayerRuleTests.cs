/*
 * Checks the player-side rules of the main scene: battery energy and heat, the power manager's
 * split over slotted batteries, inventory scrolling and dropping, slot categories, breathing, the
 * two-press quit and the no-repeat random pick. Each test starts from the scene the constructor
 * builds and drives it with typed commands through Do. It then reads components by object name and
 * asserts on their state or on printed log lines.
 */
using System.Collections.Generic;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerRuleTests : SceneTest
    {
        /// <summary>
        /// Runs after the base constructor has reset Host, so every test gets a freshly built main
        /// scene.
        /// </summary>
        public PlayerRuleTests() => MainScene();

        static Battery Cell(int i) => CommandReader.Find($"BatterySlot{i}/Battery").GetComponent<Battery>();

        [Fact]
        public void Battery_WarnsAbove90PercentHeatAndOverheatsForGood()
        {
            var b = Get<Battery>("SpareBattery");
            b.RemoveEnergy(10);
            // Heat divided by its percentage gives the heat at 100 percent. The next draw puts the
            // energy moved 0.5 under 90 percent of that, and the add of 1 lifts it 0.5 over: with
            // a limit of 100, 10 + 79.5 = 89.5, then 90.5.
            float limit = b.Heat / b.HeatPercent;
            b.RemoveEnergy(0.9f * limit - 10.5f);
            Assert.False(b.HeatWarning);
            b.AddEnergy(1);
            Assert.True(b.HeatWarning);
            // The warning lapses after a second of waiting although heat stays above 90 percent,
            // and the next add raises it again.
            Do("wait 1");
            Assert.False(b.HeatWarning);
            b.AddEnergy(1);
            Assert.True(b.HeatWarning);
            // Count matches substrings, so this also proves no sound line yet; pushing in another
            // 10 percent of the limit passes 100 percent and overheats exactly once.
            Assert.Equal(0, Count("battery_overheat"));
            b.AddEnergy(0.1f * limit);
            Assert.Equal(1, Count("[sound] battery_overheat"));
            Assert.False(b.HeatWarning);
            Assert.False(b.CanBeCharged);
            // Once overheated the battery takes no charge, and after waiting it ends with neither
            // energy nor capacity.
            b.AddEnergy(50);
            Do("wait 100");
            Assert.Equal(0, b.Energy);
            Assert.Equal(0, b.EnergyCapacity);
        }

        // Draws must leave some energy; heat counts only energy moved; carrying cools on drop.
        [Fact]
        public void Battery_EnergyAndHeatRules()
        {
            var b = Get<Battery>("SpareBattery");
            // The asserted numbers imply a full charge of 100: drawing all of it or the remaining
            // 70 fails, while 30 succeeds. The add of 50 fits only 30, so heat is 30 + 30 = 60.
            Assert.False(b.TryRemoveEnergy(100));
            Assert.True(b.TryRemoveEnergy(30));
            Assert.False(b.TryRemoveEnergy(70));
            Assert.Equal(70, b.Energy, 3);
            b.AddEnergy(50);
            Assert.True(b.IsFullyCharged);
            Assert.Equal(60, b.Heat, 3);
            Do("aim SpareBattery", "press Interact", "wait 10", "press Fire2");
            // Falling from 60 to 50 over the 10 seconds carried is about one unit of heat per
            // second.
            Assert.Equal(50, b.Heat, 0.2);
        }

        [Fact]
        public void PowerManager_ChargesOnlyBatteriesThatCanTakeItAndDrawsFromAll()
        {
            Do("wait 1");
            var pm = Get<PowerManager>("PowerManager");
            // Cell 1 is filled so it takes nothing, and the 20 added splits 10 and 10 over cells 2
            // and 3. The 30 drawn then takes 10 from each of the three, which returns cell 2 to
            // its start.
            Cell(1).AddEnergy(100);
            float e2 = Cell(2).Energy, e3 = Cell(3).Energy;
            pm.AddEnergy(20);
            Assert.Equal(e2 + 10, Cell(2).Energy, 3);
            Assert.Equal(e3 + 10, Cell(3).Energy, 3);
            pm.RemoveEnergy(30);
            Assert.Equal(90, Cell(1).Energy, 3);
            Assert.Equal(e2, Cell(2).Energy, 3);
            Assert.Equal(90 + e2 + e3, pm.TotalEnergy, 3);
            // Turned off, the manager neither stores what is added nor allows a draw.
            pm.TurnOff();
            pm.AddEnergy(30);
            Assert.False(pm.TryRemoveEnergy(30));
            Assert.Equal(90 + e2 + e3, pm.TotalEnergy, 3);
        }

        // One step per scroll delay, wrap-around both ways, a drop selects the first item.
        [Fact]
        public void Inventory_ScrollWrapsAndDropSelectsFirst()
        {
            Do("aim SpareBattery", "press Interact", "aim FuelCan", "press Interact", "aim Wrench", "press Interact");
            var inv = Get<Inventory>("Player");
            // Stepping back from SpareBattery wraps to Wrench, and stepping forward from Wrench
            // wraps back. The 0.3 second waits keep the scrolls apart.
            Do("axis Mouse ScrollWheel -1", "wait 0.1", "axis Mouse ScrollWheel 0");
            Assert.Equal("Wrench", inv.ActiveItem.name);
            Do("wait 0.3", "axis Mouse ScrollWheel 1", "wait 0.1", "axis Mouse ScrollWheel 0");
            Assert.Equal("SpareBattery", inv.ActiveItem.name);
            // The short scroll still selects Wrench, which Fire2 drops; SpareBattery in slot 1
            // then becomes active.
            Do("wait 0.3", "axis Mouse ScrollWheel -1", "wait 0.02", "axis Mouse ScrollWheel 0", "press Fire2");
            Assert.Equal("SpareBattery", inv.ActiveItem.name);
            string s = Do("show");
            Assert.Contains("Slot1Selected", s);
            Assert.DoesNotContain("Slot3Selected", s);
            Do("press Fire2", "press Fire2");
            Assert.False(inv.HasActiveItem);
            Assert.DoesNotContain("Selected", Do("press Fire2", "show"));
        }

        [Fact]
        public void ItemSlot_TakesOnlyItsCategoryWhileEmpty()
        {
            Do("wait 1");
            var slot = Get<ItemSlot>("DemoSlot");
            Assert.False(slot.TryPutItemInSlot(Get<Item>("FuelCan")));
            Assert.True(slot.IsEmpty);
            Assert.True(slot.TryPutItemInSlot(Get<Item>("SpareBattery")));
            // The slot now holds a battery, so a second one is refused and stays in its own slot.
            Assert.False(slot.TryPutItemInSlot(Cell(1)));
            Assert.Equal("BatterySlot1", Cell(1).transform.parent.name);
            Assert.Contains("InteractText: Pick Up", Do("aim DemoSlot", "show"));
        }

        [Fact]
        public void Breathing_DrainsByAltitudeAndCleanAirRefillsUpToDuration()
        {
            var air = Get<Breathing>("Player");
            var move = Get<PlayerMovement>("Player");
            move.Teleport(new Vector3(-50, 200, -50));
            Do("wait 1");
            // At altitude 200 one second costs 1.1 seconds of air; in clean air the full 120
            // returns.
            Assert.Equal(118.9, air.timeLeft, 0.05);
            move.Teleport(new Vector3(15, 0, -10));
            Do("wait 1");
            Assert.Equal(120, air.timeLeft);
            Assert.Equal(1, air.volumeCount);

            // An item dropped and picked up again inside a polluted zone leaves the player in it.
            move.Teleport(Vector3.zero);
            Do("aim SpareBattery", "press Interact");
            move.Teleport(new Vector3(-15, 0, -4));
            string play = Do("wait 0.5", "press Fire2", "wait 1", "aim SpareBattery", "press Interact", "wait 0.5");
            Assert.DoesNotContain("Exception", play);
            float left = air.timeLeft;
            Do("wait 2");
            // A drain of exactly 2 over 2 seconds shows the player still counts as inside the zone
            // after the drop and pickup.
            Assert.Equal(left - 2, air.timeLeft, 0.05);
        }

        [Fact]
        public void Quit_FirstPressNeverQuitsAndWindowExpires()
        {
            // The 3.1 second wait outlasts the window opened by the first press, so the next press
            // only opens a new window and shows the hint; the third press quits.
            Do("press Escape", "wait 3.1");
            Assert.DoesNotContain("HintText", Do("show"));
            Assert.Contains("HintText", Do("press Escape", "show"));
            Assert.False(Host.QuitRequested);
            Assert.Contains("quitting", Do("press Escape"));
        }

        [Fact]
        public void GetRandomNoRepeat_NeverRepeatsTheLastPick()
        {
            var values = new[] { 1, 2, 3 };
            var seen = new HashSet<int>();
            // 0 is not among the values, so the first pick is free.
            int last = 0;
            for (int i = 0; i < 100; i++)
            {
                int v = values.GetRandomNoRepeat();
                Assert.NotEqual(last, v);
                seen.Add(last = v);
            }
            Assert.Equal(3, seen.Count);
            var one = new[] { 7 };
            // With a single value the pick has to repeat.
            Assert.Equal(new[] { 7, 7 }, new[] { one.GetRandomNoRepeat(), one.GetRandomNoRepeat() });
        }
    }
}
