using System;

// Capability that is never available; every call reports false.
internal sealed class DisabledCapability
{
    internal static bool IsSupported()
    {
        return false;
    }

    /// <summary>
    /// Neither callback is ever invoked.
    /// </summary>
    internal static bool TryExecute(Action<ParseResult> resultHandler, Action<bool> everFiredMarker)
    {
        return false;
    }
}
