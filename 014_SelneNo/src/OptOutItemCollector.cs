/*
 * Works out a stream size for a list of array values: it passes each item to CollectItem, then
 * sums the segment list against the opened stream through TileSumCalculator.
 */
using System;
using System.Collections.Generic;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class OptOutItemCollector : ConvertedList<ArrayValue>
{
    private readonly PostScriptContext context;

    private readonly List<ByteSegment2> segments = new List<ByteSegment2>();

    public OptOutItemCollector(PostScriptContext context, bool flag, object[] items, PixelDataReader reader)
        : base(flag, items, reader)
    {
        // A null context is rejected before it is stored.
        if (context == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312950742));
        }
        this.context = context;
    }

    public override int GetStreamSize(int size)
    {
        // Cleared first so that segments from an earlier call are not counted again.
        segments.Clear();
        foreach (ArrayValue item in GetItems())
        {
            CollectItem(item);
        }
        return TileSumCalculator.SumTiles(segments, OpenStream(), size);
    }
}
