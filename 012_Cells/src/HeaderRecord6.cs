/// <summary>
/// A record of type 35 with a fixed four-byte payload whose first two bytes are preset.
/// </summary>
internal sealed class HeaderRecord6 : RecordBase3
{
	internal HeaderRecord6()
	{
		RecordType = 35;
		Data = new byte[4];
		Data[0] = 2;
		Data[1] = 14;
	}
}
