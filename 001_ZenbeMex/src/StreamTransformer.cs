/*
 * Collects bytes in a memory buffer and runs them through a cipher with the key copied at
 * construction. Write chooses the direction: encryption keeps the parameters as the encryptor and
 * clears the decryptor, decryption does the reverse, and both then call Flush. ToArray works only
 * after Write(true, ...) and TryWriteBytes only after Write(false, ...); the wrong mode, or no
 * Write at all, throws InvalidOperationException.
 */
using System;
using System.IO;

internal sealed class StreamTransformer : IStreamBuffer
{
	private readonly byte[] key;

	private bool forEncryption;

	private CipherEngine encryptor;

	private BlockCipher decryptor;

	private readonly BufferStream buffer = new BufferStream();

	public StreamTransformer(byte[] key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077782832));
		}
		// The key array is cloned, so later changes to the caller's array do not reach the stored
		// key.
		this.key = (byte[])key.Clone();
	}

	public string ReadString()
	{
		return StringTable2.Lookup(-2077758359);
	}

	public void Write(bool forEncryption, ICipherParameters parameters)
	{
		this.forEncryption = forEncryption;
		if (forEncryption)
		{
			encryptor = (CipherEngine)(object)parameters;
			decryptor = null;
		}
		else
		{
			encryptor = null;
			decryptor = (BlockCipher)(object)parameters;
		}
		Flush();
	}

	public void WriteByte(byte value)
	{
		buffer.WriteByte(value);
	}

	public void WriteBytes(byte[] data, int offset, int count)
	{
		buffer.Write(data, offset, count);
	}

	public int GetLength()
	{
		return CipherTables.FourthLimit;
	}

	public byte[] ToArray()
	{
		if (!forEncryption || encryptor == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077782835));
		}
		return buffer.Process(encryptor, key);
	}

	public bool TryWriteBytes(byte[] data)
	{
		if (forEncryption || decryptor == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077782263));
		}
		return buffer.Process(decryptor, key, data);
	}

	public void Flush()
	{
		buffer.Process();
	}

	private sealed class BufferStream : MemoryStream
	{
		public BufferStream()
		{
		}
	}
}
