using System;
using System.IO;

/// <summary>
/// Stream wrapper that XORs every byte with a position-dependent key while reading and writing.
/// </summary>
internal sealed class XorStream : ByteStream
{
	/// <summary>
	/// Key for encryption/decryption.
	/// </summary>
	private readonly int keyInt;

	/// <summary>
	/// Stream for data.
	/// </summary>
	private readonly Stream stream;

	/// <summary>
	/// Constructs the stream over the given base stream.
	/// </summary>
	/// <param name="stream">Stream to read from and write to</param>
	/// <param name="key">Key</param>
	public XorStream(Stream stream, int key)
	{
		this.stream = stream;
		keyInt = key ^ -559030707;
	}

	public Stream GetBaseStream()
	{
		return this.stream;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanRead()
	{
		return this.GetBaseStream().CanRead;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanSeek()
	{
		return this.GetBaseStream().CanSeek;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanWrite()
	{
		return this.GetBaseStream().CanWrite;
	}

	public override void Flush()
	{
		this.GetBaseStream().Flush();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long Length()
	{
		return this.GetBaseStream().Length;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long Position()
	{
		return this.GetBaseStream().Position;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetLength2(long value)
	{
		this.GetBaseStream().Position = value;
	}

	/// <summary>
	/// Encryption algorithm.
	/// Simply causes encryption depending on position (index!) in stream.
	/// </summary>
	/// <param name="databyte">Byte to encrypt</param>
	/// <param name="position">Position in stream</param>
	/// <returns>Byte with specified key</returns>
	private byte Encrypt(byte databyte, uint position)
	{
		byte key = (byte)(this.keyInt ^ position);
		return (byte)(databyte ^ key);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		uint tempPosition = (uint)this.Position();

		byte[] encryptedBytes = new byte[count];
		for (uint i = 0; i < count; i++)
		{
			encryptedBytes[i] = this.Encrypt(buffer[i + offset], tempPosition + i);
		}

		this.GetBaseStream().Write(encryptedBytes, 0, count);
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		uint tempPosition = (uint)this.Position();

		int bytesRead = this.GetBaseStream().Read(buffer, offset, count);
		// decrypt

		for (int i = offset + bytesRead, j = offset; j < i; j++)
		{
			buffer[j] = this.Encrypt(buffer[j], tempPosition++);
		}

		return bytesRead;
	}

	public override long Seek2(long offsetInt, int origin)
	{
		SeekOrigin so;
		switch (origin)
		{
			case 0:
				so = SeekOrigin.Begin;
				break;
			case 1:
				so = SeekOrigin.Current;
				break;
			case 2:
				so = SeekOrigin.End;
				break;
			default:
				throw new ArgumentException();
		}

		return this.GetBaseStream().Seek(offsetInt, so);
	}

	public override void SetPosition(long value)
	{
		this.GetBaseStream().SetLength(value);
	}
}
