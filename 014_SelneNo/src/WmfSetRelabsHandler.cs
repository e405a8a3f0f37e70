/*
 * Reads a WMF record whose payload is a run of Int16 parameters; Render only checks the object
 * type and writes nothing.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetRelabsHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        if (!(wmfObject is WmfSetRelabs objectToChange))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);

        // The parameter count is the record size minus 3; for example, size 5 reads two Int16
        // values, and size 3 or less leaves Parameters untouched.
        long numParams = record.Size - 3;
        if (numParams > 0)
        {
            objectToChange.Parameters = reader.ReadInt16Array((int)numParams);
        }
    }

    public override void Render(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        if (!(wmfObject is WmfSetRelabs))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
    }
}
