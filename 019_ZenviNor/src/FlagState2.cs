/// <summary>
/// EntityAppearance carrying one boolean flag, false after construction.
/// </summary>
internal sealed class FlagState2 : EntityAppearance
{
	private bool isEnabled;

	public FlagState2()
	{
		SetIsEnabled(false);
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}
}
