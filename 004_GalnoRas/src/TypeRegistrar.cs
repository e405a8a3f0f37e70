/// <summary>
/// Runs the default registration at most once, using double-checked locking. IsReady reports
/// whether that registration has completed.
/// </summary>
internal static class TypeRegistrar
{
	private static bool initialized;
	private static readonly object syncRoot = new object();

	public static bool IsReady()
	{
		return initialized;
	}

	public static void EnsureInitialized()
	{
		if (!initialized)
		{
			lock (syncRoot)
			{
				if (!initialized)
				{
					RegisterDefaults();
				}

				// The flag is set only after RegisterDefaults returns. If that call throws, the
				// flag stays false and the next call retries.
				initialized = true;
			}
		}
	}

	private static void RegisterDefaults()
	{
		// Each pair is registered only when the one-argument bdun call returns false for its first
		// type.
		if (!ixi.bdun(typeof(fcv)))
		{
			ixi.bdun(typeof(fcv), typeof(cmz));
		}

		if (!ixi.bdun(typeof(aby)))
		{
			ixi.bdun(typeof(aby), typeof(kbu));
		}

		if (!ixi.bdun(typeof(ComparisonBase)))
		{
			ixi.bdun(typeof(ComparisonBase), typeof(SizeEstimator));
		}
	}
}
