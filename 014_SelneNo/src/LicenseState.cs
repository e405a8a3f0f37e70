/// <summary>
/// Sealed class holding no state, with only an empty constructor.
/// </summary>
internal sealed class LicenseState
{
	public LicenseState()
	{
	}
}
