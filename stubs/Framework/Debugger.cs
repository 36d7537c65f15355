// Stand-in for the maker's framework logger (Debugger): plain replacement so the project's code runs
// here. Prints like Debug; the format is applied only when arguments are given.
using UnityEngine;

public static class Debugger
{
    static string F(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);
    public static void Log(string format, params object[] args) => Debug.Log(F(format, args));
    public static void LogDebug(string format, params object[] args) => Debug.Log(F(format, args));
    public static void LogWarning(string format, params object[] args) => Debug.LogWarning(F(format, args));
    public static void LogError(string format, params object[] args) => Debug.LogError(F(format, args));
}
