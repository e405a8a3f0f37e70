/*
 * Pairs a BinaryItemBase with its own copy of a byte array, so changes to the arrays that callers
 * pass in or get back never reach the stored bytes. Wrap returns the inner item unchanged when
 * there are no bytes, and otherwise builds a wrapper around a cloned array.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class ByteBlock : BinaryItemBase
{
	private readonly BinaryItemBase inner;

	private readonly byte[] data;

	public ByteBlock(BinaryItemBase inner, byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246148437));
		}
		this.inner = inner;
		// Cloning keeps later writes to the caller's array out of this block; inner is stored as
		// given, with no null check.
		this.data = (byte[])data.Clone();
	}

	public ByteBlock(BinaryItemBase inner, byte[] buffer, int offset, int length)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246148418));
		}
		this.inner = inner;
		data = new byte[length];
		// Array.Copy throws when offset plus length runs past the end of buffer.
		Array.Copy(buffer, offset, data, 0, length);
	}

	private ByteBlock(BinaryItemBase inner, int length)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246148415));
		}
		this.inner = inner;
		data = new byte[length];
	}

	internal static BinaryItemBase Wrap(BinaryItemBase inner, byte[] data)
	{
		if (data != null)
		{
			BinaryItemBase result = new ByteBlock(inner, data);
			return result;
		}
		return inner;
	}

	public void CopyDataTo(byte[] buffer, int offset, int length)
	{
		// Only an exact size match is copied; a shorter or longer target span throws instead of
		// truncating.
		if (data.Length != length)
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246148404));
		}
		Array.Copy(data, 0, buffer, offset, length);
	}

	public byte[] ToArray()
	{
		return (byte[])data.Clone();
	}

	public int GetLength()
	{
		return data.Length;
	}

	public BinaryItemBase GetInner()
	{
		return inner;
	}
}
