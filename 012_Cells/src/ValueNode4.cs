/// <summary>
/// A FormatMatch node whose kind starts as CellKind3.Value, can be changed through SetValue, and is
/// carried over by CopyFrom and CloneNode. Reset returns the kind to Value, and GetDepth returns
/// -1.
/// </summary>
internal sealed class ValueNode4 : FormatMatch
{
	private CellKind3 kind;

	public ValueNode4()
	{
		kind = CellKind3.Value;
	}

	internal override FormatMatch CloneNode()
	{
		ValueNode4 copy = new ValueNode4();
		copy.CopyFrom(this);
		return copy;
	}

	internal override void CopyFrom(FormatMatch source)
	{
		base.CopyFrom(source);
		if (source is ValueNode4)
		{
			kind = ((ValueNode4)source).kind;
		}
	}

	public override CellKind3 GetKind()
	{
		return kind;
	}

	public override int GetDepth()
	{
		return -1;
	}

	internal override void Reset()
	{
		base.Reset();
		kind = CellKind3.Value;
	}

	internal void SetValue(CellKind3 value)
	{
		kind = value;
	}
}
