/*
 * Loads an iTXt chunk body and turns content starting with one particular 17-byte keyword into a
 * HeaderBlockWriter; anything else becomes an empty StringRecord.
 */
using System.IO;
using System.Text;

internal sealed class InternationalTextChunkReader : PngChunk
{
	public InternationalTextChunkReader()
	{
	}

	public override ChunkName ChunkType()
	{
		return ChunkName.iTXt;
	}

	protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
	{
		byte[] data = new byte[length];
		stream.Read(data, 0, data.Length);
		// Bodies below 22 bytes (17 keyword bytes plus 5 header bytes) cannot hold this layout and
		// yield an empty StringRecord.
		if (data.Length < 17 + 5)
		{
			return new StringRecord();
		}
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			string keyword = Encoding.UTF8.GetString(data, 0, 17);
			memoryStream.Position = 17L;
			if (keyword == StringTable.GetString(1522717669))
			{
				HeaderBlockWriter block = new HeaderBlockWriter();
				// After the keyword come one skipped byte, mode, flags, two skipped bytes, then
				// the rest as pixel data; a 30-byte body gives 30 - 17 - 5 = 8 pixel bytes.
				memoryStream.ReadByte();
				block.SetMode((byte)memoryStream.ReadByte());
				block.SetFlags((byte)memoryStream.ReadByte());
				memoryStream.ReadByte();
				memoryStream.ReadByte();
				int count = data.Length - 17 - 5;
				block.SetPixelData(StreamHelper.ReadBytes(memoryStream, count));
				return block;
			}
			return new StringRecord();
		}
	}
}
