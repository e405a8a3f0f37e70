/*
 * Builds a record of type 1142 carrying one pooled string after a four-byte lead.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class NamePacket : RecordBase3
{
	internal NamePacket()
	{
		this.RecordType = 1142;
		// A 5-character string gives 4+10+4 = 18 bytes. A null string leaves only four zero bytes
		// and writes nothing.
		int num = 4;
		string text = StringPool.Lookup(-187908101);
		if (text != null)
		{
			num += text.Length * 2 + 4;
		}
		this.RecordData = new byte[num];
		int offset = 4;
		if (text != null)
		{
			offset = BinaryCodec.WriteString(this.RecordData, offset, text);
		}
	}
} // class NamePacket
