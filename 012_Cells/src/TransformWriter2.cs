/// <summary>
/// Writes a 2-byte record of kind 216 describing a playback window. Bit 0 of the first byte is
/// IsPrimary and bit 1 is IsValid. The value from njz(window.bdea) is shifted into bits 2 and up;
/// the cast to byte keeps only its low six bits. For example, a primary, valid window with value 3
/// gives 1|2|12 = 15. The second byte stays 0.
/// </summary>
internal sealed class TransformWriter2 : PayloadRecord
{
	internal TransformWriter2(PlaybackWindow window)
	{
		SetKind(216);
		SetSize(2);
		payload = new byte[2];
		byte b = 0;
		if (window.IsPrimary)
		{
			b = (byte)(b | 1);
		}
		if (window.IsValid)
		{
			b = (byte)(b | 2);
		}
		int num = CellLinker.njz(window.bdea);
		b = (byte)(b | (byte)(num << 2));
		payload[0] = b;
	}
}
