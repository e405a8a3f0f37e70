/*
 * Moves the CharExtra value of a WMF set-text-character-extra record between the object and the
 * stream, as one unsigned 16-bit word in each direction.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetTextCharExtraHandler2 : WmfRecordHandler2
{
    public override void ApplyRecord(WmfObject wmfObject, WmfReader rawDataReader, WmfRecord record)
    {
        // Any other WmfObject type is rejected with an ArgumentException whose message names this
        // handler and the type received.
        if (!(wmfObject is WmfSetTextCharExtra wmfSetTextCharExtra))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }

        wmfSetTextCharExtra.CharExtra = rawDataReader.ReadUInt16();
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter bw)
    {
        if (!(wmfObject is WmfSetTextCharExtra wmfSetTextCharExtra))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }

        bw.WriteWord(wmfSetTextCharExtra.CharExtra);
    }
}
