/// <summary>
/// Sealed class with no members besides its parameterless constructor.
/// </summary>
internal sealed class ReservedHelper
{
	public ReservedHelper()
	{
	}
}
