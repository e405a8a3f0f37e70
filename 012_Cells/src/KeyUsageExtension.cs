/// <summary>
/// Kind 4195 record with payload {15, 0}; ApplyUsageFlags clears first-byte bits for each
/// SeriesState option that is off.
/// </summary>
internal sealed class KeyUsageExtension : PayloadRecord
{
	internal KeyUsageExtension()
	{
		SetKind(4195);
		SetSize(2);
		payload = new byte[2] { 15, 0 };
	}

	internal void ApplyUsageFlags(SeriesState a)
	{
		if (!a.ShowValues())
		{
			payload[0] &= 254;
		}
		if (!a.ShowMarkers())
		{
			payload[0] &= 253;
		}
		if (!a.ShowLines())
		{
			payload[0] &= 251;
		}
		if (!a.ShowCallouts())
		{
			payload[0] &= 7;
		}
	}
}
