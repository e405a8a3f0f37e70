/*
 * Builds each list item read from the binary stream as a BinaryRecord3.
 */
using System.IO;

internal sealed class BinaryItemReader : IndexedList3<BinaryRecord3>
{
    internal BinaryItemReader() : base(6)
    {
    }

    protected override IBinarySerializable ReadItem(BinaryReader reader)
    {
        return new BinaryRecord3(reader);
    }

}
