/*
 * Reads and writes a table of 256 one-byte glyph ids indexed by character code, together with a
 * language value. Visit skips one 16-bit field, reads the language and the 256 bytes, then hands
 * off to the base class. GetIndex maps codes 0 to 255 through the table and returns 0 for larger
 * codes. GetIndices lists the codes whose glyph id is not zero.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TableTransferFunction : PlatformEncodingRecord
{
	private byte[] glyphIdArray;
	private ushort language;
	internal TableTransferFunction(ushort platformId, ushort encodingId, BlockDirectory directory) : base(platformId, encodingId, directory)
	{
	}
	
	internal override void Visit(BigEndianReader5 reader)
	{
		reader.ReadUInt16();
		language = reader.ReadUInt16();
		glyphIdArray = new byte[256];
		for (int i = 0; i < this.glyphIdArray.Length; i++)
		{
			glyphIdArray[i] = reader.ReadByteChecked();
		}
		base.Visit(reader);
	}

	public override uint GetIndex(uint code)
	{
		if (code >= 0u && code <= 255u)
		{
			return (uint)this.glyphIdArray[(int)code];
		}
		return 0;
	}
	
	internal override void GetRawData(out byte[] data, out uint length)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (ByteSink writer = new ByteSink(ms, false))
			{
				writer.WriteUInt16(0);
				// 262 is the total written length: three 16-bit fields (6 bytes) plus the 256 ids.
				writer.WriteUInt16(262);
				writer.WriteUInt16(this.language);
				writer.WriteBytes(this.glyphIdArray);
			}

			// The length is read only after the writer's using block has disposed the writer.
			length = (uint) ms.Length;
			data = new byte[length];
			ms.Position = 0L;
			ms.Read(data, 0, data.Length);
		}
	}
	
	public override List<uint> GetIndices()
	{
		List<uint> list = new List<uint>();
		for (int i = 0; i < this.glyphIdArray.Length; i++)
		{
			UIntValue value = new UIntValue(this.glyphIdArray[i]);
			if (value != UIntValue.GetZero())
			{
				list.Add((uint)i);
			}
		}
		return list;
	}
}
