internal sealed partial class AlternativeValue : ValueNodeBase
{
	private ejw nodeValue;

	private CssLength blockValue;

	/// <summary>
	/// Records which setter ran last: SetBlockValue sets it and SetNodeValue clears it, while the
	/// other field keeps its earlier value, so IsBlock tells which getter holds the current one.
	/// </summary>
	private bool isBlock;

	internal static AlternativeValue Create(ValueBase value)
	{
		return new AlternativeValue(value);
	}

	public CssLength GetBlockValue()
	{
		return blockValue;
	}

	private void SetBlockValue(CssLength value)
	{
		blockValue = value;
		isBlock = true;
	}

	public ejw GetNodeValue()
	{
		return nodeValue;
	}

	private void SetNodeValue(ejw value)
	{
		nodeValue = value;
		isBlock = false;
	}

	public bool IsBlock()
	{
		return isBlock;
	}
}
