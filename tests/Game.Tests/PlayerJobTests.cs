/*
 * Drives the player through scripted input in the main scene and checks the outcome. Each test
 * passes command strings such as axis, hold, press, wait, aim and show to Do. It then asserts on
 * positions, HUD bar fill amounts, component state, or the text Do returns, which carries [sound]
 * lines and the HUD entries printed by show.
 */
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayerJobTests : SceneTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the main scene is loaded again before
        /// each one.
        /// </summary>
        public PlayerJobTests() => MainScene();

        static Vector3 Pos(string name) => CommandReader.Find(name).transform.position;

        static float Bar(string name) => Get<Image>(name).fillAmount;

        /// <summary>
        /// Looks under the slot object BatterySlot{i} for its child named Battery, so Cell(1) reads
        /// BatterySlot1/Battery.
        /// </summary>
        static Battery Cell(int i) => CommandReader.Find($"BatterySlot{i}/Battery").GetComponent<Battery>();

        [Fact]
        public void Job01_WalkSprintJumpLook()
        {
            // Mouse X held at 45 for one 0.02 s wait is expected to leave the yaw at 180 degrees.
            // Facing that way, walking forward lowers z, so one second at Vertical 1 ends near z =
            // -5.
            Do("axis Mouse X 45", "wait 0.02", "axis Mouse X 0", "axis Vertical 1", "wait 1");
            Assert.Equal(-5, Pos("Player").z, 0.3);
            Assert.Equal(180, Get<Transform>("Player").eulerAngles.y, 0.1);
            Do("hold Sprint", "wait 1", "release Sprint", "axis Vertical 0", "wait 0.1");
            Assert.Equal(-15, Pos("Player").z, 0.3);
            Do("press Jump");
            Assert.Equal(0.1, Pos("Player").y, 0.02);
            Do("axis Mouse Y 5", "wait 0.02", "axis Mouse Y 0");
            // Mouse Y 5 for one 0.02 s wait should pitch the camera up 20 degrees, so the forward
            // vector's y is sin 20°, about 0.342.
            Assert.Equal(Mathf.Sin(20 * Mathf.Deg2Rad), Get<PlayerCamera>("Player").Forward.y, 0.001);
        }

        [Fact]
        public void Job02_FootstepsAndLandingsBySurface()
        {
            string walk = Do("axis Vertical -1", "wait 1.2", "axis Vertical 0");
            Assert.StartsWith("[sound] landing_soft", walk);
            // IndexOf gives -1 for a sound that never played, so this range fails unless a sand
            // footstep occurs before the first default footstep.
            Assert.InRange(walk.IndexOf("footstep_sand"), 0, walk.IndexOf("[sound] footstep_default"));
            string jet = Do("press Jump", "wait 6");
            Assert.Contains("[sound] landing_hard", jet);
            Assert.DoesNotContain("landing_soft", jet);
        }

        [Fact]
        public void Job03_JumpJet()
        {
            // The asserted values fit a drain of 0.2 per second. One second leaves 0.8 and the
            // next 1.5 s leaves 0.5. The three further seconds would need 0.6, so the bar reads
            // exactly 0.
            Do("press Jump", "wait 1");
            Assert.Equal(0.8, Bar("JumpJetBar"), 0.02);
            Assert.InRange(Pos("Player").y, 18, 22);
            Do("press Jump", "wait 1.5");
            Assert.Equal(0.5, Bar("JumpJetBar"), 0.02);
            Assert.InRange(Pos("Player").y, 26, 34);
            Do("wait 3");
            Assert.Equal(0, Bar("JumpJetBar"));
            Do("press Jump");
            Assert.Equal(1, Bar("JumpJetBar"), 0.01);
        }

        [Fact]
        public void Job04_AimAndInteract()
        {
            Assert.Contains("InteractText: Pick Up", Do("aim SpareBattery", "show"));
            Assert.DoesNotContain("InteractText", Do("aim Pillar", "show"));
            Do("aim SpareBattery", "press Interact", "wait 0.1");
            // Picking up deactivates the object rather than destroying it, so Find still returns
            // it with activeSelf false.
            Assert.False(CommandReader.Find("SpareBattery").activeSelf);
            Assert.DoesNotContain("InteractText", Do("show"));
            // After a reload only the new scene's HUD answers.
            var staleBox = CommandReader.Find("InteractBox");
            Host.Reset();
            MainScene();
            Do("aim SpareBattery");
            Assert.False(staleBox.activeSelf);
        }

        [Fact]
        public void Job05_ItemsAndInventory()
        {
            Do("aim SpareBattery", "press Interact", "aim FuelCan", "press Interact", "aim Wrench", "press Interact");
            string s = Do("show");
            Assert.Contains("Slot1Icon: on battery_icon\nSlot1Selected: on selected_border\nSlot2Icon: on fuel_can_icon\nSlot3Icon: on wrench_icon", s);
            Assert.False(CommandReader.Find("FuelCan").activeSelf);
            Do("axis Mouse ScrollWheel 1", "wait 0.02", "axis Mouse ScrollWheel 0");
            Assert.Contains("Slot2Selected: on", Do("show"));
            // Fire2 drops the selected fuel can, reactivating it one unit ahead of the camera at
            // cam.position + cam.forward. The wrench shifts from slot 3 into slot 2, leaving slot
            // 3 empty.
            Do("press Fire2");
            var cam = Get<Transform>("PlayerCamera");
            Assert.True(CommandReader.Find("FuelCan").activeSelf);
            Assert.Equal(0, (Pos("FuelCan") - cam.position - cam.forward).magnitude, 0.01);
            Assert.Contains("Slot2Icon: on wrench_icon\nSlot3Icon: off", Do("show"));
        }

        [Fact]
        public void Job06_Slots()
        {
            Do("aim FuelCan", "press Interact", "aim DemoSlot", "press Interact");
            Assert.True(Get<ItemSlot>("DemoSlot").IsEmpty);
            Do("aim SpareBattery", "press Interact", "axis Mouse ScrollWheel 1", "wait 0.02", "axis Mouse ScrollWheel 0");
            Do("aim DemoSlot", "press Interact", "wait 0.1");
            Assert.False(Get<ItemSlot>("DemoSlot").IsEmpty);
            Assert.Equal(Pos("DemoSlot"), Pos("SpareBattery"));
            Assert.Contains("Slot2Icon: off", Do("show"));
            Do("aim SpareBattery", "press Interact", "wait 0.1");
            Assert.True(Get<ItemSlot>("DemoSlot").IsEmpty);
            Assert.Contains("Slot2Icon: on battery_icon", Do("show"));
        }

        // Half-charged spawns; draws heat them; with the manager off only cooling moves heat, slower as the filter dirties.
        [Fact]
        public void Job07_Batteries()
        {
            Do("wait 1");
            var pm = Get<PowerManager>("PowerManager");
            Assert.Equal(300, pm.StorageCapacity);
            var b = Cell(1);
            Assert.Same(pm, b.Manager);
            Assert.InRange(b.EnergyPercentage, 0.5, 0.53);
            float e = b.Energy, h = b.Heat;
            // Only 40 of the 120 drawn comes from this cell, a third, and the same 40 appears as
            // added heat.
            pm.RemoveEnergy(120);
            Assert.Equal(e - 40, b.Energy, 0.01);
            Assert.Equal(h + 40, b.Heat, 0.01);
            pm.TurnOff();
            h = b.Heat;
            Do("wait 1");
            float fresh = h - b.Heat;
            Do("wait 30");
            h = b.Heat;
            Do("wait 1");
            Assert.InRange(h - b.Heat, 0.6, fresh - 0.2);
            Assert.False(b.HeatWarning);
            // Taking Heat / HeatPercent as the heat at 100 %, this adds the gap up to 95 %, which
            // the next assert expects to raise the warning.
            b.AddEnergy(b.Heat / b.HeatPercent * 0.95f - b.Heat);
            Assert.True(b.HeatWarning);
            b.AddEnergy(b.Heat / b.HeatPercent * 0.1f);
            Assert.Equal(1, Count("[sound] battery_overheat"));
            Assert.False(b.HeatWarning);
            b.AddEnergy(20);
            Do("wait 5");
            Assert.Equal(0, b.Energy);
        }

        [Fact]
        public void Job22_Oxygen()
        {
            Do("wait 5");
            // Outside any zone the bar falls 0.2/120 per second, so after 5 s it reads 1 - 1/120,
            // about 0.9917.
            Assert.Equal(1 - 0.2 * 5 / 120, Bar("OxygenBar"), 0.001);
            Do("aim PollutedZone", "axis Vertical 1", "wait 3", "axis Vertical 0");
            float o = Bar("OxygenBar");
            Do("wait 6");
            // In the polluted zone it falls 1/120 per second, five times the outside rate, so six
            // seconds take 0.05.
            Assert.Equal(o - 6f / 120, Bar("OxygenBar"), 0.001);
            Do("aim CleanZone", "axis Vertical 1", "wait 6.5", "axis Vertical 0", "wait 1");
            Assert.Equal(1, Bar("OxygenBar"));
        }

        [Fact]
        public void Job23_DataTabletAndTerminals()
        {
            Assert.Contains("TabletText: [22°29'17\" S 127°00'00\" E]\tAirship (13m)\n", Do("press Tab", "show"));
            Assert.Contains("[sound] data_extract", Do("aim Terminal", "press Interact"));
            Assert.Equal("screen_off", Get<MeshRenderer>("Terminal").sharedMaterial.name);
            Assert.Equal("", Do("wait 0.1", "press Interact", "wait 0.1"));
            // The tablet was left open, so the first Tab closes it and the second reopens it. It
            // now lists a second entry after the first, and the next Tab closes it again.
            Assert.Contains("Airship (13m) | [22°30'00\" S 126°59'49\" E]\tRelay Station (3m)\n", Do("press Tab", "press Tab", "show"));
            Assert.DoesNotContain("TabletText", Do("press Tab", "show"));
        }

        [Fact]
        public void Job24_Scrap()
        {
            Assert.Contains("scrap +3", Do("aim Scrap", "press Interact", "wait 0.1"));
            // Unlike the pickups above, scrap is destroyed: Host.Find returns null rather than an
            // inactive object.
            Assert.Null(Host.Find("Scrap"));
        }

        [Fact]
        public void Job28_Quit()
        {
            Assert.Contains("HintText: Press escape again to quit", Do("wait 1", "press Escape", "show"));
            Do("wait 2.9", "press Escape");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void Job29_HudPanels()
        {
            Assert.DoesNotContain("HelpText", Do("show"));
            Assert.Contains("HelpText: Axes Horizontal/Vertical move", Do("press F1", "show"));
            Assert.DoesNotContain("HelpText", Do("press F1", "show"));
            Assert.Contains("DebugText: Velocity: ", Do("press F3", "show"));
            Assert.DoesNotContain("DebugText", Do("press F3", "show"));
        }
    }
}
