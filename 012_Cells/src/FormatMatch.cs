/// <summary>
/// Abstract base for nodes that carry a value and a label: CopyFrom copies both from another node,
/// Reset clears both to null, and subclasses supply cloning, a kind and a depth.
/// </summary>
internal abstract class FormatMatch
{
	private object value;

	private string label;

	internal abstract FormatMatch CloneNode();

	public abstract CellKind3 GetKind();

	public abstract int GetDepth();

	internal virtual void CopyFrom(FormatMatch other)
	{
		value = other.value;
		label = other.label;
	}

	public object GetValue()
	{
		return value;
	}

	internal virtual void Reset()
	{
		value = null;
		label = null;
	}

	internal void SetValue(object newValue)
	{
		value = newValue;
	}

	internal void SetLabel(string newLabel)
	{
		label = newLabel;
	}

	public string GetLabel()
	{
		return label;
	}
}
