/*
 * Writes a composite record in two steps, in this order: a nested part through a fresh rUu writer,
 * then a further value through jUb.
 */
using System;
using System.IO;
using byte_array = System.ArraySegment<byte>;

internal sealed class CompositeWriter : QuadRecordWriterBase
{
    public CompositeWriter()
    {
    }

    internal override void WriteComposite(BinaryWriter d, AffineTransform2 v)
    {
        oA rec = (oA)v;
        new rUu().WriteComposite(d, rec.d());
        jUb.d(d, rec.msc());
    }

}
