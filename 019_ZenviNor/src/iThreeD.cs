/*
 * Holds a codec element factory, a tag test, two IFC4X3 factories and a growable circular byte
 * buffer. The buffer keeps count bytes beginning at start and wraps at the end of the array.
 * Append adds bytes at the tail, Peek copies bytes without removing them, and Consume drops bytes
 * from the head.
 */
using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ValueFactory5 : SignedValueCodec
{
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new Base64Padding2();
	}
}

internal sealed class StringMatchScorer : IndexedItem5
{
	/// <summary>
	/// Scores 1 when the tag equals one resource string, otherwise 0.
	/// </summary>
	public override int __n46d801726efdee855e7ad1e0()
	{
		return ((GetTag() == ResourceStrings2.GetString(-923365615)) ? 1 : 0);
	}
}

internal sealed class PointOnSurface4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPointOnSurface4X3();
	}
}

internal sealed class ConstructionEquipmentResource4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConstructionEquipmentResource4X3();
	}
}

internal sealed class CircularByteBuffer
{
	private byte[] buffer;

	private int count;

	private int start;

	/// <summary>
	/// The buffer starts out holding the bytes of the extended data block, with a capacity of
	/// (count + 1) × 1.25 truncated, so 100 bytes give 126.
	/// </summary>
	public CircularByteBuffer()
	{
		byte[] array = EncodedStringTables.BuildExtendedDataBlock();
		count = array.Length;
		buffer = new byte[(int)unchecked((double)(count + 1) * 1.25)];
		Array.Copy(array, 0, buffer, 0, count);
	}

	public int GetCount()
	{
		return count;
	}

	public void Consume(int length)
	{
		start += length;
		if (start >= buffer.Length)
		{
			start -= buffer.Length;
		}
		count -= length;
		// An empty buffer resets start to 0, so later data is stored from the front without
		// wrapping.
		if (count == 0)
		{
			start = 0;
		}
	}

	public void Append(int length, byte[] source, int offset)
	{
		int num;
		// When the data will not fit, a larger array receives the old contents unwrapped from
		// index 0, so the write below begins at offset count.
		if (count + length > buffer.Length)
		{
			byte[] array = new byte[(int)unchecked((double)(count + length + 1) * 1.25)];
			if (start + count <= buffer.Length)
			{
				Array.Copy(buffer, start, array, 0, count);
			}
			else
			{
				num = buffer.Length - start;
				Array.Copy(buffer, start, array, 0, num);
				Array.Copy(buffer, 0, array, num, count - num);
			}
			start = 0;
			buffer = array;
		}
		// The tail position wraps: with a capacity of 10, start 8 and count 4, the tail is 2.
		num = start + count;
		if (num >= buffer.Length)
		{
			num -= buffer.Length;
		}
		if (num + length <= buffer.Length)
		{
			Array.Copy(source, offset, buffer, num, length);
		}
		else
		{
			int num2 = buffer.Length - num;
			Array.Copy(source, offset, buffer, num, num2);
			Array.Copy(source, offset + num2, buffer, 0, length - num2);
		}
		count += length;
	}

	public void Peek(int length, int position, byte[] target, int offset)
	{
		// The position is counted from start, so a position of 0 reads the oldest bytes.
		int num = start + position;
		if (num >= buffer.Length)
		{
			num -= buffer.Length;
		}
		if (num + length <= buffer.Length)
		{
			Array.Copy(buffer, num, target, offset, length);
			return;
		}
		int num2 = buffer.Length - num;
		Array.Copy(buffer, num, target, offset, num2);
		Array.Copy(buffer, 0, target, offset + num2, length - num2);
	}
}
