/*
 * Writes an ItemRecord2 as two values: item.d().d() first, then item.v().d().
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class PointPairSerializer : RecordWriter4
{
    internal override void Write(BinaryWriter writer, Record2 record)
    {
        ItemRecord2 item = (ItemRecord2)record;
        writer.Write(item.d().d());
        writer.Write(item.v().d());
    }
}
