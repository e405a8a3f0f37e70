/// <summary>
/// A save-options object whose constructors fix its format to Json and which keeps flags, a code
/// array, a text value, a limit and a mode, each read and written through its own get/set pair.
/// CreateBlank gives a fresh default instance, and the internal constructor copies a few settings
/// from an fsk source.
/// </summary>
internal sealed class CacheSettings2 : SaveOptions
{
	internal DisplayMode2 Handle;

	internal int[] Codes;

	/// <summary>
	/// Defaults to true, and only SetStrict records an explicit assignment through Touched.
	/// </summary>
	internal bool Strict = true;

	internal string Text = StringPool.Lookup(-187746057);

	internal bool Verbose;

	internal int Limit = 16;

	internal bool Enabled;

	private CellRange6 mode = CellRange6.bhlv;

	internal bool Touched;

	internal bool Flagged;

	internal bool Locked;

	internal bool Hidden;

	public CacheSettings2()
	{
		barr = DocumentFormat.Json;
	}

	/// <summary>
	/// Copies text, Locked, Strict and Verbose from the source and resets Handle; every other field
	/// keeps its initializer.
	/// </summary>
	internal CacheSettings2(fsk source)
	{
		barr = DocumentFormat.Json;
		Text = source.bbir;
		Locked = source.bbit;
		Strict = source.bbiq;
		SetVerbose(source.bbiv());
		Handle = default(DisplayMode2);
	}

	/// <summary>
	/// Returns default values, not a copy of this instance.
	/// </summary>
	internal override SaveOptions CreateBlank()
	{
		return new CacheSettings2();
	}

	public DisplayMode2 GetHandle()
	{
		return Handle;
	}

	public void SetHandle(DisplayMode2 value)
	{
		Handle = value;
	}

	public bool GetEnabled()
	{
		return Enabled;
	}

	public void SetEnabled(bool value)
	{
		Enabled = value;
	}

	public int[] GetCodes()
	{
		return Codes;
	}

	public void SetCodes(int[] value)
	{
		Codes = value;
	}

	public CellRange6 GetMode()
	{
		return mode;
	}

	public void SetMode(CellRange6 value)
	{
		mode = value;
	}

	public bool GetStrict()
	{
		return Strict;
	}

	public void SetStrict(bool value)
	{
		// Touched is set even when the value is unchanged.
		Touched = true;
		Strict = value;
	}

	public bool GetVerbose()
	{
		return Verbose;
	}

	public void SetVerbose(bool value)
	{
		Verbose = value;
	}

	public string GetText()
	{
		return Text;
	}

	public void SetText(string value)
	{
		Text = value;
	}

	public bool GetFlagged()
	{
		return Flagged;
	}

	public void SetFlagged(bool value)
	{
		Flagged = value;
	}

	public bool GetLocked()
	{
		return Locked;
	}

	public void SetLocked(bool value)
	{
		Locked = value;
	}

	public bool GetHidden()
	{
		return Hidden;
	}

	public void SetHidden(bool value)
	{
		Hidden = value;
	}
}
