/*
 * Table header whose body is a 16-bit format followed by a list of 16-bit values. The offset is
 * only stored and returned through its accessors.
 */
using System.Collections.Generic;

internal sealed class UshortTable : TableHeader
{
	private System.Collections.Generic.List<ushort> values;

	private ushort format;

	private uint offset;

	internal UshortTable(long position, string tag) : base(position, tag)
	{
		values = new System.Collections.Generic.List<ushort>();
	}

	public ushort Count()
	{
		return (ushort)values.Count;
	}

	public ushort this[int index]
	{
		get
		{
			return values[index];
		}
	}

	public ushort[] ToArray()
	{
		return values.ToArray();
	}

	internal uint GetOffset()
	{
		return this.offset;
	}

	internal void SetOffset(uint offset)
	{
		this.offset = offset;
	}

	/// <summary>
	/// Seeks to the position held in tableLength, then replaces the list created by the
	/// constructor. The table is therefore empty before any read, and a second read discards the
	/// earlier values.
	/// </summary>
	internal override void ReadBody(TableReader reader)
	{
		reader.Seek((long)tableLength);
		this.format = reader.ReadUInt16();
		values = BinaryTableEntry.ReadUInt16List(reader);
	}
}
