/*
 * Runs a block cipher as a byte stream cipher: a counter block, seeded at Reset by encrypting the
 * initial vector, is incremented and encrypted at the start of each block, and each input byte is
 * XORed with the next byte of that keystream. Initialize must be called first; position holds how
 * far into the current keystream block the next byte is.
 */
using System;

internal sealed class OfbTransform : IStreamCipher, IStreamTransform
{
	private byte[] initialVector;

	private readonly int blockSize;

	private byte[] counter;

	private byte[] keyStream;

	private bool initialized;

	private int position;

	private readonly IStreamTransform cipher;

	public IStreamTransform GetInner()
	{
		return cipher;
	}

	public OfbTransform(IStreamTransform cipher)
	{
		this.cipher = cipher;
		initialVector = new byte[cipher.GetPosition()];
		blockSize = cipher.GetPosition();
		counter = new byte[cipher.GetPosition()];
		keyStream = new byte[cipher.GetPosition()];
	}
	/// <summary>
	/// The IV is right-aligned into a zeroed block of the cipher's size, so a shorter IV gets
	/// leading zeros; an IV longer than the block gives a negative index and Array.Copy throws.
	/// Parameters other than CascadeStream throw ArgumentException.
	/// </summary>
	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		byte[] array = null;
		int destinationIndex = 0;
		initialized = true;
		if (parameters is CascadeStream ivParameters)
		{
			byte[] initVector = ivParameters.GetIV();
			array = initVector;
			destinationIndex = initialVector.Length - array.Length;
			Array.Clear(initialVector, 0, initialVector.Length);
			Array.Copy(array, 0, initialVector, destinationIndex, array.Length);
			parameters = ivParameters.GetParameters();
		}
		else
		{
			throw new ArgumentException(StringPool.Lookup(-188374777));
		}
		if (parameters != null)
		{
			// The inner cipher is set up for encryption in both directions, since XOR with the
			// keystream both encrypts and decrypts.
			cipher.Initialize(true, parameters);
		}
		Reset();
	}
	public string GetText => cipher.GetText + StringPool.Lookup(-188374556);

	public bool IsDone => true;

	public int GetPosition() => cipher.GetPosition();

	public byte Transform(byte input) => ProcessByte(input);

	public int TransformBlock(byte[] inBuf, int inOff, byte[] outBuf, int outOff)
	{
		if (inBuf.Length - inOff < GetPosition())
		{
			throw new CipherException2(StringPool.Lookup(-188398059));
		}
		if (outBuf.Length - outOff < GetPosition())
		{
			throw new CipherException2(StringPool.Lookup(-188398025));
		}
		TransformBlock(inBuf, inOff, GetPosition(), outBuf, outOff);
		return GetPosition();
	}
	public void Reset()
	{
		if (initialized)
		{
			cipher.TransformBlock(initialVector, 0, counter, 0);
		}
		cipher.Reset();
		position = 0;
	}
	public void TransformBlock(byte[] input, int inOff, int length, byte[] output, int outOff)
	{
		if (outOff + length > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188398025));
		}
		if (inOff + length > input.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188374552));
		}
		int inIndex = inOff;
		int inEnd = inOff + length;
		int outIndex = outOff;
		while (inIndex < inEnd)
		{
			output[outIndex++] = ProcessByte(input[inIndex++]);
		}
	}
	/// <summary>
	/// At position 0 a fresh keystream block is made before its first byte is used; position wraps
	/// to 0 after a block's last byte, so with a 16-byte block the 17th byte triggers a new block.
	/// </summary>
	protected byte ProcessByte(byte input)
	{
		int index;
		if (position == 0)
		{
			IncrementCounter(0);
			UpdateCounter();
			cipher.TransformBlock(counter, 0, keyStream, 0);
			byte[] array = keyStream;
			index = position;
			position = index + 1;
			return (byte)(array[index] ^ input);
		}
		byte[] array2 = keyStream;
		index = position;
		position = index + 1;
		byte result = (byte)(array2[index] ^ input);
		if (position == counter.Length)
		{
			position = 0;
		}
		return result;
	}
	/// <summary>
	/// Adds one with carry from the given byte toward higher indices: {0xFF, 0x00} becomes {0x00,
	/// 0x01}, and an all-0xFF counter wraps to all zeros.
	/// </summary>
	private void IncrementCounter(int start)
	{
		for (int i = start; i < counter.Length; i++)
		{
			byte b = (byte)(counter[i] + 1);
			counter[i] = b;
			if (b != 0)
			{
				break;
			}
		}
	}
	private void UpdateCounter()
	{
	}
}
