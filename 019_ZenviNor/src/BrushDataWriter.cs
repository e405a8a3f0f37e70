/*
 * Writes a ChainedItem as its sort key followed by its child, serialized through BodySerializer;
 * any other item type makes the cast throw.
 */
using System.IO;

internal sealed class BrushDataWriter : BinaryWritableBase
{

    internal override void WriteTo(KindedBase item, System.IO.BinaryWriter writer)
    {
        ChainedItem chained=(ChainedItem)item;
        writer.Write(chained.GetSortKey());
        new BodySerializer().WriteTo(chained.GetChild(), writer);
    }
}
