/*
 * Debug helpers whose calls are kept only in builds that define UNITY_EDITOR; their bodies do
 * nothing.
 */
using UnityEngine;
using System.Diagnostics;

public class GDB
{
    [Conditional("UNITY_EDITOR")]
    static public void Assert(bool condition, string assertString)
    {
    }

    [Conditional("UNITY_EDITOR")]
    static public void BeginTimer(string name)
    {
    }

    [Conditional("UNITY_EDITOR")]
    static public void EndTimer(string name)
    {
    }
}
