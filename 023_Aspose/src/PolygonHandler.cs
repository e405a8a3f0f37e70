/*
 * Writes a packet record as the shared base fields, then its child, then an extra-data count, and
 * writes the extra data only when that count is nonzero.
 */
using System.IO;

internal sealed class PolygonHandler : BinaryRecord
{
    public PolygonHandler()
    {
    }

    internal override bool WriteBody(Record2 image, BinaryWriter writer)
    {
        BinaryRecord.d(image, writer);

        ExtendedRecordPacket packet = (ExtendedRecordPacket)image;
        new ChildSerializer().LUFiFd(writer, packet.d());
        writer.Write(packet.klq());
        if (packet.klq() > 0u)
        {
            RecordHelper.d(writer, packet.klr());
        }

        return true;
    }
}
