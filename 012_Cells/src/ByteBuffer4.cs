/*
 * Fills a fixed-size byte array in steps, from a reader or from arrays, and tracks how far it has
 * been written.
 */
using System;
using System.IO;
using Aspose.Cells.GridDesktop;

#region ByteBuffer4

internal sealed class ByteBuffer4
{
	private readonly byte[] buffer;
	private int position;

	public ByteBuffer4(int size)
	{
		this.buffer = new byte[size];
		this.position = 0;
	}

	public byte[] GetBuffer()
	{
		return this.buffer;
	}

	public bool IsFull()
	{
		return this.position == this.buffer.Length;
	}

	/// <summary>
	/// The position moves only by the bytes the reader returns.
	/// </summary>
	public bool ReadFrom(int count, BinaryReader reader)
	{
		// count must fit the space that is left, otherwise BinaryReader.Read throws. The method
		// returns true once the buffer is full.
		this.position += reader.Read(this.buffer, this.position, count);
		return this.position == this.buffer.Length;
	}

	public bool Append(byte[] bytes)
	{
		int length = bytes.Length;
		// Array.Copy throws before position moves when bytes exceed the space left.
		Array.Copy(bytes, 0, this.buffer, this.position, bytes.Length);
		this.position += length;
		return this.position == this.buffer.Length;
	}
}

#endregion
