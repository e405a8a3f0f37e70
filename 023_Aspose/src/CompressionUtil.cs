using System;

/// <summary>
/// Static entry points that reject a null array with ArgumentNullException and then hand the bytes
/// to a new codec object on each call. Compress returns the result of LzRleDecompressor.Decompress.
/// Decompress and CompressWithBlockSize return LzmaEncoder.Encode, and the latter builds its
/// encoder with the caller's block size.
/// </summary>
internal sealed class CompressionUtil
{
	public CompressionUtil()
	{
	}

	public static byte[] Compress(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405636127));
		}
		LzRleDecompressor decompressor = new LzRleDecompressor();
		return decompressor.Decompress(data);
	}

	public static byte[] Decompress(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405636108));
		}
		LzmaEncoder encoder = new LzmaEncoder();
		return encoder.Encode(data);
	}

	public static byte[] CompressWithBlockSize(byte[] data, int blockSize)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405636101));
		}
		// The block size is checked before any encoder is created, so 1 is the smallest value
		// accepted and 0 or a negative value throws ArgumentException.
		if (blockSize < 1)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405636338), ResourceStrings.GetString(-1405636299));
		}
		LzmaEncoder encoder = new LzmaEncoder(blockSize);
		return encoder.Encode(data);
	}
}
