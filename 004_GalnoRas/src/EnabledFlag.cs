/// <summary>
/// Stores one boolean enabled flag, false until SetEnabled changes it.
/// </summary>
internal sealed class EnabledFlag : StateHolder2
{
	private bool enabled;

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
