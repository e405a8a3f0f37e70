using System.IO;

/// <summary>
/// Reads a binary block into an image item
/// </summary>
internal sealed class BlockReader2
{
	/// <summary>
	/// Reads the block whose first four bytes are already known
	/// </summary>
	/// <param name="image">Image item, replaced by the read item</param>
	/// <param name="reader">Binary reader</param>
	/// <param name="byteSize">Block size in bytes</param>
	/// <param name="header">First four bytes of the block</param>
	/// <returns>Always true</returns>
	public static bool Read(ref ImageWrapper2 image, BinaryReader reader, int byteSize, int header)
	{
		Stream stream = reader.BaseStream;
		if (byteSize < 4 || (stream.CanSeek && byteSize - 4 > stream.Length - stream.Position))
		{
			throw new InvalidDataException("Block size is out of range.");
		}

		BinaryValueItem item = new BinaryValueItem(image);
		item.SetDepth(byteSize);
		byte[] data = new byte[byteSize];
		data[0] = (byte)header;
		data[1] = (byte)(header >> 8);
		data[2] = (byte)(header >> 16);
		data[3] = (byte)(header >> 24);
		int offset = 4;
		while (offset < data.Length)
		{
			int read = stream.Read(data, offset, data.Length - offset);
			if (read <= 0)
			{
				throw new EndOfStreamException();
			}
			offset += read;
		}
		item.SetData(data);
		image = item;
		return true;
	}
}
