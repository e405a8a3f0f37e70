/*
 * Packs a flag byte and UTF-8 table and column names into a length-prefixed byte sequence for the
 * Rrb base, and reads each part back out of base.c using that same layout.
 */
using System;
using System.IO;
using System.Text;

namespace ZenbeMex.Reporting;

internal sealed class Xrb : Rrb
{
	public Xrb(bool keepPreviousStep, byte[] sequenceData) : base(gsb.pma1RIj, keepPreviousStep, sequenceData)
	{
	}

	public Xrb(bool keepPreviousStep, bool isExplicit, string tableName, string columnName) : base(gsb.pma1RIj, keepPreviousStep, Xrb.BuildSequenceData(isExplicit, tableName, columnName))
	{
	}

	/// <summary>
	/// Layout: byte 0 is 128 when explicit, else 0; bytes 1-3 are zero; bytes 4-5 and 6-7 hold the
	/// big-endian table and column byte lengths; then come the table bytes and the column bytes.
	/// Each length is capped at 255, so its high byte is always zero. For "Orders" and "Id" the
	/// header is 0,0,0,0,0,6,0,2, followed by 8 name bytes.
	/// </summary>
	private static byte[] BuildSequenceData(bool isExplicit, string tableName, string columnName)
	{
		MemoryStream memoryStream = new MemoryStream();
		memoryStream.WriteByte(isExplicit ? (byte)128 : (byte)0);
		memoryStream.WriteByte(0);
		memoryStream.WriteByte(0);
		memoryStream.WriteByte(0);
		byte[] bytes = Encoding.UTF8.GetBytes(tableName);
		int num = Math.Min(bytes.Length, 255);
		byte[] bytes2 = Encoding.UTF8.GetBytes(columnName);
		int num2 = Math.Min(bytes2.Length, 255);
		memoryStream.WriteByte((byte)(num >> 8));
		memoryStream.WriteByte((byte)num);
		memoryStream.WriteByte((byte)(num2 >> 8));
		memoryStream.WriteByte((byte)num2);
		memoryStream.Write(bytes, 0, num);
		memoryStream.Write(bytes2, 0, num2);
		return memoryStream.ToArray();
	}

	public bool b()
	{
		return base.c[0] == 128;
	}

	public string c()
	{
		// The table name starts at offset 8, right after the header.
		int count = (int)base.c[4] << 8 | (int)base.c[5];
		return Encoding.UTF8.GetString(base.c, 8, count);
	}

	public string d()
	{
		int num = (int)base.c[4] << 8 | (int)base.c[5];
		int count = (int)base.c[6] << 8 | (int)base.c[7];
		// The column name follows the table bytes, so its offset is 8 plus the table length.
		int index = 8 + num;
		return Encoding.UTF8.GetString(base.c, index, count);
	}

	public byte[] e()
	{
		int num = (int)base.c[4] << 8 | (int)base.c[5];
		int num2 = (int)base.c[6] << 8 | (int)base.c[7];
		int num3 = 8 + num;
		byte[] array = new byte[num2];
		// Returns a fresh array, so callers can change it without touching base.c.
		Array.Copy(base.c, num3, array, 0, num2);
		return array;
	}
}
