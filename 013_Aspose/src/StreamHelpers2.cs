/*
 * Stream utilities: exposing a MemoryStream's buffer, copying in 32 KB blocks, choosing a backing
 * stream by size, and writing a StringBuilder through a StreamWriter in chunks of at most 10922
 * characters.
 */
using System.IO;
using System.Text;

internal static class StreamHelpers2
{
	public static bool TryGetBuffer(Stream stream, out byte[] buffer)
	{
		buffer = null;
		if (stream is MemoryStream memoryStream)
		{
			try
			{
				// GetBuffer throws when the buffer is not exposable; that case returns false with
				// a null buffer.
				buffer = memoryStream.GetBuffer();
				return true;
			}
			catch
			{
			}
		}
		return false;
	}

	public static void CopyStream(Stream source, Stream destination)
	{
		byte[] buffer = new byte[32768];
		int count;
		while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, count);
		}
	}

	public static Stream CreateStream(long size, bool useTempFile)
	{
		// Sizes above 64 MiB (67108864 bytes) get a ChunkedStream regardless of useTempFile.
		if (67108864 < size)
		{
			return new ChunkedStream();
		}
		if (useTempFile)
		{
			return new TempFileStream();
		}
		return new MemoryStream();
	}

	public static void WriteText(StringBuilder text, Stream stream)
	{
		stream.SetLength(stream.Length + text.Length);
		StreamWriter streamWriter = new StreamWriter(stream);
		int length = text.Length;
		char[] chunk = new char[System.Math.Min(length, 10922)];
		int position = 0;
		while (position < length)
		{
			int count = System.Math.Min(chunk.Length, length - position);
			text.CopyTo(position, chunk, 0, count);
			streamWriter.Write(chunk, 0, count);
			position += count;
		}
		streamWriter.Flush();
	}
}
