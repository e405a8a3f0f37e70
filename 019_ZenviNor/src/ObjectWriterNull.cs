/*
 * Write2 does nothing: neither the header nor the stream is touched.
 */
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities.AcDbText;
internal sealed class ObjectWriterNull : ValueSerializer3
{
    internal override void Write2(PacketHeader3 dimension, Stream reader)
    {
    }
}
