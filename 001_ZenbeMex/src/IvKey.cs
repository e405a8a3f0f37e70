/*
 * Holds an IV whose length must equal the cipher suite's IV size. The array is cloned on input and
 * on every read, so callers never share the stored bytes.
 */
using System;

internal sealed class IvKey : BinaryKeyBase
{
	private readonly byte[] data;

	[Obsolete("Use 'FromEncoding' instead")]
	public IvKey(CipherSuite2 suite, byte[] iv)
		: base(false, suite)
	{
		if (suite == null)
		{
			throw new ArgumentNullException(nameof(suite));
		}
		if (iv == null)
		{
			throw new ArgumentNullException(nameof(iv));
		}
		if (iv.Length != suite.GetIvSize())
		{
			throw new ArgumentException("IV length does not match the cipher suite.", nameof(iv));
		}
		data = (byte[])iv.Clone();
	}

	public static IvKey FromEncoding(CipherSuite2 suite, byte[] iv)
	{
		return new IvKey(suite, iv);
	}

	public override byte[] CopyBytes()
	{
		return (byte[])data.Clone();
	}

	public byte[] ReadBytes()
	{
		return CopyBytes();
	}

	/// <summary>
	/// The value is fixed at construction, so writing always throws.
	/// </summary>
	public void WriteBytes(byte[] value)
	{
		throw new NotSupportedException();
	}
}
