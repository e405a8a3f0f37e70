/// <summary>
/// Holds a label string and a value string, each with its own getter and setter; both stay null
/// until set.
/// </summary>
internal sealed class LabelValuePair : SizedFilter
{
	private string label;

	private string value;

	public LabelValuePair()
	{
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string label)
	{
		this.label = label;
	}

	public string GetValue()
	{
		return this.value;
	}

	public void SetValue(string value)
	{
		this.value = value;
	}
}
