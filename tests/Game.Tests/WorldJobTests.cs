/*
 * Covers jobs outside the ship controls in the main scene, plus the prototypes scene: grapple,
 * powered door, navigation light, ladder boarding onto the static gondola copy, spawner, trigger
 * force, skybox, fuel leak and prototype vehicles. The shared Board command list and the
 * name-based At position helper are reused across tests. Each test builds its scene itself before
 * driving it with typed commands.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WorldJobTests : SceneTest
    {
        // Walks to the ladder and climbs it: the player lands on the static copy of the gondola.
        internal static readonly string[] Board = { "aim Ladder", "axis Vertical 1", "wait 1", "axis Vertical 0", "aim Ladder", "press Interact", "wait 0.5" };

        /// <summary>
        /// Looks up by object name and returns a position, unlike ShipTest.At, which takes a path
        /// and returns a component.
        /// </summary>
        internal static Vector3 At(string name) => Host.Find(name).transform.position;

        [Fact]
        public void Job25_GrappleFiresReelsInPaysOutAndReleases()
        {
            MainScene();
            Do(Board);
            Do("aim GrappleRelease", "axis Vertical 1", "wait 0.8", "axis Vertical 0", "aim GrappleRelease");
            Assert.Equal("GrappleSight_on", Get<Renderer>("GrappleSight").sharedMaterial.name);
            Assert.Contains("[sound] grapple_fire", Do("press Alpha1"));
            var joint = Get<SpringJoint>("Ship");
            float length = Vector3.Distance(At("Grapple"), At("Hook(Clone)"));
            // The joint's maximum distance starts at the fired length. Half a second on Alpha1
            // reels in 5 and 0.2 seconds on Alpha2 pays out 2, both at 10 units a second.
            Assert.Equal(length, joint.maxDistance, 0.1);
            Assert.True(Get<LineRenderer>("Grapple").enabled);
            Do("hold Alpha1", "wait 0.5", "release Alpha1");
            Assert.Equal(length - 5, joint.maxDistance, 0.1);
            Do("hold Alpha2", "wait 0.2", "release Alpha2");
            Assert.Equal(length - 3, joint.maxDistance, 0.1);
            Do("press Interact", "wait 0.1");
            // Interact releases the hook: the joint goes, the line hides and the hook object is
            // deactivated.
            Assert.True(Get<SpringJoint>("Ship") == null);
            Assert.False(Get<LineRenderer>("Grapple").enabled);
            Assert.False(Host.Find("Hook(Clone)").activeSelf);
        }

        [Fact]
        public void Job26_PoweredDoorSlidesOnButtonAndLeverDrawingPower()
        {
            MainScene();
            Do("aim SpareBattery", "press Interact", "aim DoorSlot", "press Interact", "aim DoorButton");
            Assert.Contains("state = Opening", Do("press Interact", "wait 2.1"));
            Assert.Equal(PoweredDoor.States.Open, Get<PoweredDoor>("Door").State);
            Assert.Equal(2, At("Door").z, 0.01);
            // The door slides 2 units in about 2 seconds, and the slotted battery ends at 98.
            Assert.Equal(98, Get<Battery>("SpareBattery").Energy, 0.1);
            Assert.Contains("state = Closing", Do("aim DoorLever", "press Interact", "wait 2.1"));
            Assert.Equal(0, At("Door").z, 0.01);
        }

        [Fact]
        public void Job27_NavigationLightBlinksOnChargedBatteryAndDarkensWithout()
        {
            MainScene();
            Do("aim SpareBattery", "press Interact", "aim NavLightSlot", "press Interact");
            var flare = Get<LensFlare>("Flare1");
            Do("wait 0.25");
            Assert.InRange(flare.brightness, 0.45, 0.6);
            Do("wait 0.25");
            // The blink sits near half a quarter second after fitting and peaks at half a second.
            // It is dark by one second, and both flares stay in step.
            Assert.InRange(flare.brightness, 0.9, 1);
            Assert.Equal(flare.brightness, Get<LensFlare>("Flare2").brightness);
            Do("wait 0.5");
            Assert.InRange(flare.brightness, 0, 0.1);
            Do("aim SpareBattery", "press Interact", "wait 0.5");
            // Taking the battery back leaves the flare fully dark.
            Assert.Equal(0, flare.brightness);
        }

        [Fact]
        public void Job30_LadderBoardsTheStaticCopyAndWalkingOffReturns()
        {
            MainScene();
            Do("aim Wrench", "press Interact");
            Do(Board);
            // Boarding moves the player to x 500, while the proxy camera stays at the real ship
            // near x 0.
            Assert.Equal(500, At("Player").x, 0.5);
            Assert.False(Host.Find("PlayerCamera").activeSelf);
            Assert.Equal(0, At("ProxyCamera").x, 1.0);
            Do("aim FuelLeak");
            Assert.Equal("Repair", Get<TMP_Text>("InteractText").text);
            Do("press Fire2");
            // Dropping the wrench puts it about 1 unit from the proxy camera, so items placed
            // while boarded land on the real ship.
            Assert.Equal(1, Vector3.Distance(At("Wrench"), At("ProxyCamera")), 0.2);
            Do("aim Seat", "axis Vertical -1", "wait 1", "axis Vertical 0", "wait 1");
            // Walking off returns the player beside the ship, no more than 10 behind it, and swaps
            // the cameras back.
            Assert.Equal(0, At("Player").x, 2.0);
            Assert.InRange(At("Player").z, At("Ship").z - 10, At("Ship").z);
            Assert.True(Host.Find("PlayerCamera").activeSelf);
            Assert.False(Host.Find("ProxyCamera").activeSelf);
        }

        [Fact]
        public void Job32_SpawnerSpawnsPrefabsInItsRadiusEveryTwoToFourSeconds()
        {
            MainScene();
            Do("wait 1.9");
            var spawner = At("Spawner");
            GameObject[] Spawned() => Host.Objects.Where(o => o.name == "Rock(Clone)" || o.name == "Tumbleweed(Clone)").ToArray();
            Assert.Single(Spawned());
            Do("wait 10");
            var all = Spawned();
            // Within 11.9 seconds, at one spawn every two to four seconds, there are 4 to 6
            // objects of both kinds. They sit at varied distances up to 10, all at the spawner's
            // height.
            Assert.InRange(all.Length, 4, 6);
            Assert.Equal(2, all.Select(o => o.name).Distinct().Count());
            var reach = all.Select(o => Vector3.Distance(o.transform.position, spawner)).ToArray();
            Assert.InRange(reach.Min(), 0, reach.Max() - 1);
            Assert.InRange(reach.Max(), 2, 10);
            Assert.All(all, o => Assert.Equal(spawner.y, o.transform.position.y));
        }

        [Fact]
        public void Job33_TriggerForcePushesAlongItsForwardWithoutTorque()
        {
            // The crate sits in the field's middle, so a push at its centre turns it not at all.
            MainScene();
            var crate = Get<Rigidbody>("Crate");
            Do("wait 0.5");
            Assert.True(crate.velocity.x > 1);
            Assert.Equal(0, crate.velocity.z, 0.01);
            Assert.True(crate.angularVelocity.magnitude < 0.01);
        }

        [Fact]
        public void Job34_SkyboxRotationGrowsAtItsRate()
        {
            MainScene();
            Do("wait 2");
            float first = RenderSettings.skybox.GetFloat("_Rotation");
            Do("wait 2");
            // The rotation grows 10 over 2 seconds, a rate of 5 per second.
            Assert.Equal(first + 10, RenderSettings.skybox.GetFloat("_Rotation"), 0.01);
        }

        [Fact]
        public void Job35_FuelLeakDrainsTheTankUntilRepaired()
        {
            MainScene();
            var bar = Get<Image>("FuelBar");
            Do(Board);
            float before = bar.fillAmount;
            Do("wait 1");
            // The leak drains 0.02 of the bar per second; once repaired, the leak object is gone
            // and the bar holds.
            Assert.Equal(before - 0.02, bar.fillAmount, 0.001);
            Do("aim FuelLeak", "press Interact", "wait 0.1");
            Assert.Null(Host.Find("FuelLeak"));
            before = bar.fillAmount;
            Do("wait 1");
            Assert.Equal(before, bar.fillAmount);
        }

        [Fact]
        public void Job36_PrototypesBalloonsCartAndAlternateAirship()
        {
            PrototypesScene();
            Do("axis Vertical 1", "wait 0.3");
            Assert.Equal(3, At("Cart").z, 0.1);
            Assert.Contains("Collision occured at", Do("wait 1"));
            Do("axis Vertical 0", "press T", "press T", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "wait 2");
            // After these inputs the test balloon rests near 10, with the high balloon more than 5
            // above it, and the alternate airship has moved forward and turned right.
            Assert.Equal(10, At("TestBalloon").y, 0.5);
            Assert.True(At("TestBalloonHigh").y > At("TestBalloon").y + 5);
            var text = Get<TMP_Text>("AltDebug").text;
            Assert.Contains("Throttle: 200", text);
            Assert.Contains("Lift: 981", text);
            Assert.StartsWith("Steering: 0.8", text.Split('\n')[2]);
            Assert.True(At("AltAirship").z > 0.5);
            Assert.InRange(Host.Find("AltAirship").transform.eulerAngles.y, 1, 90);
            Assert.Contains("Crash damage", Do("press F", "press F", "wait 5"));
        }
    }
}
