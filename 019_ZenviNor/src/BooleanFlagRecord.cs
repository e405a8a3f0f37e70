/// <summary>
/// Writes its flags section as the single flag value true.
/// </summary>
internal class BooleanFlagRecord : ObjectReactorsHandler
{
	protected override void WriteFlags()
	{
		WriteFlag(true);
	}
}
