/*
 * Reads a style-key record as a four-integer entity used as its kind, then a 32-bit count, then
 * that many UTF-16 code units used as its label. The caller's record is replaced only when the
 * read succeeds.
 */
using System;
using System.IO;

internal sealed class FontDataReader
{
	internal bool TryRead(ref RecordWithTarget record, Stream streamToRead)
	{
		BinaryReader binaryReader = new BinaryReader(streamToRead);
		StyleKey2 styleKey = new StyleKey2(record);
		styleKey.SetKind((GridBox)(object)new QuadIntReader().ReadEntity(binaryReader));
		styleKey.SetVersion(binaryReader.ReadUInt32());
		uint num = styleKey.GetVersion();
		// The count is widened before doubling, so 4,000,000,000 gives 8,000,000,000 bytes instead
		// of wrapping; that exceeds int.MaxValue, so the method returns false.
		ulong byteCount = (ulong)num * 2UL;
		if (byteCount > int.MaxValue)
		{
			return false;
		}
		byte[] array = ReadAvailableBytes(binaryReader, (int)byteCount);
		styleKey.SetLabel(System.Text.Encoding.Unicode.GetString(array));
		record = styleKey;
		return true;
	}

	private static byte[] ReadAvailableBytes(BinaryReader reader, int count)
	{
		using (MemoryStream buffer = new MemoryStream())
		{
			// Reads in chunks of at most 81920 bytes and stops at end of stream, so a short stream
			// yields a shorter label instead of throwing.
			byte[] chunk = new byte[Math.Min(count, 81920)];
			int remaining = count;
			while (remaining > 0)
			{
				int read = reader.Read(chunk, 0, Math.Min(remaining, chunk.Length));
				if (read == 0)
				{
					break;
				}
				buffer.Write(chunk, 0, read);
				remaining -= read;
			}
			return buffer.ToArray();
		}
	}
}
