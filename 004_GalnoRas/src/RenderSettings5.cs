/// <summary>
/// Holds mutable render options through paired getters and setters that do nothing beyond storing
/// values. Defaults are opacity 100, enabled true and resolution 220; every other field starts at
/// its type's default. Three setters validate: opacity must lie in 0 to 100 inclusive, resolution
/// must be positive and margin must not be negative. A rejected value throws and leaves the stored
/// value unchanged. Margin throws ArgumentOutOfRangeException while the other two throw
/// ArgumentException. Locked is only stored; no setter checks it.
/// </summary>
internal sealed class RenderSettings5
{
	private RenderHost host;
	private int margin;
	private bool locked;
	private bool compact;
	private IProcessor theme;
	private LogCategory palette;
	private bool animated;
	private bool printable;
	private int opacity = 100;
	private bool enabled = true;
	private int resolution = 220;

	public RenderSettings5()
	{
	}

	public RenderHost GetHost()
	{
		return host;
	}

	public void SetHost(RenderHost value)
	{
		host = value;
	}

	public int GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(int value)
	{
		if (value < 0 || value > 100)
		{
			throw new System.ArgumentException("value");
		}
		opacity = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public int GetResolution()
	{
		return resolution;
	}

	public void SetResolution(int value)
	{
		if (value <= 0)
		{
			throw new System.ArgumentException("value");
		}
		resolution = value;
	}

	public int GetMargin()
	{
		return margin;
	}

	public void SetMargin(int value)
	{
		if (value < 0)
		{
			throw new System.ArgumentOutOfRangeException("value");
		}
		margin = value;
	}

	public bool GetLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	public IProcessor GetTheme()
	{
		return theme;
	}

	public void SetTheme(IProcessor value)
	{
		theme = value;
	}

	public LogCategory GetPalette()
	{
		return palette;
	}

	public void SetPalette(LogCategory value)
	{
		palette = value;
	}

	public bool GetCompact()
	{
		return compact;
	}

	public void SetCompact(bool value)
	{
		compact = value;
	}

	public bool GetAnimated()
	{
		return animated;
	}

	public void SetAnimated(bool value)
	{
		animated = value;
	}

	public bool GetPrintable()
	{
		return printable;
	}

	public void SetPrintable(bool value)
	{
		printable = value;
	}
}
