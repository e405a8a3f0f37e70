using System;

/// <summary>Derives output bytes from an HMAC, one counter block at a time</summary>
internal sealed class BlockCounterCipher : IStreamWriter
{
	/// <summary>the HMAC used for extraction and expansion</summary>
	private HmacTransform hmac;
	/// <summary>the block size in bytes</summary>
	private int blockSize;
	/// <summary>context information mixed into every block</summary>
	private byte[] info;
	/// <summary>the last generated block</summary>
	private byte[] currentBlock;
	/// <summary>number of bytes generated so far</summary>
	private int generated;

	/// <summary>Initializes a new instance of the <see cref="BlockCounterCipher" /> class</summary>
	/// <param name="stream">The underlying stream of the HMAC</param>
	public BlockCounterCipher(IByteStream stream)
	{
		hmac = new HmacTransform(stream);
		// The block size is the HMAC output length, taken from the stream.
		blockSize = stream.GetPosition();
	}

	/// <summary>Sets the parameters</summary>
	/// <param name="parms">The derivation parameters</param>
	public void WriteHeader(CipherParameters3 parms)
	{
		DerivationParameters derivation = parms as DerivationParameters;
		if (derivation == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077767416), StringTable2.Lookup(-2077767342));
		}

		// With SkipExtract the key material is used directly as the HMAC key; otherwise an extract
		// step first derives a pseudorandom key from salt and key material.
		if (derivation.SkipExtract())
		{
			hmac.Attach(new KeyParameter(derivation.GetKeyMaterial()));
		}
		else
		{
			hmac.Attach(Extract(derivation.GetSalt(), derivation.GetKeyMaterial()));
		}

		info = derivation.GetInfo();
		generated = 0;
		// Resets the output position, so each WriteHeader restarts the output from the first
		// block.
		currentBlock = new byte[blockSize];
	}

	private KeyParameter Extract(byte[] salt, byte[] keyMaterial)
	{
		if (salt == null)
		{
			// A null salt becomes a zero-filled key of blockSize bytes.
			hmac.Attach(new KeyParameter(new byte[blockSize]));
		}
		else
		{
			hmac.Attach(new KeyParameter(salt));
		}

		hmac.WriteBytes(keyMaterial, 0, keyMaterial.Length);
		byte[] prk = new byte[blockSize];
		hmac.ReadBytes(prk, 0);
		return new KeyParameter(prk);
	}

	private void ExpandNext()
	{
		// The counter is 1-based and sent as one byte, so at most 255 blocks; e.g. a 32-byte block
		// allows 8160 bytes.
		int counter = generated / blockSize + 1;
		if (counter >= 256)
		{
			throw new CipherException(StringTable2.Lookup(-2077767345));
		}

		// Every block after the first is chained on the previous block, so blocks must be produced
		// strictly in order.
		if (generated != 0)
		{
			hmac.WriteBytes(currentBlock, 0, blockSize);
		}
		hmac.WriteBytes(info, 0, info.Length);
		hmac.WriteByte((byte)counter);
		hmac.ReadBytes(currentBlock, 0);
	}

	public IByteStream GetWriter()
	{
		return hmac.InnerStream();
	}

	public int WriteBytes(byte[] outputBuffer, int outputOffset, int length)
	{
		// Rejects a request that would pass the 255-block limit, written as a subtraction so
		// generated + length is never computed.
		if (generated > 255 * blockSize - length)
		{
			throw new CipherException(StringTable2.Lookup(-2077767281));
		}

		int resultCount = length;
		//fill from the rest of the current block
		int usedInBlock = generated % blockSize;
		// Leftover bytes of the last block are used first, so split calls return the same bytes as
		// one large call.
		if (usedInBlock != 0)
		{
			int fillNow = Math.Min(blockSize - usedInBlock, resultCount);
			Array.Copy(currentBlock, usedInBlock, outputBuffer, outputOffset, fillNow);
			generated += fillNow;
			resultCount -= fillNow;
			outputOffset += fillNow;
		}
		//next, generate full blocks, as many as needed
		while (resultCount > 0)
		{
			ExpandNext();
			int fillNow = Math.Min(blockSize, resultCount);
			Array.Copy(currentBlock, 0, outputBuffer, outputOffset, fillNow);
			generated += fillNow;
			resultCount -= fillNow;
			outputOffset += fillNow;
		}
		// Always reports the full requested length; shortfalls surface only as exceptions.
		return length;
	}
}
