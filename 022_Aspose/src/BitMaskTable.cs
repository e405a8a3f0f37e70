/// <summary>
/// Precomputes two 8-entry byte tables indexed from the most significant bit. Entry i of the on
/// table has only bit 7-i set, so entry 0 is 0x80, and the off table holds each entry's complement.
/// </summary>
internal sealed class BitMaskTable : CompressionOptions
{
	private static readonly byte[] bitMasksOn;
	private static readonly byte[] bitMasksOff;

	static BitMaskTable()
	{
		bitMasksOn = new byte[8];
		bitMasksOff = new byte[8];

		for (var i = 0; i < 8; i++)
		{
			var bitPos = 7 - i % 8;
			var bitmask_on = (byte) (1 << bitPos);
			bitMasksOn[i] = bitmask_on;

			var bitmask_off = (byte) ~bitmask_on;
			bitMasksOff[i] = bitmask_off;
		}
	}
}
