/// <summary>
/// Stream wrapper that passes every written byte through an Rc4Cipher, keyed at construction,
/// before writing it to the base stream.
/// </summary>
internal sealed class TransformingStream : StreamWriterBase
{
	#region Fields

	private readonly Rc4Cipher cipher;

	private readonly byte[] singleByte;

	#endregion

	#region Constructors

	public TransformingStream(System.IO.Stream stream, byte[] key) : this(stream, key, 0, key.Length)
	{
	}

	public TransformingStream(System.IO.Stream stream, byte[] key, int keyOffset, int keyLength) : base(stream)
	{
		singleByte = new byte[1];
		cipher = new Rc4Cipher();
		cipher.KeySchedule(key, keyOffset, keyLength);
	}

	#endregion

	#region Methods

	public override void Write(byte[] buffer, int offset, int count)
	{
		// The scratch buffer is at most 4192 bytes, so 10000 bytes go out as 4192, 4192 and 1616,
		// and a count of 0 writes nothing.
		byte[] encrypted = new byte[System.Math.Min(count, 4192)];
		while (count > 0)
		{
			int chunk = System.Math.Min(count, encrypted.Length);
			cipher.CryptBlock(buffer, offset, chunk, encrypted, 0);
			baseStream.Write(encrypted, 0, chunk);
			count -= chunk;
			offset += chunk;
		}
	}

	public override void WriteByte(byte value)
	{
		singleByte[0] = value;
		Write(singleByte, 0, 1);
	}

	#endregion
}
