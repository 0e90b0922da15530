// Stand-in for the Unity engine: only the members the mod and the game's stand-in use.
namespace UnityEngine;

public class MonoBehaviour
{
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public class GameObject
{
    /// <summary>
    /// Whether the object is shown; a new object is, as in Unity.
    /// </summary>
    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        activeSelf = value;
    }
}
