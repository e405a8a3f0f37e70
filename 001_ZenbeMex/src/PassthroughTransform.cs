/*
 * Cipher wrapper whose block processing always calls the base implementation with mode 1, whatever
 * mode is passed. It derives key and prefix bytes by repeatedly feeding passwordBytes and
 * saltBytes to the supplied IByteStream, chaining each output block into the next round.
 */
using System;

internal sealed class PassthroughTransform : CipherBase
{
	public PassthroughTransform()
		: this(new SystemRandomSource())
	{
	}

	public PassthroughTransform(IByteStream digest)
	{
		this.digest = digest;
	}

	public override void ProcessBlock(byte[] input, byte[] output, int mode)
	{
		base.ProcessBlock(input, output, 1);
	}

	public void EncryptBlock(byte[] input, byte[] output)
	{
		base.ProcessBlock(input, output, 1);
	}

	private byte[] DeriveBytes(int length)
	{
		// Each round's output fills a buffer sized by digest.GetPosition(), and rounds continue
		// until length bytes are collected; the last round contributes only the remainder. Before
		// every further round the stream is flushed and seeded with the previous output, so round
		// two takes output one, then password, then salt.
		byte[] array = new byte[this.digest.GetPosition()];
		byte[] array2 = new byte[length];
		int num = 0;
		for (;;)
		{
			this.digest.WriteChunk(passwordBytes, 0, passwordBytes.Length);
			this.digest.WriteChunk(saltBytes, 0, saltBytes.Length);
			this.digest.ReadInto(array, 0);
			int num2 = ((length > array.Length) ? array.Length : length);
			Array.Copy(array, 0, array2, num, num2);
			num += num2;
			length -= num2;
			if (length == 0)
			{
				break;
			}
			this.digest.Flush();
			this.digest.WriteChunk(array, 0, array.Length);
		}
		return array2;
	}

	public override ICipherParameters CreateReader(string algorithm, int keySize)
	{
		// Sizes arrive in bits, so a keySize of 256 derives 32 bytes.
		keySize /= 8;
		byte[] array = this.DeriveBytes(keySize);
		return ByteDecoder.CreateKey(algorithm, array, 0, keySize);
	}

	public override ICipherParameters CreateReaderWithPrefix(string algorithm, int keySize, int ivSize)
	{
		keySize /= 8;
		ivSize /= 8;
		// One derived run serves both parts: the key bytes come first and the ivSize bytes follow
		// them in the same array. For example, 128 and 128 bits derive 32 bytes, split 16 and 16.
		byte[] array = this.DeriveBytes(keySize + ivSize);
		return new ByteWrapper2(ByteDecoder.CreateKey(algorithm, array, 0, keySize), array, keySize, ivSize);
	}

	public override ICipherParameters CreateBuffer(int keySize)
	{
		keySize /= 8;
		return new KeyParameter(this.DeriveBytes(keySize), 0, keySize);
	}

	private readonly IByteStream digest;
}
