/// <summary>
/// Mutable holder that pairs a string label with an unsigned index and checks neither value.
/// </summary>
internal sealed class LabelIndexPair
{
	private string label;

	private uint index;

	public LabelIndexPair()
	{
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public uint GetIndex()
	{
		return index;
	}

	public void SetIndex(uint value)
	{
		index = value;
	}
}
