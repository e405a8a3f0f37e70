/*
 * Throws ObjectDisposedException; NoInlining keeps the throw out of any caller's inlined body.
 */
using System;
using System.Runtime.CompilerServices;

internal static class DisposedGuard
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ThrowDisposed()
	{
		throw new ObjectDisposedException(StringTable.cgza(1247510613));
	}
}
