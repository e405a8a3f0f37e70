/// <summary>
/// The label stays null until SetLabel is called; enabled starts false.
/// </summary>
internal sealed class ConversionState
{
	private bool enabled;

	private string label;

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool a)
	{
		enabled = a;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string a)
	{
		label = a;
	}
}
