using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does Unity's part for the tests: builds a scene as a scene file would and runs frames.
/// </summary>
static class Kit
{
    /// <summary>
    /// Loads a fresh scene; objects made in build get Awake and OnEnable after it returns.
    /// </summary>
    public static void Load(Action build)
    {
        Engine.AddScene("Test", build);
        Engine.LoadScene("Test");
    }

    public static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Go(name, x, y, z).AddComponent<T>();
    }

    public static GameObject Go(string name, float x = 0, float y = 0, float z = 0, Component parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Sets serialized fields in pairs of name and value.
    /// </summary>
    public static T Set<T>(T target, params object[] fields) where T : UnityEngine.Object
    {
        for (int i = 0; i < fields.Length; i += 2)
            Engine.SetField(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    /// <summary>
    /// Adds the component with an AudioSystem beside it, as the scene's sounding objects have.
    /// </summary>
    public static T AddWithAudio<T>(string name, params object[] fields) where T : Component, new()
    {
        var go = Go(name);
        go.AddComponent<AudioSystem>();
        return Set(go.AddComponent<T>(), fields);
    }

    public static Transform Point(float x = 0, float y = 0, float z = 0)
    {
        return Go("Point", x, y, z).transform;
    }

    public static Collider AddCollider(Component target, float radius = 0.5f, bool isTrigger = false)
    {
        var collider = target.gameObject.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>
    /// A swipe with the given velocity, as GestureManager hands it on.
    /// </summary>
    public static void Swipe(InteractiveObject target, float velocityX, float velocityY)
    {
        target.Swipe(0, 0, 0, 0, velocityX, velocityY);
    }

    public static void Run(float seconds, float deltaTime = 0.02f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
            Engine.Step(deltaTime);
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Names of the sounds played through the object's AudioSource.
    /// </summary>
    public static List<string> Played(Component c)
    {
        var source = c.GetComponent<AudioSource>();
        return source == null ? new List<string>() : source.played.ConvertAll(clip => clip?.name);
    }

    /// <summary>
    /// ObjectStateList, AstarPath and the designate points; returns the cat's point.
    /// </summary>
    public static Transform World()
    {
        Add<ObjectStateList>("ObjectStateList");
        Add<AstarPath>("AstarPath");
        var points = Add<DesignatePointManager>("DesignatePoints");
        return Go("Cat", parent: points).transform;
    }

    public static ObjectStateList State => ObjectStateList._instance;
}
