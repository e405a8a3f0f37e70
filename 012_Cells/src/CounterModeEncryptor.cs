/*
 * Fills an output range from successive engine results. For each block it writes the seed, a
 * four-byte counter and the optional label into the engine, copies the engine's output, and then
 * advances the counter. Initialize must run first to set the seed and label. TransformBlocks
 * returns the requested length.
 */
using System;

internal class CounterModeEncryptor : BlockStreamBase
{
	/// <summary>
	/// Starting counter value. TransformBlocks reads it but never advances it, so every call starts
	/// again from the same counter.
	/// </summary>
	private int counter;

	private BlockCipher engine;

	private byte[] seed;

	private byte[] label;

	public CounterModeEncryptor(int counter, BlockCipher engine)
	{
		this.counter = counter;
		this.engine = engine;
	}

	/// <summary>
	/// A CipherInput supplies both the seed and the label, a BinaryPayload supplies the seed only,
	/// and any other type throws ArgumentException.
	/// </summary>
	public virtual void Initialize(BinaryBase parameters)
	{
		if (parameters is CipherInput)
		{
			CipherInput input = (CipherInput)parameters;
			this.seed = input.apql();
			this.label = input.apqm();
			return;
		}
		if (parameters is BinaryPayload)
		{
			BinaryPayload payload = (BinaryPayload)parameters;
			this.seed = payload.GetData();
			this.label = null;
			return;
		}
		throw new System.ArgumentException(StringPool.Lookup(-188392691));
	}

	public virtual BlockCipher GetEngine()
	{
		return this.engine;
	}

	public virtual int TransformBlocks(byte[] output, int offset, int length)
	{
		// Throws when offset + length is greater than output.Length.
		if (output.Length - length < offset)
		{
			throw new CipherException2(StringPool.Lookup(-188387332));
		}
		long total = (long)length;
		int blockSize = this.engine.Length();
		if (total > 8589934591L)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188387374));
		}
		// Rounds up: a length of 70 with a 32-byte engine gives 3 blocks, which copy 32, 32 and
		// then the last 6 bytes.
		int blockCount = (int)((total + (long)blockSize - 1L) / (long)blockSize);
		byte[] block = new byte[this.engine.Length()];
		byte[] counterBytes = new byte[4];
		ArrayUtil.bgqy((uint)this.counter, counterBytes, 0);
		// counterHigh is the counter with its low 8 bits cleared. Each time the last counter byte
		// wraps from 255 to 0, counterHigh grows by 256 and all four bytes are rewritten from it.
		long counterHigh = (long)(this.counter & -256);
		for (int i = 0; i < blockCount; i++)
		{
			// seed is null until Initialize runs, so reaching this line without Initialize throws
			// NullReferenceException.
			this.engine.WriteBytes(this.seed, 0, this.seed.Length);
			this.engine.WriteBytes(counterBytes, 0, 4);
			if (this.label != null)
			{
				this.engine.WriteBytes(this.label, 0, this.label.Length);
			}
			this.engine.CopyTo(block, 0);
			if (length > blockSize)
			{
				System.Array.Copy(block, 0, output, offset, blockSize);
				offset += blockSize;
				length -= blockSize;
			}
			else
			{
				System.Array.Copy(block, 0, output, offset, length);
			}
			counterBytes[3]++;
			if (counterBytes[3] == 0)
			{
				counterHigh += 256L;
				ArrayUtil.bgqy((uint)counterHigh, counterBytes, 0);
			}
		}
		this.engine.Flush();
		return (int)total;
	}
}
