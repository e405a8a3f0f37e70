/*
 * Reads a 16-bit value that must name a defined RecordFlag3 member, and fails otherwise. It then
 * reads a signed 16-bit index only when the link's flags exceed 4.
 */
using System.IO;

internal sealed class EnumFlagsReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        NodeLink2 link = new NodeLink2(record);
        BinaryReader binaryReader = new BinaryReader(stream);
        ushort num = binaryReader.ReadUInt16();
        if (System.Enum.IsDefined(typeof(RecordFlag3), num))
        {
            link.SetParent((RecordFlag3)num);
        }
        else
        {
            // The caller's record is left unreplaced, but the two bytes have already been consumed
            // from the stream.
            return false;
        }
        if (link.GetFlags() > 4)
        {
            link.SetIndex(binaryReader.ReadInt16());
        }
        record = link;
        return true;
    }
}
