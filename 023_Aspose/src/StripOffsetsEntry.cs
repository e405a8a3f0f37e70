/*
 * Writes a strip offsets table as a running sum of frame heights: one entry per element of
 * context.idc(), then a closing total. A short flag read from the context chooses the entry width.
 * When it is 0, entries are 16-bit, written through writer.d, and each height is halved; otherwise
 * entries are 32-bit, written through writer.v. CalculateValueSize reports the matching size of
 * two or four bytes per entry.
 */
using System.Collections.Generic;

/// <summary>
/// Writes the strip offsets table.
/// </summary>
internal sealed class StripOffsetsEntry : Section
{
	public StripOffsetsEntry(uint d, uint v, uint c) : base(ResourceCache.Lookup(596689156), d, v, c)
	{
	}

	public StripOffsetsEntry(Dictionary<string, object> d) : base(ResourceCache.Lookup(596689156))
	{
		this.m = d;
	}

	public override void WriteStripOffsets(BinaryPatchWriter writer, BuildContext context)
	{
		uint offset;
		int index;
		short valueType;
		FrameData[] frames = (FrameData[])context.idb()[ResourceCache.Lookup(596689169)][ResourceCache.Lookup(596704676)];
		offset = 0u;
		valueType = (short)context[ResourceCache.Lookup(596696700)][ResourceCache.Lookup(596704664)];
		// Example with heights 10 and 20 and a nonzero flag: entries 0, 10, 30. With flag 0 they
		// become 0, 5, 15, and a height of 3 adds only 1 because the product is truncated.
		double scale = valueType == 0 ? 0.5 : 1;
		int count = context.idc().Length;
		for (index = 0; index < count; index++)
		{
			if (valueType != 0)
			{
				writer.v(offset, default(System.Nullable<uint>));
			}
			else
			{
				writer.d((ushort)offset, default(System.Nullable<uint>));
			}
			offset += (uint)(frames[index].GetHeight() * scale);
		}
		if (valueType != 0)
		{
			writer.v(offset, default(System.Nullable<uint>));
			return;
		}
		writer.d((ushort)offset, default(System.Nullable<uint>));
	}

	public override uint CalculateValueSize(BuildContext context)
	{
		// One more entry than idc() has, for the closing total that WriteStripOffsets emits after
		// its loop.
		int count = context.idc().Length + 1;
		if ((short)context.idb()[ResourceCache.Lookup(596696700)][ResourceCache.Lookup(596704664)] == 0)
		{
			return (uint)(count * 2);
		}
		return (uint)(count * 4);
	}
}
