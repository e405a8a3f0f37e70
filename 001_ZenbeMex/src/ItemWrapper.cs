/// <summary>
/// Holds a single big-number key and always reports kind 1. Equality and hashing depend only on the
/// key, so two wrappers with equal keys behave as the same item in hashed collections.
/// </summary>
internal sealed class ItemWrapper : ICipherInfo
{
	protected readonly BigNumber key;

	internal ItemWrapper(BigNumber key)
	{
		this.key = key;
	}

	public BigNumber GetKey()
	{
		return this.key;
	}

	public int GetKind()
	{
		return 1;
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		ItemWrapper other = obj as ItemWrapper;
		return other != null && this.key.Equals(other.key);
	}

	public override int GetHashCode()
	{
		return this.key.GetHashCode();
	}
}
