// Stand-in for the game engine (UnityEngine): the objects, components and vectors that the mod
// and the example use. AddComponent runs the component's Awake as the engine does; Instantiate
// clones a GameObject with its components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// Instantiate on a Component clones only that component here, still pointing at the same
    /// gameObject, whereas Unity clones the component's whole GameObject and returns the matching
    /// component of the copy.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

    protected internal virtual Object Clone() => (Object)MemberwiseClone();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
}

public class Transform : Component
{
    public Vector3 position;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public bool useGravity = true;
}

public class GameObject : Object
{
    private readonly List<Component> _components = new();

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; private set; }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        _components.Add(component);
        typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(component, null);
        return component;
    }

    public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();

    protected internal override Object Clone()
    {
        var clone = new GameObject(name + "(Clone)");
        clone._components.Clear();
        foreach (Component component in _components)
        {
            var copy = (Component)component.Clone();
            copy.gameObject = clone;
            clone._components.Add(copy);
        }

        clone.transform = clone.GetComponent<Transform>();
        return clone;
    }
}

public class Texture2D : Object
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public int width { get; }
    public int height { get; }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
        new() { texture = texture, rect = rect, pivot = pivot, name = texture.name };
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new(0, 0);
}

public struct Vector3 : IEquatable<Vector3>
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        t = Math.Clamp(t, 0F, 1F);
        return a + (b - a) * t;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    /// <summary>
    /// Equality here is exact for each coordinate, unlike Unity, where == on Vector3 also counts
    /// vectors that lie a tiny distance apart as equal.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
    public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);
    public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
    public override bool Equals(object obj) => obj is Vector3 other && Equals(other);
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}
