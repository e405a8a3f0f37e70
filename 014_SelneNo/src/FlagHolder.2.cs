/// <summary>
/// Holds one boolean that starts false; SetActive changes it and GetActive reads it.
/// </summary>
internal sealed class FlagHolder
{
	private bool active;

	public FlagHolder()
		: base()
	{
	}

	internal bool GetActive()
	{
		return active;
	}

	internal void SetActive(bool value)
	{
		active = value;
	}
}
