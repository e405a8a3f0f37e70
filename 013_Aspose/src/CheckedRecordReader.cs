/*
 * Reads a record header from a stream into a new PayloadNode built from the given state: a 16-bit
 * code that must be a defined Payload value, then an optional 16-bit tag.
 */
using System;
using System.IO;

internal sealed class CheckedRecordReader : HeaderReaderBase
{
    public CheckedRecordReader()
    {
    }

    internal override bool TryRead(ref StateBase d, Stream v)
    {
        var node = new PayloadNode(d);

        var br = new BinaryReader(v);

        var t = br.ReadUInt16();

        if (Enum.IsDefined(typeof(Payload), t))
        {
            node.SetPayload((Payload)t);
        }
        else
        {
            // On an undefined code d is left unchanged, although two bytes have already been
            // consumed.
            return false;
        }

        if (node.ixy() > 4)
        {
            node.SetTag(br.ReadInt16());
        }

        d = node;
        return true;
    }
}
