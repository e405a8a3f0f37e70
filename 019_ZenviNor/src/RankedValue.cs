/*
 * Pairs an EntityRecord3 with an integer rank, and bases equality and hashing on both values.
 */
using System;

internal sealed class RankedValue : ThrowingCounter
{
	private EntityRecord3 item;

	private int rank;

	public EntityRecord3 GetValue()
	{
		return item;
	}

	public void SetValue(EntityRecord3 value)
	{
		item = value;
	}

	public int GetRank()
	{
		return rank;
	}

	public void SetRank(int value)
	{
		rank = value;
	}

	private bool EqualsCore(RankedValue other)
	{
		return object.Equals(item, other.item) && rank == other.rank;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (!(obj is RankedValue))
		{
			return false;
		}
		return EqualsCore((RankedValue)obj);
	}

	public override int GetHashCode()
	{
		// A null item hashes as 0, so the hash is then just the rank.
		return (item?.GetHashCode() ?? 0) * 397 ^ rank;
	}

	internal override int GetKind()
	{
		// Requires the item to be set, since it reads the item's kind and adds 4.
		return 4 + item.GetKind();
	}

	public override string ToString()
	{
		return $"placement: {rank}; Coords: {item}";
	}
}
