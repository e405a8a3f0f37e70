/*
 * Presents a byte array as a fixed-size IList<byte>: indexing, CopyTo and enumeration work, while
 * every member that adds, removes, clears or searches throws NotSupportedException. The byte[]
 * constructor keeps the caller's array and GetBytes returns that same array, so a write through
 * either side is seen by both.
 */
using System;
using System.Collections.Generic;

internal class ByteBuffer : IList<byte>
{
	private readonly int length;
	private byte[] data;

	public ByteBuffer(int size)
	{
		this.length = size;
		this.data = new byte[size];
	}

	public ByteBuffer(byte[] bytes)
	{
		this.length = bytes.Length;
		this.data = bytes;
	}

	/// <summary>
	/// Setting through this int indexer keeps only the low byte, so 300 is stored as 44.
	/// </summary>
	public virtual int this[int index]
	{
		get { return this.data[index]; }
		set { this.data[index] = (byte)value; }
	}

	byte IList<byte>.this[int index]
	{
		get { return this.data[index]; }
		set { this.data[index] = value; }
	}

	public byte[] GetBytes()
	{
		return this.data;
	}

	/// <summary>
	/// Count is fixed at construction and equals the length of the array.
	/// </summary>
	public int Count => length;

	public bool IsReadOnly => false;

	public void Add(byte item)
	{
		throw new NotSupportedException();
	}

	public void Clear()
	{
		throw new NotSupportedException();
	}

	public bool Contains(byte item)
	{
		throw new NotSupportedException();
	}

	public void CopyTo(byte[] array, int arrayIndex)
	{
		this.data.CopyTo(array, arrayIndex);
	}

	public IEnumerator<byte> GetEnumerator()
	{
		byte[] bytes = this.data;
		for (int i = 0; i < bytes.Length; i++)
		{
			byte b = bytes[i];
			yield return b;
		}
	}

	public int IndexOf(byte item)
	{
		throw new NotSupportedException();
	}

	public void Insert(int index, byte item)
	{
		throw new NotSupportedException();
	}

	public bool Remove(byte item)
	{
		throw new NotSupportedException();
	}

	public void RemoveAt(int index)
	{
		throw new NotSupportedException();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
