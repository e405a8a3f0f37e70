/*
 * Reads and writes a raster block framed by an Int32 byte-count prefix; writing buffers the
 * payload in memory so the prefix is known before the payload is written.
 */
using System.IO;

internal static class BlockSerializer6
{
	public static ValueHolder6 ReadBlock(BinaryReader reader)
	{
		ValueHolder6 result = new ValueHolder6();
		int length = reader.ReadInt32();
		long position = reader.BaseStream.Position;
		result.SetValue(RasterBlockSerializer.ReadBlock(reader, true, length));
		// Reading past the declared length throws; reading fewer bytes is accepted and leaves the
		// stream short of the block's end.
		if ((int)(reader.BaseStream.Position - position) > length)
		{
			throw new BlockFormatException(ResourceStrings2.GetString(-923686363));
		}

		return result;
	}

	public static void WriteBlock(ValueHolder6 value, BinaryWriter writer)
	{
		byte[] array;

		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				RasterBlockSerializer.WriteBlock(value.GetValue(), binaryWriter, true);
			}

			array = memoryStream.ToArray();
		}

		writer.Write(array.Length);
		writer.Write(array, 0, array.Length);
	}
}
