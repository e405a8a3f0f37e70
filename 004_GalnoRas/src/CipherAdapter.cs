/*
 * Wraps either a block cipher or a transform behind one set of calls, depending on which
 * constructor ran, so one of the two fields is set and the other stays null. Block processing
 * needs the cipher, while stream, value and byte-range calls need the transform. Each call checks
 * its field first, so calling the wrong kind throws ArgumentException. ReleaseCiphers resets
 * whichever object is present.
 */
using System;
using System.IO;

/// <summary>
/// Platform abstraction for cryptography library. Manual porting by design.
/// </summary>
[Metadata("Platform abstraction for cryptography library. Manual porting by design.")]
internal sealed class CipherAdapter
{
	private readonly ICryptoTransform2 transform;
	private readonly ICipher cipher;

	internal CipherAdapter(ICryptoTransform2 x)
	{
		EnsureNotNull(x);

		this.transform = x;
	}

	internal CipherAdapter(ICipher x)
	{
		EnsureNotNull(x);

		this.cipher = x;
	}

	/// <summary>
	/// Returns the block size of whichever object is held, checking the transform first.
	/// </summary>
	public int GetOutputLength()
	{
		if (transform != null)
		{
			return transform.BlockSize();
		}

		return cipher.BlockSize();
	}

	public void ReleaseCiphers()
	{
		if (transform != null)
		{
			transform.Reset();
		}
		if (cipher != null)
		{
			cipher.__n9ec00e6ff09cedc8b75fa9cd();
		}
	}

	public void ProcessBlock(byte[] array, int num, byte[] src, int num2)
	{
		EnsureNotNull(cipher);

		cipher.Process(array, num, src, num2);
	}

	public void ProcessStream(Stream st1, Stream st2)
	{
		EnsureNotNull(transform);

		StreamUtils.CopyStream(new TransformStream(st1, transform, null), st2);
	}

	public int ProcessValue(int num)
	{
		EnsureNotNull(transform);

		return transform.__nb4428c8dada7c777a6778030(num);
	}

	public int ProcessBytes(byte[] src, byte[] dst, int num)
	{
		EnsureNotNull(transform);

		return transform.__nb4428c8dada7c777a6778030(src, dst, num);
	}

	public int ProcessRange(byte[] src, int num, int num2, byte[] dst, int num3)
	{
		EnsureNotNull(transform);

		return transform.__nb4428c8dada7c777a6778030(src, num, num2, dst, num3);
	}

	/// <summary>
	/// Runs src[num..num+num2) through a TransformStream and fills dst from num3 until dst is full
	/// or a read returns 0. With a 16-byte dst and num3 of 4, at most 12 bytes are written. The
	/// return value is the number of bytes written.
	/// </summary>
	public int ReadThroughCipher(byte[] src, int num, int num2, byte[] dst, int num3)
	{
		EnsureNotNull(transform);

		int total = 0;
		using (var memoryStream = new MemoryStream(src, num, num2))
		using (var transformStream = new TransformStream(memoryStream, transform, null))
		{
			int read;
			while (total < dst.Length - num3 && (read = transformStream.Read(dst, num3 + total, dst.Length - num3 - total)) > 0)
			{
				total += read;
			}
		}

		return total;
	}

	public int ProcessBytesAt(byte[] array, int num)
	{
		EnsureNotNull(transform);

		return transform.__nb4428c8dada7c777a6778030(array, num);
	}

	private static void EnsureNotNull(object obj)
	{
		if (obj == null)
		{
			throw new ArgumentException("Cipher cannot be null");
		}
	}
}
