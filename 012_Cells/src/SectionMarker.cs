/// <summary>
/// Record of kind 4125 with a zeroed 18-byte payload whose first byte holds the given kind.
/// </summary>
internal sealed class SectionMarker
	: PayloadRecord
{
	internal SectionMarker(byte kind)
	{
		SetKind(4125);
		SetSize(18);
		payload = new byte[18];
		payload[0] = kind;
	}
}
