/// <summary>
/// Holds a single boolean switch on top of DecodeOptions, set to false on construction.
/// </summary>
internal sealed class FlagState : DecodeOptions
{
	private bool enabled;

	public FlagState()
	{
		SetEnabled(false);
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
