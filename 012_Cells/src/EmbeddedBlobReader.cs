/// <summary>
/// Skips the data of each chunk until one whose type bytes (header positions 4 to 7) match a fixed
/// tag. From that chunk it drops the first 11 bytes, reads the rest into GetData's array and stops.
/// The array stays null if that chunk is under 11 bytes, runs past a seekable stream's end, or is
/// cut short.
/// </summary>
internal sealed class EmbeddedBlobReader : PngChunkReader
{
	public byte[] GetData()
	{
		return data;
	}

	protected override bool HasMoreChunks()
	{
		if (HeaderBuffer[4] == 109 && HeaderBuffer[5] == 115 && HeaderBuffer[6] == 79 && HeaderBuffer[7] == 71)
		{
			int length = ReadChunkLength();
			if (length < 11 || (BaseStream.CanSeek && length > BaseStream.Length - BaseStream.Position))
			{
				data = null;
				return false;
			}
			data = new byte[length - 11];
			SkipBytes(11L);
			int read = 0;
			while (read < data.Length)
			{
				int count = BaseStream.Read(data, read, data.Length - read);
				if (count <= 0)
				{
					data = null;
					return false;
				}
				read += count;
			}
			return false;
		}
		SkipChunkData();
		return true;
	}

	private byte[] data;
}
