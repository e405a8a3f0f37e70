/*
 * Writes the eight fields of a BitmapHeader to the stream, in field order, through a BinaryWriter,
 * and always reports success.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;
using System.Security;
using NS = System.Collections;

internal sealed class HeaderWriter2 : ValueSerializer
{
    public HeaderWriter2()
    {
    }

    internal override bool WriteHeader(RecordBase4 record, Stream stream)
    {
        BitmapHeader i = record as BitmapHeader;
        // The writer is not disposed here, so the stream stays open for the caller.
        BinaryWriter w = new BinaryWriter(stream);
        w.Write(i.GetField1());
        w.Write(i.GetField2());
        w.Write(i.GetField3());
        w.Write(i.GetField4());
        w.Write(i.GetField5());
        w.Write(i.GetField6());
        w.Write(i.GetField7());
        w.Write(i.GetField8());

        return true;
    }
}
