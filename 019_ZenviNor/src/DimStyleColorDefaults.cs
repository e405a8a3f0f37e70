/// <summary>
/// Writes two false flags, then calls ResetFlags on the table's Dimclrd, Dimclre and Dimclrt.
/// </summary>
internal sealed class DimStyleColorDefaults : DimStyleReader
{
	protected override void WriteColorSettings()
	{
		WriteFlag(false);
		WriteFlag(false);
		ResetFlags(DimStyleTable().Dimclrd);
		ResetFlags(DimStyleTable().Dimclre);
		ResetFlags(DimStyleTable().Dimclrt);
	}
}
