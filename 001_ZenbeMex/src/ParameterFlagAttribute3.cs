/// <summary>
/// Attaches a boolean flag to a method parameter; the flag is fixed at construction and read
/// through GetEnabled.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterFlagAttribute3 : System.Attribute
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool enabled;

	public ParameterFlagAttribute3(bool enabled)
	{
		this.enabled = enabled;
	}

	public bool GetEnabled()
	{
		return enabled;
	}
}
