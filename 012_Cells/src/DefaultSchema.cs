/// <summary>
/// Record with type code 35 and the fixed body bytes 3, 15, 0, 0.
/// </summary>
internal sealed class DefaultSchema : RecordBase3
{
	internal DefaultSchema()
	{
		base.typeCode = 35;
		base.bodyBytes = new byte[4] { 3, 15, 0, 0 };
	}
}
