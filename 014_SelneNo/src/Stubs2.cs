using System;

/// <summary>
/// Represents debug validation methods.
/// </summary>
internal sealed class Stubs2
{
    /// <summary>
    /// Just returns <c>true</c>
    /// </summary>
    internal static bool IsTrue()
    {
        // Always true; nothing is read or checked.
        return true;
    }

    /// <summary>
    /// Just returns <c>false</c>
    /// </summary>
    internal static bool IsFalse()
    {
        // Always false; nothing is read or checked.
        return false;
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    internal static void NoOp(Action<ChangeArgs2> first, Action<bool> second)
    {
    }
}
