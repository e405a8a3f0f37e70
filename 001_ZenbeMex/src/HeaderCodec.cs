/*
 * Detects a fixed ASCII marker at the start of a byte array or stream. Input without the marker is
 * returned unchanged. Input with it has 38 bytes skipped and the rest decompressed through
 * StreamDecompressor.
 */
using System.IO;
using System.Text;

internal static class HeaderCodec
{
	/// <summary>
	/// Writes the marker, then value as 8 bytes, flag as 1 byte, the data length as 4 bytes, then
	/// the data. The extra capacity of 51 equals 38 + 8 + 1 + 4.
	/// </summary>
	public static byte[] EncodeHeader(byte[] data, long value, bool flag)
	{
		using MemoryStream output = new MemoryStream(51 + data.Length);
		using BinaryWriter binaryWriter = new BinaryWriter(output);
		binaryWriter.Write(Encoding.ASCII.GetBytes(StringTable.GetString(1247037354)));
		binaryWriter.Write(value);
		binaryWriter.Write(flag);
		binaryWriter.Write(data.Length);
		binaryWriter.Write(data);
		return output.ToArray();
	}

	public static byte[] DecodeHeader(byte[] data)
	{
		if (data == null)
		{
			return null;
		}
		using (MemoryStream stream = new MemoryStream(data))
		{
			if (!HasHeader(stream))
			{
				return data;
			}
		}
		using MemoryStream stream2 = new MemoryStream(data, 38, data.Length - 38);
		using MemoryStream memoryStream = StreamDecompressor.Decompress(stream2);
		return memoryStream.ToArray();
	}

	public static Stream DecodeStream(Stream stream)
	{
		if (!HasHeader(stream))
		{
			return stream;
		}
		long position = stream.Position;
		stream.Position += 38L;
		MemoryStream result = StreamDecompressor.Decompress(stream);
		stream.Position = position;
		return result;
	}

	private static bool HasHeader(Stream stream)
	{
		// The reader is left undisposed because disposing a BinaryReader closes its stream. The
		// position is restored after the peek.
		BinaryReader binaryReader = new BinaryReader(stream);
		if (!StreamHelper2.HasRemaining(binaryReader, 38))
		{
			return false;
		}
		long position = stream.Position;
		string header = Encoding.ASCII.GetString(binaryReader.ReadBytes(38));
		stream.Position = position;
		return header == StringTable.GetString(1247037354);
	}
}
