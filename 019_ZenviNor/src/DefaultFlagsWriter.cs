/// <summary>
/// Makes the view table writer emit its default flags as one set flag.
/// </summary>
internal class DefaultFlagsWriter : ViewTableWriter
{
	protected override void WriteDefaultFlags()
	{
		WriteFlag(true);
	}
}
