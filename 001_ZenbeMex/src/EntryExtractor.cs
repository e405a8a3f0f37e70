/*
 * Reads a directory with nzg.dbth and then its entry headers. Each entry's bytes are copied into a
 * BinaryEntryWriter, and entries for which IsNonEmpty is true are zlib-decompressed first. Returns
 * the writer's output, or null when no directory is read.
 */
using System.IO;
internal static class EntryExtractor
{
	public static byte[] ExtractBytes(Stream stream)
	{
		EndianBinaryReader reader = new EndianBinaryReader(stream);
		byte[] result;
		nzg directory = nzg.dbth(reader);
		if (directory == null)
		{
			result = null;
		}
		else
		{
			BoxHeader[] array = ReadHeaders(reader, directory.dbth());
			BinaryEntryWriter writer = new BinaryEntryWriter();
			BoxHeader[] array2 = array;
			foreach (BoxHeader header in array2)
			{
				// Size() is used as an absolute stream position and Start() as the number of bytes
				// to read. End() gives the decompressed length.
				reader.BaseStream.Seek(header.Size(), SeekOrigin.Begin);
				byte[] array3 = reader.ReadBytes((int)header.Start());
				if (header.IsNonEmpty())
				{
					array3 = CompressionHelper.DecompressBytesSized(array3, (int)header.End(), BufferMode.Zlib);
				}
				writer.azai(header.Code(), array3);
			}
			result = writer.azaj();
		}
		return result;
	}

	private static BoxHeader[] ReadHeaders(EndianBinaryReader reader, int count)
	{
		BoxHeader[] array = new BoxHeader[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = BoxHeader.Read(reader);
		}
		return array;
	}
}
