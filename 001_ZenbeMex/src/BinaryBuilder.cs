using System;
using System.IO;
using System.Text;

/// <summary>
/// Builder class for data in the form of byte arrays. Multi-byte values are written in big-endian order.
/// </summary>
internal sealed class BinaryBuilder
{
	#region Fields
	
	readonly MemoryStream ms = new MemoryStream();
	
	#endregion

	#region Constructors

	/// <summary>
	/// Instances are made only through Create.
	/// </summary>
	private BinaryBuilder()
	{
		
	}

	#endregion

	#region Methods

	public static BinaryBuilder Create()
	{
		return (new BinaryBuilder());
	}
	
	/// <summary>
	/// Adds an Int64 to the writer as 8 unsigned bytes.
	/// </summary>
	public BinaryBuilder WriteLong(long value)
	{
		// High 32 bits first, then low, which keeps the whole value big-endian; for example
		// 0x0102030405060708 gives bytes 01 02 03 04 05 06 07 08.
		WriteInt((int)(value >> 32));
		WriteInt((int)value);
		return(this);
	}

	/// <summary>
	/// Adds an Int32 to the writer as 4 unsigned bytes.
	/// </summary>
	public BinaryBuilder WriteInt(int value)
	{
		// Most significant byte first; for example 0x0A0B0C0D gives bytes 0A 0B 0C 0D.
		ms.WriteByte((byte)(value >> 24));
		ms.WriteByte((byte)(value >> 16));
		ms.WriteByte((byte)(value >> 8));
		ms.WriteByte((byte)value);
		return (this);
	}

	/// <summary>
	/// Adds two bytes to the stream.
	/// </summary>
	/// <param name="value">the bytes to add, the upper bytes are ignored.</param>
	public BinaryBuilder WriteShort(int value)
	{
		// Masking keeps the low 16 bits, so 0x12345 is written as bytes 23 45.
		value = (value & 0xffff);
		ms.WriteByte((byte)(value >> 8));
		ms.WriteByte((byte)value);
		return (this);
	}

	/// <summary>
	/// Adds to the array using the rewriters implicitly defined storage method.
	/// </summary>
	/// <param name="rewriters">the rewriters to add to the end of the existing array.</param>
	public BinaryBuilder WriteAll(IBytesProvider[] rewriters)
	{
		foreach (IBytesProvider current in rewriters)
		{
			byte[] saveData = current.GetBytes();
			ms.Write(saveData, 0, saveData.Length);
		}
		return(this);
	}

	/// <summary>
	/// Adds to the array using the rewriters implicitly defined storage method.
	/// </summary>
	/// <param name="rewriter">the rewriter to add to the array.</param>
	public BinaryBuilder Write(IBytesProvider rewriter)
	{
		byte[] saveData = rewriter.GetBytes();
		ms.Write(saveData, 0, saveData.Length);
		return (this);
	}

	/// <summary>
	/// Adds padAmount + 1 bytes of the specified value to the storage.
	/// </summary>
	/// <param name="byteValue">the byte value to use as the padding.</param>
	/// <param name="padAmount">one less than the number of padding bytes to add.</param>
	public BinaryBuilder WriteRepeated(int byteValue, int padAmount)
	{
		// Writes padAmount + 1 bytes: 0 writes one byte, and a negative value writes none.
		for (; padAmount >= 0; padAmount--)
			ms.WriteByte((byte)byteValue);
		return (this);
	}

	/// <summary>
	/// Writes all of the arrays to the stream.
	/// </summary>
	/// <param name="arrays">the byte arrays to add.</param>
	public BinaryBuilder WriteAll(byte[][] arrays)
	{
		foreach (byte[] array in arrays)
			ms.Write(array, 0, array.Length);

		return (this);
	}

	/// <summary>
	/// Writes some of the provided arrays to the stream.
	/// </summary>
	/// <param name="arrays">the arrays to be written to the stream.</param>
	/// <param name="startIndex">the first array to write (inclusive).</param>
	/// <param name="endIndex">the last array to write (exclusive).</param>
	public BinaryBuilder WriteRange(byte[][] arrays, int startIndex, int endIndex)
	{
		// Uses != rather than <, so endIndex must be reachable from startIndex or the loop runs
		// past the array.
		for (int arrayIndex = startIndex; arrayIndex != endIndex; arrayIndex++)
		{
			ms.Write(arrays[arrayIndex], 0, arrays[arrayIndex].Length);
		}

		return (this);
	}

	/// <summary>
	/// Writes all of the provided bytes to the backing store.
	/// </summary>
	/// <param name="bytes">the bytes to write to the stream.</param>
	/// <returns>a reference to this object so these method invocations can be part of a fluent API.</returns>
	public BinaryBuilder Write(byte[] bytes)
	{
		ms.Write(bytes, 0, bytes.Length);
		return (this);
	}

	/// <summary>
	/// Writes some of the provided bytes to the backing store.
	/// </summary>
	/// <param name="bytes">the array containing the bytes to write to the stream.</param>
	/// <param name="index">the starting index in the array of bytes to write.</param>
	/// <param name="length">the number of bytes to write to the stream.</param>
	/// <returns>a reference to this object so these method invocations can be part of a fluent API.</returns>
	public BinaryBuilder WriteSegment(byte[] bytes, int index, int length)
	{
		ms.Write(bytes, index, length);
		return(this);
	}

	/// <summary>
	/// Generates a byte array of all of the written bytes to this object.
	/// </summary>
	/// <returns>the byte array that represents the operations performed on this object.</returns>
	public byte[] ToArray()
	{
		return (ms.ToArray());
	}

	/// <summary>
	/// Adds bytes of the specified value to the storage until the stream has at least the desired size.
	/// </summary>
	/// <param name="padValue">the byte value to use as the padding.</param>
	/// <param name="bytes">the size needed.</param>
	public BinaryBuilder PadTo(int padValue, int bytes)
	{
		// Has no effect when the stream is already at least the given length; it never truncates.
		while (ms.Length < bytes)
			ms.WriteByte((byte)padValue);
		return (this);
	}

	/// <summary>
	/// Adds an unsigned byte to the writer as 1 byte with 0 = false and 1 = true.
	/// </summary>
	public BinaryBuilder WriteBool(bool value)
	{
		ms.WriteByte((byte)(value ? 1 : 0));
		return (this);
	}

	#endregion
}
