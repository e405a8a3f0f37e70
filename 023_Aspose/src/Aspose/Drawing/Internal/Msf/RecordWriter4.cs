/*
 * Writes a RecordData record by writing the value from jri() first and then its d() message
 * through MessageWriter, so readers must expect that order.
 */
using System.IO;






using Aspose.Drawing.Metafiles;
namespace Aspose.Drawing.Internal.Msf;
internal sealed class RecordWriter4 : RecordWriterBase2
{
    public RecordWriter4()
    {
    }
    internal override void WriteMessage(Record3 record, System.IO.BinaryWriter writer)
    {
        RecordData h = (RecordData) record ;
        writer.Write(h.jri());
        new MessageWriter().WriteMessage(h.d(), writer);
    }
}
