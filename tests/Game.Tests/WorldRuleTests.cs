/*
 * Checks edge cases of world objects by loading a scene, driving it with scripted input steps,
 * then asserting on state, positions, components or debug text. Do takes command strings such as
 * aim, press, hold, release, wait and axis, and one test searches its returned output for a sound
 * entry. Board comes from the static import of WorldJobTests.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.WorldJobTests;

namespace Game.Tests
{
    public class WorldRuleTests : SceneTest
    {
        [Fact]
        public void DoorHaltsWithoutPowerAndReversesMidway()
        {
            MainScene();
            var door = Get<PoweredDoor>("Door");
            Do("aim DoorButton", "press Interact", "wait 1");
            // With no battery fitted the door takes the Opening state but stays at z 0.
            Assert.Equal(PoweredDoor.States.Opening, door.State);
            Assert.Equal(0, At("Door").z);
            // Moving the spare into DoorSlot powers the door, so one second of opening puts it
            // between 1 and 1.2.
            Do("aim SpareBattery", "press Interact", "aim DoorSlot", "press Interact", "wait 1", "aim DoorButton");
            float z = At("Door").z;
            Assert.InRange(z, 1, 1.2);
            Do("press Interact", "wait 0.5");
            Assert.Equal(PoweredDoor.States.Closing, door.State);
            // Pressing mid-opening reverses it: half a second of closing moves it back about 0.52,
            // within 0.01.
            Assert.Equal(z - 0.52, At("Door").z, 0.01);
            // Taking the battery back cuts power, so z holds for a full second while the state
            // stays Closing.
            Do("aim SpareBattery", "press Interact");
            z = At("Door").z;
            Do("wait 1");
            Assert.Equal(z, At("Door").z);
            Assert.Equal(PoweredDoor.States.Closing, door.State);
        }

        [Fact]
        public void NavigationLightStaysDarkWithEmptyBattery()
        {
            // Draining the spare stands in for using it up elsewhere.
            MainScene();
            Get<Battery>("SpareBattery").RemoveEnergy(100);
            Do("aim SpareBattery", "press Interact", "aim NavLightSlot", "press Interact", "wait 0.5");
            // A brightness of 0 half a second after fitting the battery shows the light never lit.
            Assert.Equal(0, Get<LensFlare>("Flare1").brightness);
        }

        [Fact]
        public void GrappleMissesOutOfRangeAndClampsItsLength()
        {
            // Turning the ship's bow off the pillar stands in for flying it there.
            MainScene();
            var ship = Host.Find("Ship").transform;
            var facing = ship.rotation;
            // A 90 degree yaw points the grapple away from the pillar, so firing still plays the
            // sound but the sight turns off, no SpringJoint is added and the line stays hidden.
            ship.rotation = Quaternion.Euler(0, 90, 0);
            Assert.Contains("[sound] grapple_fire", Do("wait 0.1", "press Alpha1"));
            Assert.Equal("GrappleSight_off", Get<Renderer>("GrappleSight").sharedMaterial.name);
            Assert.True(Get<SpringJoint>("Ship") == null);
            Assert.False(Get<LineRenderer>("Grapple").enabled);
            ship.rotation = facing;
            // Holding Alpha1 for 3 seconds reels in until maxDistance stops at 1, and holding
            // Alpha2 for 5.5 seconds pays out until it stops at 50.
            Do("wait 0.1", "press Alpha1", "hold Alpha1", "wait 3", "release Alpha1");
            var joint = Get<SpringJoint>("Ship");
            Assert.Equal(1, joint.maxDistance);
            Do("hold Alpha2", "wait 5.5");
            Assert.Equal(50, joint.maxDistance);
        }

        [Fact]
        public void FuelTankDrainsToZeroAndNoFurther()
        {
            MainScene();
            var tank = Get<Airship.FuelTank>("FuelTank");
            tank.Remove(99);
            Do("wait 1");
            // A fill of exactly 0 after a second of draining shows it does not go negative.
            Assert.Equal(0, tank.CurrentFill);
        }

        [Fact]
        public void GearBoxesStopAtTheirFirstAndLastGear()
        {
            PrototypesScene();
            var text = Get<TMP_Text>("AltDebug");
            Do("press G", "press R", "press R", "press R");
            // After G, three R presses leave throttle 0 and lift 1471.5, so the extra presses past
            // the end change nothing.
            Assert.Contains("Throttle: 0\nLift: 1471.5", text.text);
            Do("press T", "press T", "press T", "press T", "press F", "press F", "press F", "press F", "press F");
            // Four T and five F presses end at throttle 400 and lift 0, the opposite limits.
            Assert.Contains("Throttle: 400\nLift: 0\n", text.text);
        }

        [Fact]
        public void AlternateSteeringClampsAndReturnsToZero()
        {
            PrototypesScene();
            var text = Get<TMP_Text>("AltDebug");
            Do("axis Horizontal -1", "wait 2", "axis Horizontal 0");
            // Two seconds of full left input hold steering at -1, and 11 seconds after release it
            // reads 0 again.
            Assert.Contains("Steering: -1\n", text.text);
            Do("wait 11");
            Assert.Contains("Steering: 0\n", text.text);
        }

        [Fact]
        public void ProxyBeginWhileRunningAndStopWhileOffOnlyLog()
        {
            MainScene();
            var proxy = Get<ProxyCamera>("ProxyCamera");
            proxy.Stop();
            // Stop on an idle proxy only logs once, leaving the player at the origin and
            // PlayerCamera active.
            Assert.Equal(1, Count("Tried to disable proxy when it's already off"));
            Assert.Equal(Vector3.zero, At("Player"));
            Assert.True(Host.Find("PlayerCamera").activeSelf);
            Do(Board);
            var player = At("Player");
            // Begin after boarding only logs once, leaving the player where it was and
            // PlayerCamera inactive.
            proxy.Begin();
            Assert.Equal(1, Count("trying to start proxy when it's alread running"));
            Assert.Equal(player, At("Player"));
            Assert.False(Host.Find("PlayerCamera").activeSelf);
        }
    }
}
