/*
 * Builds a test scene with two spring-hung balloons, a kinematic cart facing a heavy wall, and an
 * alternate airship whose lift and thrust come from key-shifted gear boxes.
 */
using AirshipAlternate;
using UnityEngine;
using static Play.Kit;

namespace Play
{
    // The prototypes scene: test balloons, the kinematic cart and the alternate airship with gear boxes.
    public static class PrototypesScene
    {
        public static GameObject Build()
        {
            var scene = Root("PrototypesScene");
            var root = scene.transform;
            Ground(root, new PhysicMaterial("Sand"));
            Balloon(root, "TestBalloon", -10, 1);
            Balloon(root, "TestBalloonHigh", -20, 1.2f);

            var cart = Block("Cart", root, V(10, 0.5f, 0), V(1, 1, 2), "cart");
            // The cart's body is kinematic and has no gravity.
            Add<KinematicVehicleTest>(cart, "speed", 10f, "rigidbody", Add<Rigidbody>(cart, "isKinematic", true, "useGravity", false));
            // The 50-unit mass is meant for the cart to push against.
            Add<Rigidbody>(Block("Wall", root, V(10, 1, 8), V(4, 2, 1), "wall"), "mass", 50f);

            var ship = Block("AltAirship", root, V(0, 20, 0), V(2, 1, 4), "airship");
            var gears = typeof(GearBox);
            // Lift starts at gear 2, an output of 1, and shifts with R and F. Thrust starts at
            // gear 0, an output of 0, and shifts with T and G. Since GearBox.Init clamps the gear,
            // each box stays inside its output list.
            Add<AirshipAlternate.Airship>(ship, "rigidbody", Add<Rigidbody>(ship, "mass", 100f, "drag", 0.5f, "angularDrag", 2f),
                "liftGearBox", Make(gears, "outputs", new[] { 0f, 0.9f, 1f, 1.1f, 1.5f }, "startingGear", 2, "shiftUpKey", KeyCode.R, "shiftDownKey", KeyCode.F),
                "thrustGearBox", Make(gears, "outputs", new[] { 0f, 100f, 200f, 400f }, "startingGear", 0, "shiftUpKey", KeyCode.T, "shiftDownKey", KeyCode.G),
                "maximumTurningTorque", 50f, "playerControlled", true, "debugUi", Text("AltDebug", Go("DebugCanvas", root).transform));
            return Activate(scene);
        }

        // A balloon body holding a gondola on a spring; TestBalloon lifts both by liftMultiplier times their weight.
        static void Balloon(Transform root, string name, float x, float lift)
        {
            // The balloon spans y 8.5 to 11.5, and the gondola below it spans 6 to 7.
            var balloon = Block(name, root, V(x, 10, 0), V(3, 3, 3), "balloon");
            var balloonBody = Add<Rigidbody>(balloon, "mass", 10f, "drag", 0.5f);
            var gondola = Block(name + "Gondola", root, V(x, 6.5f, 0), V(1.5f, 1, 1.5f), "gondola");
            var gondolaBody = Add<Rigidbody>(gondola, "mass", 20f, "drag", 0.5f);
            // The anchors sit on the gondola's top, at y 7, and on the balloon's bottom, at y 8.5.
            // The 1.5 gap between them equals maxDistance.
            Add<SpringJoint>(gondola, "connectedBody", balloonBody, "autoConfigureConnectedAnchor", false, "anchor", V(0, 0.5f, 0),
                "connectedAnchor", V(0, -0.5f, 0), "maxDistance", 1.5f, "spring", 500f, "damper", 20f);
            Add<TestBalloon>(balloon, "balloonRigidbody", balloonBody, "gondolaRigidbody", gondolaBody, "thrustMultiplier", 0f,
                "liftMultiplier", lift, "thrustTransform", gondola.transform);
        }
    }
}
