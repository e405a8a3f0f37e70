/*
 * Builds a record of type 407 whose 48-byte payload is written once in the constructor: a header
 * from HeaderWriter4, then the first and second range bounds in 16 bytes each, then the options.
 */
using System;

internal sealed class KeyBlockCipher : RecordBase3
{
	[Tracked]
	private RangeSettings settings;
	[Tracked]
	private Workbook workbook;
	internal KeyBlockCipher(RangeSettings rangeSettings, Workbook book)
	{
		this.settings = rangeSettings;
		this.workbook = book;
		this.RecordType = 407;
		this.BuildData();
	}
	private void BuildData()
	{
		this.Data = new byte[48];
		HeaderWriter4 writer = new HeaderWriter4(this.settings);
		int num = writer.Write(this.Data);
		BinaryCodec.WriteBounds(this.settings.FirstRange, this.Data, num);
		num += 16;
		BinaryCodec.WriteBounds(this.settings.SecondRange, this.Data, num);
		num += 16;
		// Only the first two bytes of the BitConverter encoding of Options are kept.
		Array.Copy(System.BitConverter.GetBytes(this.settings.Options), 0, this.Data, num, 2);
		num += 2;
	}
}
