/// <summary>
/// Exposes an array of FontProgram records.
/// </summary>
internal interface IHasRecords
{
	FontProgram[] GetRecords();
}
