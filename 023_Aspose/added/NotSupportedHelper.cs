using System;

/// <summary>
/// Raises the NotSupportedException of the members that this library does not carry out; its callers
/// call it in place of the work and only reach their placeholder returns if it returned.
/// </summary>
internal static class NotSupportedHelper
{
    internal static void Throw()
    {
        throw new NotSupportedException();
    }
}
