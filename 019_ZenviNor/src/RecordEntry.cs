/*
 * Holds a tagged entry whose raw data splits into an ASCII name and a payload. Offset gives both
 * the name's byte length and the payload's start, and length gives the payload size. The split
 * happens inside SetData, so offset and length must be set before data. Equality compares the base
 * state, tag, offset, length, raw data, name and payload, and the hash combines the same fields.
 */
using System;
using System.Text;

internal sealed class RecordEntry : ValueBase3
{
	private uint tag;

	private uint offset;

	private uint length;

	private byte[] data;

	private string name;

	private byte[] payload;

	internal uint GetTag()
	{
		return tag;
	}

	internal void SetTag(uint value)
	{
		tag = value;
	}

	internal uint GetOffset()
	{
		return offset;
	}

	internal void SetOffset(uint value)
	{
		offset = value;
	}

	internal uint GetLength()
	{
		return length;
	}

	internal void SetLength(uint value)
	{
		length = value;
	}

	internal byte[] GetData()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
		// For example, offset 4 and length 3 over seven bytes make bytes 0-3 the name and bytes
		// 4-6 the payload.
		name = Encoding.ASCII.GetString(data, 0, (int)offset);
		// A span with offset plus length past the end of data makes BlockCopy throw
		// ArgumentException.
		byte[] array = new byte[(int)length];
		Buffer.BlockCopy(data, (int)offset, array, 0, (int)length);
		payload = array;
	}

	internal string GetName()
	{
		return name;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	protected bool EqualsCore(RecordEntry other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		if (tag != other.tag)
		{
			return false;
		}
		if (offset == other.offset && length == other.length && TextLayout2.ArraysEqual<byte>(data, other.data) && string.Equals(name, other.name))
		{
			return TextLayout2.ArraysEqual<byte>(payload, other.payload);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return EqualsCore((RecordEntry)obj);
	}

	public override int GetHashCode()
	{
		// A null name contributes 0 to the hash.
		return (((((base.GetHashCode() * 397 ^ (int)tag) * 397 ^ (int)offset) * 397 ^ (int)length) * 397 ^ ArrayHelper.GetArrayHashCode(data)) * 397 ^ ((name != null) ? name.GetHashCode() : 0)) * 397 ^ ArrayHelper.GetArrayHashCode(payload);
	}
}
