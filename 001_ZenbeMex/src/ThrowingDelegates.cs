/*
 * Exposes one cached Action<object> that ignores its argument and throws InvalidOperationException
 * whenever it is invoked.
 */
using System;

internal static class ThrowingDelegates
{
    internal static readonly Action<object> ThrowingCallback = new Action<object>(ThrowingDelegates.Throw);

    private static void Throw(object state)
    {
        throw new InvalidOperationException();
    }
}
