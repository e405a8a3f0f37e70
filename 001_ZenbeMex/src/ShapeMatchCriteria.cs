/// <summary>
/// Filters SourcePair objects against an optional exact value and optional bounds, which are
/// checked against the pair's first and second parts. Bounds are cloned on every get and set, so
/// callers never hold the stored bound objects, while the value is stored by reference. Clone goes
/// through the copy constructor, whose getter calls clone the bounds once more.
/// </summary>
internal sealed class ShapeMatchCriteria : IFilter<SourcePair>, System.ICloneable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SourcePair value;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RecordBase3 lowerBound;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RecordBase3 upperBound;

	public ShapeMatchCriteria()
	{
	}

	private ShapeMatchCriteria(ShapeMatchCriteria other)
	{
		value = other.GetValue();
		lowerBound = other.GetLowerBound();
		upperBound = other.GetUpperBound();
	}

	private static RecordBase3 CloneBound(RecordBase3 bound)
	{
		if (bound != null)
		{
			return (RecordBase3)bound.Clone();
		}
		return null;
	}

	public SourcePair GetValue()
	{
		return value;
	}

	public void SetValue(SourcePair pair)
	{
		value = pair;
	}

	public RecordBase3 GetLowerBound()
	{
		return CloneBound(lowerBound);
	}

	public void SetLowerBound(RecordBase3 bound)
	{
		lowerBound = CloneBound(bound);
	}

	public RecordBase3 GetUpperBound()
	{
		return CloneBound(upperBound);
	}

	public void SetUpperBound(RecordBase3 bound)
	{
		upperBound = CloneBound(bound);
	}

	public bool Accepts(SourcePair pair)
	{
		// A null pair is rejected. Each unset criterion is skipped, so a filter with nothing set
		// accepts every non-null pair.
		if (pair == null)
		{
			return false;
		}
		if (value != null && !value.Equals(pair))
		{
			return false;
		}
		if (lowerBound != null && !lowerBound.Accepts(pair.First()))
		{
			return false;
		}
		if (upperBound != null && !upperBound.Accepts(pair.Second()))
		{
			return false;
		}
		return true;
	}

	public object Clone()
	{
		return new ShapeMatchCriteria(this);
	}
}
