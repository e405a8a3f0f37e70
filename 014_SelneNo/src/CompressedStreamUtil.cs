/*
 * Detects a compressed stream by its first four bytes and inflates it through GZipDataStream into
 * a temporary file, or compresses a stream with an embedded file name; CopyStream copies bytes for
 * both.
 */
using System.IO;

internal static class CompressedStreamUtil
{
	public static bool TryLoad(Stream stream, out string fileName)
	{
		fileName = null;
		// IsCompressedHeader reads four bytes from position 0, so shorter streams are rejected
		// here first.
		if (stream.Length >= 4 && CompressedStreamUtil.IsCompressedHeader(stream))
		{
			fileName = CompressedStreamUtil.DecompressToTempFile(stream);
		}
		return fileName != null;
	}

	public static string DecompressToTempFile(Stream stream)
	{
		string text = NativeHelpers.CreateTempFile();
		using (FileStream fileStream = new FileStream(text, FileMode.Append, FileAccess.Write))
		{
			try
			{
				using (Stream gzipStream = new GZipDataStream(stream, CompressionDirection.Decompress, true))
				{
					CompressedStreamUtil.CopyStream(gzipStream, fileStream);
				}
			}
			catch
			{
				// A failed inflate deletes the file and yields null only if nothing was written;
				// partial output keeps its path.
				if (fileStream.Length == 0L)
				{
					fileStream.Close();
					File.Delete(text);
					text = null;
				}
			}
		}
		return text;
	}

	public static void WriteCompressed(Stream source, Stream destination, string fileName)
	{
		using (GZipDataStream gzipStream = new GZipDataStream(destination, CompressionDirection.Compress, true))
		{
			gzipStream.SetFileName(fileName);
			CompressedStreamUtil.CopyStream(source, gzipStream);
		}
	}

	public static bool IsCompressedHeader(Stream stream)
	{
		long position = stream.Position;
		// The caller's position is restored afterwards, so detection does not consume input.
		stream.Position = 0L;
		int signature = new BinaryReader(stream).ReadInt32();
		stream.Position = position;
		return signature == 134777631 || signature == 559903;
	}

	public static void CopyStream(Stream source, Stream destination)
	{
		byte[] array = new byte[8192];
		int count = 8192;
		while (count > 0)
		{
			count = source.Read(array, 0, array.Length);
			destination.Write(array, 0, count);
		}
	}
}
