/*
 * Wraps Unity's Debug.Log, LogError and LogWarning behind one EnableLog switch. While it is false,
 * every call is dropped, errors included. The one-argument overloads pass a null context.
 */
using System;
using UnityEngine;

public class Debuger
{
    /// <summary>
    /// As a static bool this starts false, so nothing is logged until a caller sets it.
    /// </summary>
    public static bool EnableLog;

    public static void Log(object message)
    {
        Debuger.Log(message, null);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (Debuger.EnableLog)
        {
            Debug.Log(message, context);
        }
    }

    public static void LogError(object message)
    {
        Debuger.LogError(message, null);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (Debuger.EnableLog)
        {
            Debug.LogError(message, context);
        }
    }

    public static void LogWarning(object message)
    {
        Debuger.LogWarning(message, null);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (Debuger.EnableLog)
        {
            Debug.LogWarning(message, context);
        }
    }
}
