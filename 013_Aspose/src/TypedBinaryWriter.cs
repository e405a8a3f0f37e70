/*
 * Chooses a per-element write method from T's TypeCode once, at construction. Whole arrays of T
 * are written as raw byte segments straight to the underlying stream.
 */
using System;
using System.IO;

internal sealed class TypedBinaryWriter<T> : BinaryWriter
{
	public delegate void WriteHandler(T value);

	private WriteHandler writeAction;

	public TypedBinaryWriter(Stream stream)
		: base(stream)
	{
		// Only the eight listed type codes get a handler. For any other T, such as float or
		// string, writeAction stays null and GetWriteAction returns null.
		switch (Type.GetTypeCode(typeof(T)))
		{
		case TypeCode.Boolean:
			SetWriteAction(WriteBoolean);
			break;
		case TypeCode.Byte:
			SetWriteAction(WriteByte);
			break;
		case TypeCode.Char:
			SetWriteAction(WriteChar);
			break;
		case TypeCode.Decimal:
			SetWriteAction(WriteDecimal);
			break;
		case TypeCode.Double:
			SetWriteAction(WriteDouble);
			break;
		case TypeCode.Int16:
			SetWriteAction(WriteInt16);
			break;
		case TypeCode.Int32:
			SetWriteAction(WriteInt32);
			break;
		case TypeCode.Int64:
			SetWriteAction(WriteInt64);
			break;
		}
	}

	public WriteHandler GetWriteAction()
	{
		return writeAction;
	}

	private void SetWriteAction(WriteHandler action)
	{
		writeAction = action;
	}

	public void WriteChunks(T[] items, int offset, int count)
	{
		// These bytes go directly to BaseStream and bypass both the Write overloads and the chosen
		// handler.
		foreach (ArraySegment<byte> item in ArrayChunking.ToByteSegments(items, offset, count, 4096))
		{
			BaseStream.Write(item.Array, item.Offset, item.Count);
		}
	}

	private void WriteInt32(T value)
	{
		// Unboxing to int works here only because the constructor matched T's TypeCode to Int32;
		// each handler below relies on the same match.
		Write((int)(object)value);
	}

	private void WriteByte(T value)
	{
		Write((byte)(object)value);
	}

	private void WriteBoolean(T value)
	{
		Write((bool)(object)value);
	}

	private void WriteChar(T value)
	{
		Write((char)(object)value);
	}

	private void WriteDecimal(T value)
	{
		Write((decimal)(object)value);
	}

	private void WriteDouble(T value)
	{
		Write((double)(object)value);
	}

	private void WriteInt16(T value)
	{
		Write((short)(object)value);
	}

	private void WriteInt64(T value)
	{
		Write((long)(object)value);
	}
}
