/// <summary>
/// Reads count entries from a BinaryInput: the first height entries as full ShortPair values, and
/// the rest as single shorts that GetItem pairs with the X of the last full pair. Serialize writes
/// them back in the same order, so the output can be read again by this constructor.
/// </summary>
internal sealed class ItemTable : BinaryElementBase
{
    internal ShortPair[] primaryItems;
    internal short[] tailValues;

    internal ItemTable(BinaryInput baseReader, int height, int count)
    {
        // height is clamped to count. For example, height 3 and count 5 store 3 pairs and 2
        // shorts, and GetItem(4) returns the last pair's X with tailValues[1].
        if (height > count)
            height = count;

        primaryItems = new ShortPair[height];
        for (int i = 0; i < primaryItems.Length; i++)
            primaryItems[i] = new ShortPair(baseReader);

        int heightTail = count - height;
        tailValues = new short[heightTail];
        for (int i = 0; i < tailValues.Length; i++)
            tailValues[i] = baseReader.ReadInt16();
    }

    internal ShortPair GetItem(int index)
    {
        if (index < primaryItems.Length)
            return primaryItems[index];

        var template = primaryItems[primaryItems.Length - 1];
        short i = tailValues[index - primaryItems.Length];
        return new ShortPair(template.X, i);
    }

    internal override void Serialize(ByteWriter writer)
    {
        foreach (var w in primaryItems)
            w.Write(writer);

        foreach (var w in tailValues)
            writer.WriteInt16(w);
    }
}
