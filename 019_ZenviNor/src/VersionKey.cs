/// <summary>
/// A version key compared by major and minor number only, and only against objects of exactly the
/// same runtime type.
/// </summary>
internal sealed class VersionKey : PageSetup
{
	private uint _major;

	private uint _minor;

	internal uint GetMajor() => _major;

	internal void SetMajor(uint value)
	{
		_major = value;
	}

	internal uint GetMinor() => _minor;

	internal void SetMinor(uint value)
	{
		_minor = value;
	}

	protected bool MatchesKey(VersionKey other)
	{
		return _major == other._major && _minor == other._minor;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (ReferenceEquals(this, obj))
			return true;
		if (obj.GetType() != GetType())
			return false;
		return MatchesKey((VersionKey)obj);
	}

	public override int GetHashCode()
	{
		// The uint product wraps rather than overflowing. Major 1 and minor 2 give 397 ^ 2 = 399.
		return unchecked((int)((_major * 397u) ^ _minor));
	}
}
