/*
 * Reads an Int32 depth and, only when it is positive, that many single pairs; a zero or negative
 * depth leaves the segments unset.
 */
using System.IO;

internal sealed class LengthPrefixedReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        var temp = new Snapshot2();
        temp.SetDepth(reader.ReadInt32());
        if (temp.GetDepth() > 0)
        {
            temp.SetSegments(RecordArrayReaders.ReadSinglePairArray((uint)temp.GetDepth(), reader));
        }

        return temp;
    }
}
