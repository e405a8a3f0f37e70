/*
 * Puts one shared IPointProvider, created once from PoolFactory, behind a single lock, so
 * concurrent callers never use it at the same time. Each method forwards to the provider inside
 * that lock.
 */
using System;

internal static class LockedGenerator
{
	private static readonly IPointProvider generator = PoolFactory.anpn().anps();

	private static readonly object syncRoot = new object();

	public static CellBorders2 Next()
	{
		object gate = syncRoot;
		lock (gate)
		{
			return generator.GetOrigin();
		}
	}

	public static CellBorders2 NextBounded(int bound)
	{
		// A negative bound is rejected before the lock is taken.
		if (bound < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077893876));
		}
		object gate = syncRoot;
		lock (gate)
		{
			return generator.GetPoint(bound);
		}
	}

	public static CellBorders2 NextLong()
	{
		object gate = syncRoot;
		lock (gate)
		{
			return generator.GetBounds();
		}
	}

	public static void SetRange(double first, double second)
	{
		object gate = syncRoot;
		lock (gate)
		{
			generator.SetOrigin(first, second);
		}
	}
}
