/*
 * Reads each element of this Record list by building a Record straight from the supplied
 * BinaryReader.
 */
using System.IO;

internal sealed class AucReaderFactory : ElementList<Record>
{
    internal AucReaderFactory() : base(4)
    {
    }

    protected override ISerializable2 ReadRecord(BinaryReader reader)
    {
        return new Record(reader);
    }
}
