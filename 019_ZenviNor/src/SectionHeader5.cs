/*
 * Record holding an unsigned offset, a 16-bit count and a byte-array payload. GetOffset17 and
 * SetOffset16 share one field. The payload array is stored and returned as the same reference.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal sealed class SectionHeader5 : RecordBase3
{
	private uint offset;

	private ushort count;

	private byte[] payload;

	internal uint GetOffset17()
	{
		return offset;
	}

	internal void SetOffset16(uint value)
	{
		offset = value;
	}

	internal ushort GetCount()
	{
		return count;
	}

	internal void SetCount(ushort value)
	{
		count = value;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	internal void SetPayload(byte[] value)
	{
		payload = value;
	}
}
