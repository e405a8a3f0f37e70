/// <summary>
/// Wraps a required IntList and rejects null at construction. Clone copies the values into a new
/// list and wrapper. Equality accepts only another ValueWrapper, and both equality and the hash
/// defer to the wrapped lists.
/// </summary>
internal sealed class ValueWrapper : IFlagged
{
	internal readonly IntList inner;

	internal ValueWrapper(IntList values)
	{
		if (values == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2076689613));
		}
		inner = values;
	}

	bool IFlagged.IsFixedSize()
	{
		return false;
	}

	IFlagged IFlagged.Clone()
	{
		// The new list is sized to the current count and then filled. Later changes to either list
		// do not show in the other.
		IntList copy = new IntList(inner.Count());
		copy.AddRange(inner);
		return new ValueWrapper(copy);
	}

	public override bool Equals(object d)
	{
		if (d == null)
		{
			return false;
		}
		if ((object)this == d)
		{
			return true;
		}
		if (d.GetType() != typeof(ValueWrapper))
		{
			return false;
		}
		return inner.Equals(((ValueWrapper)d).inner);
	}

	public override int GetHashCode()
	{
		return inner.GetHashCode();
	}
}
