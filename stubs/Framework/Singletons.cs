// Stand-in for the maker's framework singletons (Singleton<T>, UnitySingleton<T>): plain replacement
// so the project's code runs here.
using UnityEngine;

public class Singleton<T> where T : new()
{
    static T s_instance;
    static bool s_made;
    public static T Instance
    {
        get
        {
            if (!s_made) { s_instance = new T(); s_made = true; }
            return s_instance;
        }
    }
    /// <summary>Forgets the instance; the next Instance makes a new one (for tests).</summary>
    public static void Reset() { s_instance = default; s_made = false; }
}

/// <summary>Instance finds the component in the scene or makes a GameObject named after T carrying it,
/// kept across scene loads; once that object is destroyed (Engine.Reset), the next Instance makes a new one.</summary>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    static T s_instance;
    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null) s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(s_instance.gameObject);
            }
            return s_instance;
        }
    }
}
