// Part of the stand-in for Unity: the host's side, which the start drives with scenes, frames and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The host's part: the start registers the scenes by build index, boots, and delivers each frame's input.
/// </summary>
public static class Engine
{
    public static readonly List<Action> Scenes = new List<Action>();
    public static bool Quitting;
    internal static readonly List<GameObject> Objects = new List<GameObject>();
    internal static readonly List<GameObject> Doomed = new List<GameObject>();
    internal static GameObject Pointer;
    internal static int Current;
    internal static int Pending = -1;
    static float fixedTime;

    /// <summary>
    /// The running scene's objects; prefabs stay out.
    /// </summary>
    public static List<GameObject> Scene => Objects.Where(obj => !obj.destroyed && !Root(obj).prefab).ToList();

    static GameObject Root(GameObject obj)
    {
        Transform node = obj.transform;
        while (node.parent != null)
        {
            node = node.parent;
        }
        return node.gameObject;
    }

    public static void Prefab(GameObject obj)
    {
        obj.prefab = true;
    }

    public static void Boot()
    {
        Time.timeScale = 1;
        fixedTime = 0;
        Quitting = false;
        Load(0);
    }

    static void Load(int buildIndex)
    {
        Objects.ForEach(Kill);
        Objects.Clear();
        Current = buildIndex;
        Pending = -1;
        Scenes[buildIndex]();
    }

    static void Kill(GameObject obj)
    {
        obj.destroyed = true;
        obj.components.ForEach(component => component.destroyed = true);
        obj.transform.children.ForEach(child => Kill(child.gameObject));
    }

    public static void Click(GameObject target)
    {
        Input.clicked = true;
        Pointer = target;
        Frame();
    }

    public static void Drag(GameObject target, float mouseX, float mouseY)
    {
        Input.mouseX = mouseX;
        Input.mouseY = mouseY;
        Pointer = target;
        Frame();
    }

    public static void Key(string key)
    {
        Input.key = key;
        Frame();
    }

    /// <summary>
    /// One frame of 0.02 s: Start, FixedUpdate in 0.02 s steps of scaled time, OnMouseDrag, Update,
    /// then the frame's destroys and scene load.
    /// </summary>
    public static void Frame()
    {
        // Every frame is 0.02 s before scaling, unlike Unity, where deltaTime follows the measured
        // frame time.
        Time.deltaTime = 0.02f * Time.timeScale;
        List<MonoBehaviour> scripts = Scene.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour script in scripts.Where(script => !script.started))
        {
            script.started = true;
            Call(script, "Start");
        }
        for (fixedTime += Time.deltaTime; fixedTime > 0.0199f; fixedTime -= 0.02f)
        {
            scripts.ForEach(script => Call(script, "FixedUpdate"));
        }
        if (Pointer && !Input.clicked)
        {
            Pointer.components.OfType<MonoBehaviour>().ToList().ForEach(script => Call(script, "OnMouseDrag"));
        }
        scripts.ForEach(script => Call(script, "Update"));
        foreach (GameObject obj in Doomed)
        {
            obj.transform.parent = null;
            Kill(obj);
        }
        Doomed.Clear();
        Objects.RemoveAll(obj => obj.destroyed);
        if (Pending >= 0)
        {
            Load(Pending);
        }
        Input.clicked = false;
        Input.key = null;
        Input.mouseX = Input.mouseY = 0;
        Pointer = null;
    }

    static void Call(MonoBehaviour script, string method)
    {
        MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        // An exception leaves the rest of the frame undone and reaches the start's command loop
        // unwrapped, unlike Unity, which logs it and goes on with the other scripts.
        found?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
