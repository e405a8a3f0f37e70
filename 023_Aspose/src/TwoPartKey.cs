/// <summary>
/// A value key with two Offset parts that are compared together with the base key's own equality.
/// Equals requires the exact same runtime type, so a subclass instance never equals a TwoPartKey.
/// It then checks base.IsEqualTo and both parts, and GetHashCode folds the base hash, primary and
/// secondary with the multiplier 397.
/// </summary>
internal class TwoPartKey : ValueKey
{
	private readonly Offset primary;

	private readonly Offset secondary;

	public TwoPartKey(Offset primary, Offset secondary)
	{
		this.primary = primary;
		this.secondary = secondary;
	}

	public override Offset GetPrimaryPart()
	{
		return primary;
	}

	public override Offset GetSecondaryPart()
	{
		return secondary;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return MembersEqual((TwoPartKey)obj);
	}

	public override int GetHashCode()
	{
		return (base.GetHashCode() * 397 ^ primary.GetHashCode()) * 397 ^ secondary.GetHashCode();
	}

	protected bool MembersEqual(TwoPartKey other)
	{
		if (base.IsEqualTo(other) && primary.Equals(other.primary))
		{
			return secondary.Equals(other.secondary);
		}
		return false;
	}
}
