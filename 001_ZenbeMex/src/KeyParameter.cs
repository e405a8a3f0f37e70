/*
 * Holds key bytes that outside code can't alter: both constructors copy the input, either whole or
 * as a checked slice, and GetBytes hands out a fresh clone on each call.
 */
using System;

internal sealed class KeyParameter : ICipherParameters
{
	private readonly byte[] key;

	public KeyParameter(byte[] key)
	{
	    if (key == null)
	    {
	        throw new ArgumentNullException(StringTable.GetString(1247080525));
	    }
	    this.key = (byte[])key.Clone();
	}

	public KeyParameter(byte[] key, int offset, int length)
	{
	    if (key == null)
	    {
	        throw new ArgumentNullException(StringTable.GetString(1247080506));
	    }
	    // offset may equal key.Length, which with length 0 yields an empty key.
	    if (offset < 0 || offset > key.Length)
	    {
	        throw new ArgumentOutOfRangeException(StringTable.GetString(1247080503));
	    }
	    if (length < 0 || offset + length > key.Length)
	    {
	        throw new ArgumentOutOfRangeException(StringTable.GetString(1247080492));
	    }
	    this.key = new byte[length];
	    Array.Copy(key, offset, this.key, 0, length);
	}

	public byte[] GetBytes()
	{
		return (byte[])key.Clone();
	}
}
