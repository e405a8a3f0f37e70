/*
 * Holds a tag value made of 32-bit signed integers, four bytes each, and moves it between memory
 * and a binary stream. AllocateFrom loads Elements, and EnsureAllocated and WriteTo write it back
 * out, with WriteTo adding padding after the values.
 */
using System;
[ArrayLayout(ClassKind.Array)]
internal sealed class Int32ArrayValue : ArrayTag
{
	private int[] elements;

	public Int32ArrayValue(TiffTag tag)
		: base((ushort)tag)
	{
	}

	[ConstructorMarker]
	public Int32ArrayValue(ushort tag)
		: base(tag)
	{
	}

	[Length]
	public int[] Elements
	{
		get
		{
			return elements;
		}
		set
		{
			elements = value;
		}
	}

	public override Array GetArray()
	{
		return Elements;
	}

	public override byte GetElementSize()
	{
		return 4;
	}

	public override DataType GetDataType()
	{
		return DataType.Slong;
	}

	public override object GetValue()
	{
		return Elements;
	}

	public override void SetValue(object value)
	{
		// Null is accepted and clears Elements; any other value that is not an int[] throws.
		if (value != null && !(value is int[]))
		{
			throw new ArgumentException(ResourceCache.Lookup(596805781));
		}
		Elements = value as int[];
	}

	public override long EnsureAllocated(BinaryPayloadWriter writer)
	{
		if (writer == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596805863));
		}
		byte alignment = writer.BlockAlignment();
		ulong byteSize = GetByteSize();
		int[] data = Elements;
		// Only data larger than the writer's block alignment is written here, and its size is
		// returned; otherwise 0 is returned. A null or empty array is written as a single zero.
		if (byteSize > alignment)
		{
			if (data == null || data.Length < 1)
			{
				data = new int[1];
			}
			writer.WriteInt32s(data);
			return (long)GetByteSize();
		}
		return 0L;
	}

	protected override void AllocateFrom(ByteSource2 source, long position, long count)
	{
		long byteSize = count * GetElementSize();
		// Values that fit within the block alignment are read in place at position. Larger ones
		// are read from the offset stored at position, and only if they end inside the source;
		// otherwise Elements keeps its old value.
		if (byteSize <= source.BlockAlignment())
		{
			Elements = source.ReadInt32s(position, count);
			return;
		}
		long offset = source.ReadOffset(position);
		if (offset + byteSize <= source.GetLength())
		{
			Elements = source.ReadInt32s(offset, count);
		}
	}

	protected override Chunk CreateEmpty()
	{
		return new Int32ArrayValue(GetTagId());
	}

	protected override void CopyTo(Chunk target)
	{
		((Int32ArrayValue)target).Elements = ArrayCloner.Clone(Elements);
		base.CopyTo(target);
	}

	protected override void WriteTo(BinaryPayloadWriter writer)
	{
		writer.WriteInt32s(Elements);
		Chunk.WritePadding(writer, GetByteSize());
	}
}
