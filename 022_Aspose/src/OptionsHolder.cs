/// <summary>
/// Sealed class that has no members beyond a parameterless constructor.
/// </summary>
internal sealed class OptionsHolder
{
	public OptionsHolder()
		: base()
	{
	}
}
