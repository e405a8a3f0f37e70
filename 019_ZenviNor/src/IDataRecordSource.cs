/// <summary>
/// File reader that also reports a key name, a type name, total and hit counts, and a payload
/// object.
/// </summary>
internal interface IDataRecordSource : IFileReader
{
	string GetKeyName();

	string GetTypeName();

	ulong GetTotalCount();

	ulong GetHitCount();

	object GetPayload();
}
