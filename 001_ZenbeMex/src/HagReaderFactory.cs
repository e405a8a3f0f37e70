/*
 * Indexed list whose base receives 6 and whose items are each read from the stream as an
 * Int16Triplet.
 */
using System.IO;

internal sealed class HagReaderFactory : IndexedList3<Int16Triplet>
{
    internal HagReaderFactory()
        : base(6)
    {
    }

    protected override IBinarySerializable ReadItem(BinaryReader input)
    {
        return new Int16Triplet(input);
    }
}
