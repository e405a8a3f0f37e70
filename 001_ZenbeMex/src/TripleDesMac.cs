/*
 * Computes a DES-based MAC. Input is buffered into blocks, and each full block is run through a
 * DES-backed block transform into the mac array. ReadBytes pads the last block and transforms it,
 * then decrypts the result with the second key and encrypts it with the third. It copies the first
 * macSize bytes to the output and resets the state. Attach must run before data is written; it
 * splits a 16-byte or 24-byte key, and only the first key drives the running transform. Flush
 * clears the buffer and mac and re-initializes the transform, so one instance can compute several
 * MACs in turn.
 */
using System;

internal sealed class TripleDesMac : ITextStream
{
	private byte[] mac;

	private byte[] buffer;

	private int bufferOffset;

	private IHashSource cipher;

	private IPayloadWriter padding;

	private int macSize;

	private KeyParameter lastKey2;

	private KeyParameter lastKey3;

	private ICipherParameters cipherParameters;

	public TripleDesMac(IHashSource engine)
		: this(engine, engine.GetHashSize() * 8, null)
	{
	}

	public TripleDesMac(IHashSource engine, IPayloadWriter paddingWriter)
		: this(engine, engine.GetHashSize() * 8, paddingWriter)
	{
	}

	public TripleDesMac(IHashSource engine, int macSizeInBits)
		: this(engine, macSizeInBits, null)
	{
	}

	/// <summary>
	/// The MAC size must be a whole number of bytes and the engine must be a DesEngine, otherwise
	/// ArgumentException is thrown. The shorter constructors use the full block, for example 8
	/// bytes giving 64 bits.
	/// </summary>
	public TripleDesMac(IHashSource engine, int macSizeInBits, IPayloadWriter paddingWriter)
	{
		if (macSizeInBits % 8 != 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077769341));
		}
		if (!(engine is DesEngine))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077768845));
		}
		cipher = new CipherFeedbackTransform(engine);
		padding = paddingWriter;
		macSize = macSizeInBits / 8;
		mac = new byte[engine.GetHashSize()];
		buffer = new byte[engine.GetHashSize()];
		bufferOffset = 0;
	}

	public string ReadText()
	{
		return StringTable2.Lookup(-2077768824);
	}

	/// <summary>
	/// State is reset first. A 16-byte key reuses key 1 as key 3, a 24-byte key gives three
	/// separate keys, and any other length throws. The stored parameters are reused by Flush.
	/// </summary>
	public void Attach(ICipherParameters parameters)
	{
		Flush();
		if (!(parameters is KeyParameter) && !(parameters is ByteWrapper2))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077768770));
		}
		KeyParameter keyParameter;
		if (parameters is KeyParameter directKey)
		{
			keyParameter = directKey;
		}
		else
		{
			keyParameter = (KeyParameter)((ByteWrapper2)parameters).GetInner();
		}
		byte[] array = keyParameter.GetKey();
		KeyParameter key1;
		if (array.Length == 16)
		{
			key1 = new KeyParameter(array, 0, 8);
			lastKey2 = new KeyParameter(array, 8, 8);
			lastKey3 = key1;
		}
		else
		{
			if (array.Length != 24)
			{
				throw new ArgumentException(StringTable2.Lookup(-2077768715));
			}
			key1 = new KeyParameter(array, 0, 8);
			lastKey2 = new KeyParameter(array, 8, 8);
			lastKey3 = new KeyParameter(array, 16, 8);
		}
		if (parameters is ByteWrapper2)
		{
			cipherParameters = new ByteWrapper2(key1, ((ByteWrapper2)parameters).ToArray());
			cipher.Initialize(true, cipherParameters);
		}
		else
		{
			cipherParameters = key1;
			cipher.Initialize(true, key1);
		}
	}

	public int GetPosition()
	{
		return macSize;
	}

	/// <summary>
	/// A full buffer is processed only when another byte arrives, so the last block always stays
	/// buffered for ReadBytes to pad.
	/// </summary>
	public void WriteByte(byte value)
	{
		if (bufferOffset == buffer.Length)
		{
			cipher.Transform(buffer, 0, mac, 0);
			bufferOffset = 0;
		}
		buffer[bufferOffset++] = value;
	}

	/// <summary>
	/// Example with an 8-byte block, 3 bytes buffered and length 20. The gap is 5, so 5 bytes
	/// complete the buffer and are transformed, leaving 15. One more 8-byte block is transformed,
	/// leaving 7, and those 7 are buffered. The strict comparisons keep an exactly full final block
	/// in the buffer.
	/// </summary>
	public void WriteBytes(byte[] input, int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076847602));
		}
		int blockSize = cipher.GetHashSize();
		int processed = 0;
		int gap = blockSize - bufferOffset;
		if (length > gap)
		{
			Array.Copy(input, offset, buffer, bufferOffset, gap);
			processed += cipher.Transform(buffer, 0, mac, 0);
			bufferOffset = 0;
			length -= gap;
			offset += gap;
			while (length > blockSize)
			{
				processed += cipher.Transform(input, offset, mac, 0);
				length -= blockSize;
				offset += blockSize;
			}
		}
		Array.Copy(input, offset, buffer, bufferOffset, length);
		bufferOffset += length;
	}

	/// <summary>
	/// Without a padding writer the block is filled with zeros. With one, a full buffer is first
	/// transformed and then padding fills from the current offset. The output needs macSize bytes
	/// free from offset.
	/// </summary>
	public int ReadBytes(byte[] output, int offset)
	{
		int blockSize = cipher.GetHashSize();
		if (padding == null)
		{
			while (bufferOffset < blockSize)
			{
				buffer[bufferOffset++] = 0;
			}
		}
		else
		{
			if (bufferOffset == blockSize)
			{
				cipher.Transform(buffer, 0, mac, 0);
				bufferOffset = 0;
			}
			padding.FillZeros(buffer, bufferOffset);
		}
		cipher.Transform(buffer, 0, mac, 0);
		DesEngine des = new DesEngine();
		des.Initialize(false, lastKey2);
		des.Transform(mac, 0, mac, 0);
		des.Initialize(true, lastKey3);
		des.Transform(mac, 0, mac, 0);
		Array.Copy(mac, 0, output, offset, macSize);
		Flush();
		return macSize;
	}

	/// <summary>
	/// Clears the buffered input and the mac, and re-initializes the transform when a key is
	/// attached, ready for the next message.
	/// </summary>
	public void Flush()
	{
		Array.Clear(buffer, 0, buffer.Length);
		bufferOffset = 0;
		Array.Clear(mac, 0, mac.Length);
		if (cipherParameters != null)
		{
			cipher.Initialize(true, cipherParameters);
		}
	}
}
