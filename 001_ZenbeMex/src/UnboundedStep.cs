/// <summary>
/// A Block3 with an int.MaxValue limit, LastChild kind and Minimum and Maximum limit kinds, which
/// can extend while aopu() is false.
/// </summary>
internal sealed class UnboundedStep : Block3
{
	public UnboundedStep(Context context, int index) : base(context, index, int.MaxValue)
	{
	}

	protected override bool CanExtend()
	{
		return !this.aopu();
	}

	protected override int GetLimit()
	{
		return int.MaxValue;
	}

	internal override NodeType2 GetKind()
	{
		return NodeType2.LastChild;
	}

	internal override Block2 CreateEvaluator()
	{
		return new InlineCodeNode(this.ebcc());
	}

	/// <summary>
	/// Equivalent only for the same kind and ebcc(), with aopu() and ebcl() both false on this
	/// block.
	/// </summary>
	internal override bool IsEquivalentTo(Block3 other)
	{
		if (this.GetKind() != other.GetKind())
			return false;

		if (this.aopu())
			return false;
		if (this.ebcc() != other.ebcc())
			return false;
		return !this.ebcl();
	}

	internal override LimitKind GetMinimum()
	{
		return LimitKind.Minimum;
	}

	internal override LimitKind GetMaximum()
	{
		return LimitKind.Maximum;
	}
}
