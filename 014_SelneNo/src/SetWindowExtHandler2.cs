/*
 * Reads and writes the point of a set-window-extent metafile object, reading it through
 * ReadSwappedPoint and writing it Y first. Any other object type raises an ArgumentException
 * naming this handler and the object's type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetWindowExtHandler2 : WmfRecordHandler2
{
    public override void ApplyToObject(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        if (wmfObject is WmfSetWindowExt wmfSetWindowExt)
        {
            wmfSetWindowExt.Point = reader.ReadSwappedPoint();
            return;
        }
        throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
    }

    public override void Execute(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        if (!(wmfObject is WmfSetWindowExt wmfSetWindowExt))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        writer.WritePointYFirst(wmfSetWindowExt.Point);
    }
}
