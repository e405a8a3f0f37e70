/// <summary>
/// A chart item that keeps a label and describes itself as that label after a Line: prefix.
/// </summary>
internal sealed class PrefixedLabel : ChartItemBase
{
	private string label;

	internal PrefixedLabel(ElementContext2 context, string label)
		: base(context)
	{
		this.label = label;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal override string Describe()
	{
		return "Line:" + label + ". ";
	}
}
