/// <summary>
/// Three-part version number
/// </summary>
internal sealed class VersionTriplet : IndexTriple2
{
	/// <summary>
	/// All three start at 0 and change only through the setters.
	/// </summary>
	private int major;
	private int minor;
	private int patch;

	public int GetMajor()
	{
		return major;
	}

	public void SetMajor(int value)
	{
		major = value;
	}

	public int GetMinor()
	{
		return minor;
	}

	public void SetMinor(int value)
	{
		minor = value;
	}

	public int GetPatch()
	{
		return patch;
	}

	public void SetPatch(int value)
	{
		patch = value;
	}

	/// <summary>
	/// Reports invalid no matter what major, minor and patch hold.
	/// </summary>
	public override bool IsValid()
	{
		return false;
	}
}
