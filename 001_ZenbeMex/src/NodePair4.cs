/// <summary>
/// Pairs two layout entities as an ordered key. Pairs are equal only when both positions hold the
/// very same instances. The hash XORs the two entity hashes, so both must be non-null to hash, and
/// swapped pairs hash alike yet stay unequal.
/// </summary>
internal sealed class NodePair4
{
	public NodePair4(LayoutEntity first, LayoutEntity second)
	{
		mFirst = first;
		mSecond = second;
	}

	public override bool Equals(object other)
	{
		if (other == null)
        {
            return false;
        }

		NodePair4 otherAsPair = other as NodePair4;
		if (otherAsPair == null)
        {
            return false;
        }

		return this.IsEqualTo(otherAsPair);
	}

	public bool IsEqualTo(NodePair4 other)
	{
		if (other == null)
        {
            return false;
        }

		return ReferenceEquals(First(), other.First()) && ReferenceEquals(Second(), other.Second());
	}

	public override int GetHashCode()
	{
		return First().GetHashCode() ^ Second().GetHashCode();
	}

	public LayoutEntity First()
	{
		return mFirst;
	}

	public LayoutEntity Second()
	{
		return mSecond;
	}

	private readonly LayoutEntity mFirst;
	private readonly LayoutEntity mSecond;
}
