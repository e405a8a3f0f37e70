/*
 * Builds a record of type 1111 whose data holds a table's tag and note strings, written one after
 * the other.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class HeaderPacket2 : RecordBase3
{
	internal HeaderPacket2(Table table)
	{
		this.RecordType = 1111;
		// The buffer is twelve fixed bytes plus two per character, so tag "AB" with no note gives
		// 16. Writing starts at offset 4, so the first four bytes stay zero.
		int size = 12;
		if (table.GetTag() != null)
		{
			size += table.GetTag().Length * 2;
		}
		if (table.GetNote() != null)
		{
			size += table.GetNote().Length * 2;
		}
		this.RecordData = new byte[size];
		int offset = 4;
		offset = BinaryCodec.WriteNullableString(this.RecordData, offset, table.GetTag());
		offset = BinaryCodec.WriteNullableString(this.RecordData, offset, table.GetNote());
	}
} // class HeaderPacket2
