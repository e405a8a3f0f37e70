/// <summary>
/// Wraps a style value and classifies it by reference comparison: the Auaf or Auda sentinels set
/// the matching flag, and any other value caches its string form as the description, which stays
/// null for the two sentinels.
/// </summary>
internal sealed class NodeKindInfo : StyleValueBase
{
	private bool isAuaf;

	private bool isAuda;

	private string description;

	private NodeKindInfo(ValueCodeBase value)
		: base(value)
	{
		if ((object)CssValues.CssValueSet.Auaf == value)
		{
			isAuaf = true;
		}
		else if ((object)CssValues.CssValueSet.Auda == value)
		{
			isAuda = true;
		}
		else
		{
			description = GetStringValue();
		}
	}

	internal static NodeKindInfo Create(ValueCodeBase value)
	{
		return new NodeKindInfo(value);
	}

	public bool IsAuaf()
	{
		return isAuaf;
	}

	public bool IsAuda()
	{
		return isAuda;
	}

	public string GetDescription()
	{
		return description;
	}
}
