/*
 * Keeps one process-wide SingletonHost that owns a PoolFactory and records the ppc platform given
 * at first creation. Under a lock, the first GetInstanceFor call passes the platform to
 * RenderSettings2.dnon, stores it and builds the instance. Later calls return that instance and
 * ignore their ppc. Disposing the current instance disposes the pool and clears the flag and
 * instance, so the next request builds a new one.
 */
using System;
using System.Diagnostics;

internal sealed class SingletonHost : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PoolFactory pool;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static SingletonHost instance;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static volatile bool initialized;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static ppc platform;

	private SingletonHost(PoolFactory d)
	{
		if (d == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077901580));
		}
		this.pool = d;
	}

	public static SingletonHost GetInstance()
	{
		return SingletonHost.GetInstanceFor(ppc.dktk());
	}

	public static SingletonHost GetInstanceFor(ppc d)
	{
		// d is checked on every call even though only the first call uses it.
		if (d == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077901599));
		}
		lock (SingletonHost.syncRoot)
		{
			if (!SingletonHost.initialized)
			{
				// Because the flag is set first, a throw from dnon or the constructor leaves
				// initialized true with no instance, and later calls return null.
				SingletonHost.initialized = true;
				RenderSettings2.dnon(d);
				SingletonHost.SetPlatform(d);
				SingletonHost.instance = new SingletonHost(new PoolFactory());
			}
			return SingletonHost.instance;
		}
	}

	internal static ppc Platform()
	{
		// Null before the first GetInstanceFor call. The value is kept after Dispose, since
		// Dispose does not clear it.
		return SingletonHost.platform;
	}

	private static void SetPlatform(ppc d)
	{
		SingletonHost.platform = d;
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool d)
	{
		if (d)
		{
			lock (SingletonHost.syncRoot)
			{
				// Only the instance currently held is torn down, so disposing an older instance or
				// disposing twice does nothing.
				if (SingletonHost.initialized && SingletonHost.instance == this)
				{
					this.pool.Dispose();
					this.pool = null;
					SingletonHost.instance = null;
					SingletonHost.initialized = false;
				}
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object syncRoot = new object();
}
