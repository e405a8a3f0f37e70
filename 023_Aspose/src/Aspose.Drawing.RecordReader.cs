/*
 * Reads ten consecutive bytes into a ColorData in fixed order. Each byte is cast to its own enum
 * type; a cast does not check that the value is defined.
 */
using System.IO;

internal sealed class RecordReader : HeaderReaderBase2
	{
		public RecordReader()
		{
		}

		internal override Record2 ReadRecord(BinaryReader reader)
		{
			ColorData data = new ColorData();
			data.d((UR)reader.ReadByte());
			data.d((SR)reader.ReadByte());
			data.d((DR)reader.ReadByte());
			data.d((lR)reader.ReadByte());
			data.d((TR)reader.ReadByte());
			data.d((qR)reader.ReadByte());
			data.d((gR)reader.ReadByte());
			data.d((LR)reader.ReadByte());
			data.d((QR)reader.ReadByte());
			data.d((hR)reader.ReadByte());
			return data;
		}
	}
