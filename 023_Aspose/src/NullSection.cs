/// <summary>
/// Has no members beyond a public parameterless constructor.
/// </summary>
internal sealed class NullSection
{
	public NullSection()
	{
	}
}
