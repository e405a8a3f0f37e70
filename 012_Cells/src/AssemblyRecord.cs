/*
 * Builds the body of a type-43 record from a FontSpec. It sizes the buffer from the font name,
 * fills fixed offsets with the font's values, and then appends the name.
 */
using System;
using System.Text;

internal sealed class AssemblyRecord : RecordBase3
{
	internal AssemblyRecord()
	{
		typeCode = 43;
	}

	internal void WriteFields(FontSpec font, Workbook workbook)
	{
		// The fixed part is 25 bytes, plus two bytes per character of tjc(), so a 5-character name
		// gives 35 bytes. Bytes 7 and 11 are not set here.
		int num = 25 + font.tjc().Length * 2;
		this.bodyBytes = new byte[num];

		Array.Copy(BitConverter.GetBytes((ushort)font.tjg()), 0, this.bodyBytes, 0, 2);
		// The flags word at offset 2 adds 2 when tin() is true and 8 when tis() is true, so both
		// together give 10.
		int num2 = 0;
		if (font.tin())
		{
			num2 |= 2;
		}
		if (font.tis())
		{
			num2 |= 8;
		}
		Array.Copy(BitConverter.GetBytes((ushort)num2), 0, this.bodyBytes, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)font.tix()), 0, this.bodyBytes, 4, 2);
		this.bodyBytes[6] = font.tiu();
		this.bodyBytes[8] = (byte)BitCodec.camj(font.tja());
		this.bodyBytes[9] = font.tjb();
		this.bodyBytes[10] = (byte)font.tih();

		RecordBase3.cagq(this.bodyBytes, 12, font.tii(), 64, workbook);
		this.bodyBytes[20] = BitCodec.camk(font.tig());

		int index = 21;
		index = BinaryCodec.WriteString(this.bodyBytes, index, font.tjc());
	}
}
