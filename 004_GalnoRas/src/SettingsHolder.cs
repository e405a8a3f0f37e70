/// <summary>
/// Holds quality, enabled, depth and locked settings in an instance kept by ResourceLoader, plus a
/// static copy read by the static getters. GetOrCreate returns the registered holder or registers a
/// fresh one (quality 0x30, enabled true); Initialize then moves it into the static field and
/// clears the loader slot, while Reset only clears the slot.
/// </summary>
internal sealed class SettingsHolder
{
	private int sizeParameter;
	private bool hasSizeParameter;
	private bool existSloppyPointsAttribute;
	private int lastModifiedLength;
	private static volatile SettingsHolder instance;

	private SettingsHolder()
	{
		sizeParameter = 0x30;
		hasSizeParameter = true;
	}

	internal static void Reset()
	{
		ResourceLoader.SetProvider(null);
	}

	internal static void Initialize()
	{
		instance = ResourceLoader.GetProvider();
		ResourceLoader.SetProvider(null);
	}

	/// <summary>
	/// Yields 256 only when a published holder has quality 128 and enabled false; otherwise 4096,
	/// which is also the result before Initialize.
	/// </summary>
	internal static int GetMaxSize()
	{
		SettingsHolder current = instance;
		if (current != null)
		{
			if (current.sizeParameter == 128 && !current.hasSizeParameter)
			{
				return 256;
			}
		}
		return 4096;
	}

	/// <summary>
	/// Gives 31 before Initialize; afterwards the holder's depth, which is 0 unless SetDepth was
	/// called.
	/// </summary>
	internal static int GetDefaultLevel()
	{
		SettingsHolder current = instance;
		if (current == null)
		{
			return 31;
		}
		return current.lastModifiedLength;
	}

	internal int GetDepth()
	{
		return this.lastModifiedLength;
	}

	internal void SetDepth(int a)
	{
		lastModifiedLength = a;
	}

	internal int GetQuality()
	{
		return this.sizeParameter;
	}

	internal void SetQuality(int a)
	{
		sizeParameter = a;
	}

	internal bool GetEnabled()
	{
		return this.hasSizeParameter;
	}

	internal void SetEnabled(bool a)
	{
		hasSizeParameter = a;
	}

	internal bool GetLocked()
	{
		return this.existSloppyPointsAttribute;
	}

	internal void SetLocked(bool a)
	{
		existSloppyPointsAttribute = a;
	}

	internal static SettingsHolder GetOrCreate()
	{
		SettingsHolder holder = ResourceLoader.GetProvider();
		if (holder == null)
		{
			holder = new SettingsHolder();
			ResourceLoader.SetProvider(holder);
		}
		return holder;
	}
}
