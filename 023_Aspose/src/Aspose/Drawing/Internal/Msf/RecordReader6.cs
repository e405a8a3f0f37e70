/*
 * Reads one RecordInfo in a fixed order: a 16-bit kind, then a PairRecord, then a RecordBody, each
 * through its own reader.
 */
using System.IO;

using System;
using System.Linq;
namespace Aspose.Drawing.Internal.Msf;
internal sealed class RecordReader6 : BinaryElementReader
{
    public RecordReader6()
    {
    }
    internal override Record ReadElement(System.IO.BinaryReader reader)
    {
        RecordInfo h = new RecordInfo();
        ushort br = reader.ReadUInt16();
        // A kind value that RecordKind2 does not define throws ParseException2 before any more
        // bytes are read.
        if (global::System.Enum.IsDefined(typeof(RecordKind2), (object)br))
        {
            h.d((RecordKind2)br);
        }
        else
        {
            throw new ParseException2(ResourceCache.Lookup(596889507));
        }
        h.d((PairRecord)new PairRecordReader().ReadElement(reader));
        h.d((RecordBody)new BodyReader().ReadElement(reader));
        return h;
    }
}
