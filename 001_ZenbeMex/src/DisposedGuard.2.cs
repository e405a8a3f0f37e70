using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Keeping the throw out of line helps callers' own fast paths stay inlinable.
/// </summary>
internal static class DisposedGuard
{
    /// <summary>Throws the <see cref="ObjectDisposedException"/> exception.</summary>
    /// <exception cref="ObjectDisposedException">Always thrown.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ThrowDisposed()
    {
        throw new ObjectDisposedException("Had to be disposed.");
    }
}
