/*
 * Wraps Unity logging so messages, errors and exceptions are written only in debug builds.
 */
using UnityEngine;
using System;
public static class LoggingUtils
{
    public static void Log(object message)
    {
        if (Debug.isDebugBuild)
            Debug.Log(message);
    }

    public static void LogTime(object message)
    {
        if (Debug.isDebugBuild)
            Debug.Log("[TIME] - " + message + " - " + Time.realtimeSinceStartup);
    }

    public static void LogError(object message)
    {
        if (Debug.isDebugBuild)
            Debug.LogError(message);
    }

    public static void LogException(Exception e)
    {
        if (Debug.isDebugBuild)
            Debug.LogException(e);
    }

}
