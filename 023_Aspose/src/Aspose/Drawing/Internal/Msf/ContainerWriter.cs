/*
 * Calls BinaryRecord.d with the record and writer, then writes the record's Payload() through a
 * new ChildSerializer on the same writer, and returns true.
 */
using Aspose.Drawing.Metafiles;


using System.IO;
using Aspose.Drawing.Internal.Emf.MetaDotNet;
using Aspose.Drawing.Internal.Emf;

namespace Aspose.Drawing.Internal.Msf;
internal sealed class ContainerWriter : BinaryRecord
{
    public ContainerWriter()
    {
    }
    internal override bool gU4iFd(Record2 record, System.IO.BinaryWriter writer)
    {
        BinaryRecord.d(record, writer);
        RecordWithPayload h = (RecordWithPayload) record ;
        new ChildSerializer().LUFiFd(writer, h.Payload());
        return true;
    }
}
