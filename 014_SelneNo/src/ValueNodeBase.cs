/// <summary>
/// Wraps a ValueBase and classifies it by numeric codes: GetCode 2 is the pair check, 3 with a
/// FunctionValue the compound check, and GetCode 1 with a LineStyleBase GetCode2 of 21, 23, or 21
/// or 22 the named, list and flag checks, so every named value also counts as a flag. The accessors
/// cast the node unchecked, so callers test its kind first.
/// </summary>
internal abstract class ValueNodeBase
{
	private ValueBase node;

	protected ValueNodeBase(ValueBase node)
	{
		this.node = node;
	}

	public override string ToString()
	{
		return this.GetNode().ToDisplayString();
	}

	protected bool IsCompoundNode()
	{
		return this.GetNode().GetCode() == 3 && this.GetNode() is FunctionValue;
	}

	protected bool IsNamedValue()
	{
		return this.GetNode().GetCode() == 1 && ((LineStyleBase)this.GetNode()).GetCode2() == 21;
	}

	protected bool IsFlagNode()
	{
		if (this.GetNode().GetCode() != 1)
		{
			return false;
		}
		return ((LineStyleBase)this.GetNode()).GetCode2() == 21 || ((LineStyleBase)this.GetNode()).GetCode2() == 22;
	}

	protected bool IsListNode()
	{
		return this.GetNode().GetCode() == 1 && ((LineStyleBase)this.GetNode()).GetCode2() == 23;
	}

	protected bool IsPairNode()
	{
		return this.GetNode().GetCode() == 2;
	}

	public ValueBase GetNode()
	{
		return this.node;
	}

	internal string GetStringValue()
	{
		return ((LineStyleBase)this.GetNode()).GetStringValue();
	}

	internal LengthValue AsValueNode()
	{
		return (LengthValue)this.GetNode();
	}

	internal BoundsValue GetStyleValue()
	{
		return ((LineStyleBase)this.GetNode()).GetOptions();
	}
}
