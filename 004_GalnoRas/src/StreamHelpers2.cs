/*
 * Static stream helpers for copying, rewinding, reading whole content, writing bytes or text, and
 * building short fingerprints from a stream's length plus bytes taken around its middle.
 * ReadAllBytes and ReadMiddleBytes restore a seekable stream's position. CopyStream, CopyToMemory
 * and ReadAllText leave their input streams moved.
 */
using System;
using System.IO;
using System.Text;

internal static class StreamHelpers2
{
	public static void CopyStream(Stream source, Stream destination)
	{
		int count;
		// Copies from the source's current position to its end in 81920-byte chunks.
		byte[] buffer = new byte[81920];
		while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
		{
			destination.Write(buffer, 0, count);
		}
	}

	public static void RewindStream(Stream stream)
	{
		stream.Seek(0L, SeekOrigin.Begin);
	}

	public static void RewindIfSeekable(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (stream.CanSeek)
		{
			RewindStream(stream);
		}
	}

	public static void WriteAll(Stream stream, byte[] data)
	{
		stream.Write(data, 0, data.Length);
	}

	public static string ReadAllText(Stream stream, Encoding encoding)
	{
		// Reads from the start when possible; with a null encoding it falls back to UTF-8.
		RewindIfSeekable(stream);
		StreamReader streamReader = new StreamReader(stream, encoding ?? Encoding.UTF8);
		return streamReader.ReadToEnd();
	}

	public static byte[] ReadAllBytes(Stream stream)
	{
		byte[] result;
		long position = 0L;
		if (stream.CanSeek)
		{
			position = stream.Position;
			stream.Position = 0L;
		}
		try
		{
			byte[] buffer = new byte[4096];
			int totalRead = 0;
			int bytesRead;
			// When the buffer fills, one probe byte tells whether more data follows. A 4096-byte
			// stream ends with a zero-length Read and no resize. A 5000-byte stream doubles the
			// buffer to 8192 at byte 4097 and is then trimmed to 5000.
			while ((bytesRead = stream.Read(buffer, totalRead, buffer.Length - totalRead)) > 0)
			{
				totalRead += bytesRead;
				if (totalRead != buffer.Length)
				{
					continue;
				}
				int nextByte = stream.ReadByte();
				if (nextByte != -1)
				{
					byte[] larger = new byte[buffer.Length * 2];
					Buffer.BlockCopy(buffer, 0, larger, 0, buffer.Length);
					Buffer.SetByte(larger, totalRead, (byte)nextByte);
					buffer = larger;
					totalRead++;
				}
			}
			result = buffer;
			if (buffer.Length != totalRead)
			{
				result = new byte[totalRead];
				Buffer.BlockCopy(buffer, 0, result, 0, totalRead);
			}
		}
		finally
		{
			if (stream.CanSeek)
			{
				stream.Position = position;
			}
		}
		return result;
	}

	public static string GetFingerprintHex(Stream stream)
	{
		long length = stream.Length;
		StringBuilder stringBuilder = new StringBuilder();
		// Example: length 1000 gives "3e8", so count = (12 - 3) / 2 = 4 and 8 hex digits follow,
		// for 11 characters.
		stringBuilder.Append(length.ToString("x2"));
		if (stream.CanSeek)
		{
			int count = (12 - stringBuilder.Length) / 2;
			byte[] buffer = ReadMiddleBytes(stream, count);
			foreach (byte b in buffer)
			{
				stringBuilder.Append($"{b:x2}");
			}
		}
		return stringBuilder.ToString();
	}

	public static string GetFingerprintDecimal(Stream stream)
	{
		long length = stream.Length;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(length.ToString());
		// Prepends the decimal length but still appends the bytes as hex; length 1000 gives count
		// (36 - 4) / 2 = 16, so the string is 36 characters.
		int count = (36 - stringBuilder.Length) / 2;
		byte[] buffer = ReadMiddleBytes(stream, count);
		foreach (byte b in buffer)
		{
			stringBuilder.Append($"{b:x2}");
		}
		return stringBuilder.ToString();
	}

	private static byte[] ReadMiddleBytes(Stream stream, int count)
	{
		byte[] result;
		byte[] buffer = new byte[count];
		long originalPosition = 0L;
		if (stream.CanSeek)
		{
			long position = 0L;
			originalPosition = stream.Position;
			if (stream.Length > count)
			{
				// Starts about half of count before the rounded-up midpoint. For length 11 and
				// count 4, this is 6 - 2 = 4. Streams no longer than count are read from 0.
				position = Math.DivRem(stream.Length, 2L, out var remainder) + remainder;
				position -= count / 2;
			}
			stream.Position = position;
		}
		try
		{
			// A single Read may return fewer than count bytes; unfilled slots remain zero.
			stream.Read(buffer, 0, count);
			result = buffer;
		}
		finally
		{
			if (stream.CanSeek)
			{
				stream.Position = originalPosition;
			}
		}
		return result;
	}

	public static void CloseAndDispose(Stream stream)
	{
		stream.Close();
		stream.Dispose();
	}

	public static MemoryStream CopyToMemory(Stream stream)
	{
		MemoryStream memoryStream = new MemoryStream();
		CopyStream(stream, memoryStream);
		// Copies from the source's current position; the returned stream is rewound to 0.
		RewindStream(memoryStream);
		return memoryStream;
	}

	public static void WriteText(string text, Stream stream, Encoding encoding)
	{
		if (encoding == null)
		{
			// Encoding.Default depends on the runtime and differs from ReadAllText's UTF-8
			// fallback.
			encoding = Encoding.Default;
		}
		byte[] bytes = encoding.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}
