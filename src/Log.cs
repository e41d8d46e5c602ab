/*
 * The delegates start as Unity's console log calls and can be reassigned to send all output
 * elsewhere.
 */
using System;
using UnityEngine;

public class Log
{
    public static Action<object> Debug = UnityEngine.Debug.Log;
    public static Action<object> Error = UnityEngine.Debug.LogError;
    public static Action<object> Warning = UnityEngine.Debug.LogWarning;
}
