/*
 * Base for records read from a big-endian stream. ReadRecord seeks to the record and reads the
 * flags, an attribute word, a list of ushort offsets and an optional index. It then passes the
 * offsets to the subclass's ReadContent, and the getters return what was read.
 */
using System.Collections.Generic;

internal abstract class RecordBase2
{
	protected uint Identifier;
	protected ushort Flags;
	protected StyleFlags Attribute;
	protected ushort Index;
	internal abstract void ReadContent(System.Collections.Generic.List<ushort> p0, BigEndianReader5 p1);
	protected List<AttributeBase> Children = new List<AttributeBase>();
	protected RecordBase2()
	{

	}

	public uint GetIdentifier()
	{
		return Identifier;
	}

	public ushort GetFlags()
	{
		return Flags;
	}

	public StyleFlags GetAttribute()
	{
		return Attribute;
	}

	public ushort GetIndex()
	{
		return Index;
	}

	public List<AttributeBase> GetChildren()
	{
		return this.Children;
	}

	internal void ReadRecord(long directoriesOffset, BigEndianReader5 streamContainer)
	{
		// The offset also serves as the identifier and is truncated to 32 bits before the seek.
		Identifier = (uint) directoriesOffset;
		streamContainer.Seek(Identifier);
		this.Flags = streamContainer.ReadUInt16();
		this.Attribute = new StyleFlags(streamContainer.ReadUInt16());
		var offsets = RecordBase.ReadUShortList(streamContainer);
		// ushort.MaxValue marks a record whose attribute lacks the flag and therefore has no index
		// word.
		Index = this.Attribute.HasFlag16() ? streamContainer.ReadUInt16() : ushort.MaxValue;
		ReadContent(offsets, streamContainer);
	}

	internal static T ReadRequired<T>(T dataType, BigEndianReader5 streamContainer) where T : AttributeBase
	{
		// A data type that reports size zero is rejected before any of its body is read.
		if (dataType.GetSize() == 0)
		{
			throw new PipelineException(StringTable.GetString(1522870468));
		}

		dataType.ReadBody(streamContainer);
		return dataType;
	}
}
