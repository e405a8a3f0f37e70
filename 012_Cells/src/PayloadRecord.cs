/*
 * Keeps a record's kind, size and payload bytes and writes them as a header of two shorts followed
 * by the payload. SetPayload keeps size equal to the payload length, or 0 for null. CopyFrom takes
 * the size and bytes from another record.
 */
using System;

internal abstract class PayloadRecord
{
	protected byte[] payload;

	private short size;

	private short kind;

	internal short GetSize()
	{
		return size;
	}

	internal void SetSize(short value)
	{
		size = value;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	internal short GetKind()
	{
		return kind;
	}

	internal void SetKind(short value)
	{
		kind = value;
	}

	protected void WriteHeader(ByteSink2 sink)
	{
		sink.bucc(kind);
		sink.bucc(size);
	}

	internal virtual void Write(ByteSink2 sink)
	{
		byte[] array;
		if (payload != null && payload.Length != 0)
		{
			// A 3-byte payload gives a 7-byte array: kind at 0–1, size at 2–3 and the payload at
			// 4–6, with each short laid out by BitConverter in the machine's byte order.
			array = new byte[payload.Length + 4];
			Array.Copy(BitConverter.GetBytes(kind), 0, array, 0, 2);
			Array.Copy(BitConverter.GetBytes(size), 0, array, 2, 2);
			Array.Copy(payload, 0, array, 4, payload.Length);
		}
		else
		{
			array = new byte[4];
			Array.Copy(BitConverter.GetBytes(kind), 0, array, 0, 2);
			Array.Copy(BitConverter.GetBytes(size), 0, array, 2, 2);
		}
		sink.bucc(array);
	}

	internal void SetPayload(byte[] value)
	{
		payload = value;
		if (value != null)
		{
			size = (short)value.Length;
		}
		else
		{
			size = 0;
		}
	}

	internal void CopyFrom(PayloadRecord source)
	{
		SetSize(source.GetSize());
		payload = new byte[GetSize()];
		if (source.payload != null)
		{
			Array.Copy(source.payload, payload, GetSize());
		}
	}
}
