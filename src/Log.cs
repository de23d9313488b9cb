/*
 * Passes each message unchanged to Unity's Debug.Log.
 */
using UnityEngine;

public static class Log
{
    public static void Debug(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
