// Stand-in for Unity (with its UI, Audio, SceneManagement and EventSystems parts) and TextMeshPro: not the
// engine, only the members this game's scripts and its start call, doing their work plainly in one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    static bool Dead(Object obj)
    {
        return obj is null || obj.destroyed;
    }

    public static bool operator ==(Object a, Object b)
    {
        return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public static implicit operator bool(Object obj)
    {
        return !Dead(obj);
    }

    public static void Destroy(Object obj)
    {
        if (obj)
        {
            // Only whole objects can be destroyed here: a component fails the cast and throws,
            // unlike Unity, which removes just that component.
            Engine.Doomed.Add((GameObject)obj);
        }
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        GameObject root = original as GameObject ?? (original as Component).gameObject;
        Copy(root, parent, copies).name = root.name + "(Clone)";
        // References into the copied tree point at the copy, as Unity does.
        foreach (Component copy in copies.Values.OfType<Component>())
        {
            for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object replaced))
                    {
                        field.SetValue(copy, replaced);
                    }
                }
            }
        }
        return (T)copies[original];
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = original.transform.position;
        copy.transform.eulerAngles = original.transform.eulerAngles;
        copy.transform.parent = parent;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component component in original.components.Skip(1))
        {
            // Components are copied field by field, so a list or array field is shared with the
            // original, unlike Unity, where the copy does not share it.
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            if (clone is MonoBehaviour script)
            {
                script.started = false;
            }
            copy.components.Add(clone);
            copies[component] = clone;
        }
        foreach (Transform child in original.transform.children.ToList())
        {
            Copy(child.gameObject, copy.transform, copies);
        }
        return copy;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool prefab;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public Transform transform => (Transform)components[0];

    public T GetComponent<T>() where T : Component
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public GameObject gameObject => this;

    public T GetComponentInParent<T>() where T : Component
    {
        for (Transform node = transform; node != null; node = node.parent)
        {
            if (node.GetComponent<T>() is T found)
            {
                return found;
            }
        }
        return null;
    }

    public static GameObject Find(string name)
    {
        return Engine.Scene.FirstOrDefault(obj => obj.name == name);
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public override string name
    {
        get { return gameObject.name; }
        set { gameObject.name = value; }
    }

    public string tag => gameObject.tag;

    public bool CompareTag(string tag)
    {
        return gameObject.tag == tag;
    }

    public T GetComponent<T>() where T : Component
    {
        return gameObject.GetComponent<T>();
    }

    public T GetComponentInParent<T>() where T : Component
    {
        return gameObject.GetComponentInParent<T>();
    }
}

public class MonoBehaviour : Component
{
    internal bool started;
}

/// <summary>
/// Plain transform: world position and Euler angles, with no matrices between parent and child.
/// </summary>
public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    Transform parentNode;
    Vector3 angles;
    public Vector3 position;

    public Transform parent
    {
        get { return parentNode; }
        set
        {
            parentNode?.children.Remove(this);
            parentNode = value;
            parentNode?.children.Add(this);
        }
    }

    public int childCount => children.Count;

    public Transform GetChild(int index)
    {
        return children[index];
    }

    public Vector3 eulerAngles
    {
        get { return angles; }
        set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
    }

    static float Wrap(float degrees)
    {
        return (degrees % 360 + 360) % 360;
    }

    public void Rotate(float x, float y, float z)
    {
        eulerAngles = new Vector3(angles.x + x, angles.y + y, angles.z + z);
    }

    public void Rotate(Vector3 axis, float angle)
    {
        Rotate(axis.x * angle, axis.y * angle, axis.z * angle);
    }

    public void LookAt(Transform target)
    {
        LookAt(target.position);
    }

    /// <summary>
    /// Turns yaw and pitch so that the forward axis (Z) points at the target.
    /// </summary>
    public void LookAt(Vector3 target)
    {
        float x = target.x - position.x, y = target.y - position.y, z = target.z - position.z;
        float toDegrees = 180 / MathF.PI;
        eulerAngles = new Vector3(-MathF.Atan2(y, MathF.Sqrt(x * x + z * z)) * toDegrees, MathF.Atan2(x, z) * toDegrees, 0);
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 right => new Vector3(1, 0, 0);
}

public struct Ray
{
}

public struct RaycastHit
{
    public Transform transform;
}

public class Camera : Component
{
    public static Camera main => Engine.Scene.Where(obj => obj.tag == "MainCamera").Select(obj => obj.GetComponent<Camera>()).FirstOrDefault();

    public Ray ScreenPointToRay(Vector3 position)
    {
        // The ray ignores the screen point; Raycast below hits whatever the start set as the
        // pointer, unlike Unity, which casts through the scene from the camera.
        return new Ray();
    }
}

public static class Physics
{
    /// <summary>
    /// Hits the object that the start says the pointer is over, while it exists.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        GameObject target = Engine.Pointer;
        hit = new RaycastHit { transform = target ? target.transform : null };
        return target;
    }
}

public enum KeyCode
{
    Space,
    P
}

public static class Input
{
    internal static bool clicked;
    internal static string key;
    internal static float mouseX;
    internal static float mouseY;

    /// <summary>
    /// Always the zero vector, unlike Unity, which gives the pointer's position in pixels.
    /// </summary>
    public static Vector3 mousePosition => new Vector3();

    public static bool GetMouseButtonDown(int button)
    {
        return button == 0 && clicked;
    }

    public static bool GetKeyDown(string name)
    {
        return name == key;
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return GetKeyDown(key.ToString().ToLowerInvariant());
    }

    public static float GetAxis(string axisName)
    {
        return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
    }
}

public static class Time
{
    public static float timeScale = 1;

    public static float deltaTime { get; internal set; }
}

public static class Random
{
    static readonly System.Random generator = new System.Random();

    public static int Range(int minInclusive, int maxExclusive)
    {
        return generator.Next(minInclusive, maxExclusive);
    }
}

public static class Mathf
{
    public static float Round(float f)
    {
        return MathF.Round(f);
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.Error.WriteLine(message);
    }
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public void Play()
    {
        // Logs the object's name and " plays" instead of playing a clip as Unity does; the start
        // reads these lines back.
        Debug.Log(name + " plays");
    }
}

public static class Application
{
    public static void Quit()
    {
        // Only sets the flag the start's loop checks, unlike a built Unity player, which closes.
        Engine.Quitting = true;
    }
}

public struct Resolution
{
    public int width;
    public int height;
}

public static class Screen
{
    public static Resolution currentResolution = new Resolution { width = 1920, height = 1080 };
    public static bool fullScreen = true;

    /// <summary>
    /// A fixed list of three, unlike Unity, which lists the display's supported modes.
    /// </summary>
    public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 } };

    public static void SetResolution(int width, int height, bool fullscreen)
    {
        currentResolution = new Resolution { width = width, height = height };
        fullScreen = fullscreen;
    }
}

public static class QualitySettings
{
    static int level = 2;

    public static int GetQualityLevel()
    {
        return level;
    }

    public static void SetQualityLevel(int index)
    {
        level = index;
    }
}

public class CanvasGroup : Component
{
    public float alpha = 1;
    public bool interactable = true;
    public bool blocksRaycasts = true;
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}
