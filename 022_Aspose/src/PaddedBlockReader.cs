/*
 * Unwraps padded blocks produced by a wrapped cipher transform. Each call runs that transform into
 * a reused scratch buffer and requires the first byte to be 2. It then requires the first zero
 * after it to sit at index 9 or later, and copies the bytes after that zero to the caller.
 * GetIvSize reports the wrapped size less 10, the largest payload the check allows. The wrapped
 * transform is owned here and disposed by Dispose.
 */
using System;

internal sealed class PaddedBlockReader : ICryptoTransformer, IDisposable
{
	private LazyCipherTransform cipher;
	/// <summary>
	/// Scratch buffer of the wrapped transform's size; every DecryptBlock call overwrites it, so
	/// calls on one instance must not overlap.
	/// </summary>
	private byte[] buffer;
	private readonly int blockSize;
	private readonly int ivSize;

	public PaddedBlockReader(LazyCipherTransform descriptor)
	{
		if (descriptor == null)
			throw new ArgumentNullException();

		if (descriptor.IsEncrypting())
			throw new NotSupportedException();

		this.cipher = descriptor;
		this.buffer = new byte[descriptor.GetIvSize()];

		this.blockSize = this.ReadBlockSize();
		this.ivSize = ComputeOutputSize();
	}

	int ReadBlockSize()
	{
		return this.cipher.GetBlockSize();
	}

	int ComputeOutputSize()
	{
		// Example: a wrapped size of 128 reports 118, the payload left when the zero sits at the
		// lowest accepted index, 9.
		return this.cipher.GetIvSize() - 10;
	}

	public int GetBlockSize()
	{
		return this.blockSize;
	}

	public int GetIvSize()
	{
		return this.ivSize;
	}

	public int Encrypt(byte[] source, int startIndex, int count, byte[] destination, int destinationIndex, System.Security.Cryptography.RandomNumberGenerator rand)
	{
		return this.DecryptBlock(source, startIndex, count, destination, destinationIndex, rand);
	}

	int DecryptBlock(byte[] source, int startIndex, int count, byte[] destination, int destinationIndex, System.Security.Cryptography.RandomNumberGenerator rand)
	{
		//  Get the coder type.
		var decompressedSize = this.cipher.GetIvSize();
		var buffer = this.buffer;

		// Example: size 16 and the first zero at index 12 give a start of 13, so 3 bytes at
		// indexes 13 to 15 are copied.
		this.cipher.Encrypt(source, startIndex, count, buffer, 0, rand);
		byte encoderType = buffer[0];
		bool wrongType = encoderType != 2;

		var decompressedDataSize = FindSeparator(encoderType, buffer, 0, decompressedSize);
		// Turns the zero's index into the first payload index; a missing zero (-1) becomes 0 and
		// fails the check below.
		decompressedDataSize++;
		if (wrongType || decompressedDataSize < 10)
			throw new InvalidOperationException(StringTable.DecodeString(2109498109));

		var actualDataSize = decompressedSize - decompressedDataSize;
		Buffer.BlockCopy(buffer, decompressedDataSize, destination, destinationIndex, actualDataSize);
		return actualDataSize;
	}

	private static int FindSeparator(byte encoderType, byte[] buffer, int start, int end)
	{
		// Skips the type byte at start and scans indexes start+1 through start+end-1.
		for (int i = start + 1; i != start + end; ++i)
		{
			if (buffer[i] == 0)
			{
				return i;
			}
		}

		return -1;
	}

	#region IDisposable Members

	public void Dispose()
	{
		if (this.cipher != null)
		{
			this.cipher.Dispose();
			this.cipher = null;
		}
	}

	#endregion
}
