/*
 * Forwards calls to members reached through RuntimeBridge.dmlt() and RuntimeBridge.dmlr(), passing
 * fixed string arguments, and keeps four static values behind plain accessors. The static
 * constructor makes one such call before any member of the class is first used.
 */
using System;

internal sealed class RuntimeBridge2
{
    /// <summary>
    /// ThreadStatic gives each thread its own copy, starting at 0, so a value set on one thread is
    /// not seen on another. The counter and flags below are single values shared by all threads.
    /// </summary>
    [ThreadStatic]
    private static int sThreadCounter;
    private static int sSharedCounter;
    private static bool sFirstFlag;
    private static bool sSecondFlag;

    static RuntimeBridge2()
    {
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "qhKlYK7\\Z/", null);
    }

    public RuntimeBridge2()
    {
    }

    internal static void RegisterHandler()
    {
        RuntimeBridge.dmlt().eadd(RuntimeBridge.dmlr(), "U5+GUK7\\Z4", null);
    }

    internal static int QueryValue()
    {
        // The cast unboxes the returned object and throws InvalidCastException unless it is a
        // boxed int.
        return (int)RuntimeBridge.dmlt().eadb(RuntimeBridge.dmlr(), ")MEftK7\\ZR", null);
    }

    internal static int GetThreadCounter()
    {
        return sThreadCounter;
    }

    internal static void SetThreadCounter(int value)
    {
        sThreadCounter = value;
    }

    internal static int GetSharedCounter()
    {
        return sSharedCounter;
    }

    internal static void SetSharedCounter(int value)
    {
        sSharedCounter = value;
    }

    internal static bool GetFirstFlag()
    {
        return sFirstFlag;
    }

    internal static void SetFirstFlag(bool value)
    {
        sFirstFlag = value;
    }

    internal static bool GetSecondFlag()
    {
        return sSecondFlag;
    }

    internal static void SetSecondFlag(bool value)
    {
        sSecondFlag = value;
    }
}
