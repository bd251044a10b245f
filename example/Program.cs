// Does Unity's part for one small scene: builds it, feeds a tap and a swipe through the pointer,
// steps frames and prints what happened. The camera shows 10 x 10 world units on 1000 x 1000 pixels.
using System;
using UnityEngine;

// Filled in by the scene builder below and read by the prints once the scene is loaded.
Transform catPoint = null, cat = null, gate = null;
Engine.AddScene("Example", () =>
{
    var camera = new GameObject("Camera") { tag = "MainCamera" };
    camera.transform.position = new Vector3(0, 0, -10);
    camera.AddComponent<Camera>();
    new GameObject("Fingers").AddComponent<DigitalRubyShared.FingersScript>();
    new GameObject("GestureManager").AddComponent<GestureManager>();
    new GameObject("ObjectStateList").AddComponent<ObjectStateList>();
    new GameObject("AstarPath").AddComponent<AstarPath>();
    var points = new GameObject("DesignatePoints").AddComponent<DesignatePointManager>();
    // A child named "Cat" under DesignatePoints, so the manager's lookup by name finds it; the
    // cat's destination setter targets it, so the cat walks wherever this point is moved.
    catPoint = new GameObject("Cat").transform;
    catPoint.parent = points.transform;

    var catObject = new GameObject("Cat") { tag = "Player" };
    cat = catObject.transform;
    cat.position = new Vector3(-3, -3, 0);
    catObject.AddComponent<CatControler>();
    catObject.AddComponent<Rigidbody>();
    catObject.AddComponent<Collider>().radius = 0.3f;
    catObject.AddComponent<Pathfinding.AIPath>();
    catObject.AddComponent<Pathfinding.AIDestinationSetter>().target = catPoint;
    catObject.AddComponent<Pathfinding.SimpleSmoothModifier>();

    var floor = new GameObject("Floor");
    floor.transform.position = new Vector3(-1, -3, 0);
    floor.AddComponent<Collider>().radius = 1.5f;
    floor.AddComponent<WalkableBehavior>();

    var cityGate = new GameObject("CityGate");
    cityGate.transform.position = new Vector3(3, 1, 0);
    cityGate.AddComponent<Collider>().radius = 1f;
    cityGate.AddComponent<AudioSystem>();
    var gateController = cityGate.AddComponent<CityGateController>();
    gate = new GameObject("Gate").transform;
    gate.position = cityGate.transform.position;
    var endPoint = new GameObject("GateOpen").transform;
    endPoint.position = new Vector3(3, 4, 0);
    gateController.gate = gate;
    gateController.endPoint = endPoint;
    gateController.moveTime = 1f;
    Engine.SetField(gateController, "gateAudioClip", new AudioClip { name = "gate" });
});
Engine.LoadScene("Example");

// Each step is 0.02 s, so Frames(100) is two seconds of play and Frames(60) is 1.2 s.
void Frames(int count)
{
    for (int i = 0; i < count; i++)
    {
        Engine.Step(0.02f);
    }
}

// Holds the pointer down for six frames, from `from` towards `to`, then releases it; the
// recognizers count 0.12 s held, under the 0.35 s tap limit and short of the 0.5 s long press.
void Touch(Vector3 from, Vector3 to)
{
    for (int i = 0; i <= 5; i++)
    {
        Engine.SetPointer(from + (to - from) * (i / 5f), true);
        Frames(1);
    }
    Engine.SetPointer(to, false);
    Frames(1);
}

// One frame first, so GestureManager's Start has registered its gestures before the pointer goes
// down.
Frames(1);
Console.WriteLine($"The cat stands at {cat.position}; tapping the floor at screen (350, 250).");
// At 100 pixels to a world unit about the centre, screen (350, 250) is world (-1.5, -2.5), about
// 0.7 from the floor's centre and inside its 1.5 radius.
Touch(new Vector3(350, 250), new Vector3(350, 250));
Frames(100);
Console.WriteLine($"The cat's point moved to {catPoint.position}; the cat walked to {cat.position}.");
Console.WriteLine($"The gate stands at {gate.position}; swiping up on it from screen (800, 560).");
// Starts at world (3, 0.6), inside the gate's unit radius, and moves 200 pixels up, past the
// 50-pixel swipe minimum, at about 1667 pixels a second.
Touch(new Vector3(800, 560), new Vector3(800, 760));
Frames(60);
Console.WriteLine($"The gate moved to {gate.position}.");
