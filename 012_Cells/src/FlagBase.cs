/// <summary>
/// Wraps one boolean flag with value equality: any two FlagBase instances, even of different
/// subclasses, are equal when their flags match, and the hash follows the flag.
/// </summary>
internal abstract class FlagBase : IEquatable
{
	private readonly bool isEnabled;

	protected FlagBase(bool isEnabled)
	{
		this.isEnabled = isEnabled;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public override bool Equals(object obj)
	{
		FlagBase other = obj as FlagBase;
		if (other == null)
		{
			return false;
		}
		return IsEqualTo(other);
	}

	protected bool IsEqualTo(FlagBase other)
	{
		return isEnabled == other.isEnabled;
	}

	public override int GetHashCode()
	{
		return isEnabled.GetHashCode();
	}
}
