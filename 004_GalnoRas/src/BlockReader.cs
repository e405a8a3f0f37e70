/// <summary>
/// Wraps a decrypting transform and strips the padding from each block it decrypts. A transform
/// that encrypts is rejected.
/// </summary>
internal sealed class BlockReader : BlockTransform, System.IDisposable
{
	private RecyclingTransform transform;
	private byte[] buffer;
	private readonly int inputBlockSize;
	private readonly int outputBlockSize;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BlockReader"/> class.
	/// </summary>
	/// <param name="transform">The transform that decrypts each block.</param>
	/// <exception cref="System.ArgumentNullException">transform is null.</exception>
	/// <exception cref="System.NotSupportedException">transform encrypts.</exception>
	public BlockReader(RecyclingTransform transform)
	{
		if (transform == null)
			throw new System.ArgumentNullException();
		if (transform.IsEncrypting())
			throw new System.NotSupportedException();
		this.transform = transform;
		// Scratch space for each decrypted block. Every call reuses it, so one instance must not
		// decrypt two blocks at once.
		buffer = new byte[transform.OutputBlockSize()];
		inputBlockSize = ReadInputBlockSize();
		outputBlockSize = ReadOutputBlockSize();
	}
	
	private int ReadInputBlockSize()
	{
		return transform.InputBlockSize();
	}
	
	private int ReadOutputBlockSize()
	{
		// Each block carries at least 10 bytes of overhead (see the check in DecryptBlock). A
		// 128-byte block therefore yields at most 118 data bytes.
		return transform.OutputBlockSize() - 10;
	}
	
	/// <summary>
	/// Returns the size, in bytes, used to align ciphertext blocks.
	/// </summary>
	/// <value>The size, in bytes, used to align ciphertext blocks.</value>
	[System.Runtime.CompilerServices.SpecialName]
	public int InputBlockSize()
	{
		return inputBlockSize;
	}

	/// <summary>
	/// Returns the largest number of bytes that a single call to
	/// <see cref="TransformWithRandom(byte[], int, int, byte[], int, System.Security.Cryptography.RandomNumberGenerator)"/> can write.
	/// </summary>
	/// <value>The largest number of bytes written by a single call.</value>
	[System.Runtime.CompilerServices.SpecialName]
	public int OutputBlockSize()
	{
		return outputBlockSize;
	}
	
	/// <summary>
	/// Decrypts an input block and removes its padding.
	/// </summary>
	/// <param name="inputBuffer">The buffer that contains the block to process.</param>
	/// <param name="inputOffset">The zero-based offset in <paramref name="inputBuffer"/>
	/// at which processing begins.</param>
	/// <param name="inputCount">Number of encrypted bytes in the input block.</param>
	/// <param name="outputBuffer">The buffer to write the depadded block into.</param>
	/// <param name="outputOffset">The offset in <paramref name="outputBuffer"/> to
	/// begin writing the depadded block.</param>
	/// <param name="rng">Source of entropy for the encryption process.</param>
	/// <returns>The number of bytes written to <paramref name="outputBuffer"/>.</returns>
	public int TransformWithRandom(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset, System.Security.Cryptography.RandomNumberGenerator rng)
	{
		return DecryptBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset, rng);
	}

	/// <summary>
	/// Decrypts an input block, removes any padding in the decrypted
	/// vector, and returns the result.
	/// </summary>
	/// <param name="inputBuffer">The buffer that contains the block to process.</param>
	/// <param name="inputOffset">The zero-based offset in <paramref name="inputBuffer"/>
	/// at which processing begins.</param>
	/// <param name="inputCount">Number of encrypted bytes in the input block.</param>
	/// <param name="outputBuffer">The buffer to write the depadded block into.</param>
	/// <param name="outputOffset">The offset in <paramref name="outputBuffer"/> to
	/// begin writing the depadded block.</param>
	/// <param name="rng">Source of entropy for the encryption process.</param>
	/// <returns>The number of bytes returned after depadding.</returns>
	/// <exception cref="System.InvalidOperationException"><paramref name="inputBuffer"/> does not
	/// decrypt to a valid PKCS #1 1.5 block.</exception>
	private int DecryptBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset, System.Security.Cryptography.RandomNumberGenerator rng)
	{
		var invalid = false;
		int outCount;

		var blockLength = transform.OutputBlockSize();
		
		var plainText = buffer;
		// rng is passed straight through to the wrapped transform.
		transform.TransformWithRandom(inputBuffer, inputOffset, inputCount, plainText, 0, rng);

		var blockType = plainText[0];

		// Byte 0 must be block type 2. A mismatch is only recorded here, so the separator search
		// still runs before the block is rejected.
		if (blockType != 2)
			invalid = true;

		// Data starts after the first zero byte past byte 0. With no zero, FindData returns -1 and
		// outCount becomes 0, which fails the check below.
		outCount = FindData(blockType, plainText, 0, blockLength) + 1;
		// The separator must sit at index 9 or later, which leaves at least 8 non-zero padding
		// bytes.
		if (invalid || outCount < 10)
			throw new System.InvalidOperationException("Invalid block.");

		// Example: a 128-byte block with its separator at index 20 gives outCount 21, and 107
		// bytes are copied.
		var clearCount = blockLength - outCount;
		System.Buffer.BlockCopy(plainText, outCount, outputBuffer, outputOffset, clearCount);

		return clearCount;
	}

	private static int FindData(byte blockType, byte[] inputBuffer, int inputOffset, int blockLength)
	{
		// The scan runs from the byte after the block type to the end of the block. blockType
		// itself is not consulted.
		for(var i = inputOffset + 1; i != inputOffset + blockLength; ++i)
			if(inputBuffer[i] == 0)
				return i;

		// no data in block
		return -1;
	}
	
	#region IDisposable Members

	public void Dispose()
	{
		// Clearing the field makes a second Dispose do nothing.
		if (transform != null) {
			transform.Dispose();
			transform = null;
		}
	}

	#endregion
}
