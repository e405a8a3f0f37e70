/// <summary>
/// Compresses and decompresses whole byte arrays with Brotli or zlib, entirely in memory. Each
/// method wraps the input in a MemoryStream, pipes it through the codec stream and returns what
/// collected in an output MemoryStream as a new array. CompressBrotli takes a length so that only a
/// prefix of a larger buffer is encoded.
/// </summary>
static class CompressionHelpers
{
	public static byte[] DecompressBrotli(byte[] data)
	{
		using var source = new global::System.IO.MemoryStream(data);
		using var decompressor = new global::System.IO.Compression.BrotliStream(source, global::System.IO.Compression.CompressionMode.Decompress);
		using var output = new global::System.IO.MemoryStream();
		decompressor.CopyTo(output);
		// MemoryStream.ToArray still returns the contents after Close, so closing before the copy
		// is taken loses nothing.
		output.Close();
		return output.ToArray();
	}

	public static byte[] CompressBrotli(byte[] data, int length)
	{
		using var source = new global::System.IO.MemoryStream(data, 0, length);
		using var output = new global::System.IO.MemoryStream();
		// The compressor sits in its own using block so it is disposed, which writes its final
		// bytes, before output is read; reading inside the block would give a truncated stream.
		using (var compressor = new global::System.IO.Compression.BrotliStream(output, global::System.IO.Compression.CompressionMode.Compress))
		{
			source.CopyTo(compressor);
		}
		output.Close();
		return output.ToArray();
	}

	public static byte[] CompressZlib(byte[] bytes)
	{
		using var stream = new global::System.IO.MemoryStream();
		using (var zipStream = new global::System.IO.Compression.ZLibStream(stream, global::System.IO.Compression.CompressionLevel.SmallestSize))
		{
			zipStream.Write(bytes, 0, bytes.Length);
		}
		return stream.ToArray();
	}

	public static byte[] DecompressZlib(byte[] data)
	{
		using (global::System.IO.MemoryStream stream = new(data))
		{
			using global::System.IO.MemoryStream output = new();
			// The zlib reader is disposed before ToArray, but the whole output has already been
			// copied by then.
			using (global::System.IO.Compression.ZLibStream zipStream = new(stream, global::System.IO.Compression.CompressionMode.Decompress))
			{
				zipStream.CopyTo(output);
			}
			return output.ToArray();
		}
	}
}
