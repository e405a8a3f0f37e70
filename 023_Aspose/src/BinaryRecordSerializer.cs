/*
 * Writes an ImageHeader4 record to a BinaryWriter as a fixed run of twelve values, overriding
 * Serialize from PixelWriterBase. The order of the writes is the byte layout.
 */
using System;
using System.IO;

sealed class BinaryRecordSerializer : PixelWriterBase
{
    public BinaryRecordSerializer()
    {
    }

    internal override void Serialize(BinaryWriter binaryWriter, Record4 record)
    {
        // The cast throws InvalidCastException for any record that is not an ImageHeader4. A
        // reader must take the values back in exactly this order.
        var header = (ImageHeader4)record;
        binaryWriter.Write(header.d());
        // The explicit casts make these two values two bytes each in the output.
        binaryWriter.Write((UInt16)header.mnz());
        binaryWriter.Write((UInt16)header.moa());
        binaryWriter.Write(header.v());
        binaryWriter.Write(header.c());
        binaryWriter.Write(header.t());
        binaryWriter.Write(header.n());
        binaryWriter.Write(header.B());
        binaryWriter.Write(header.mob());
        binaryWriter.Write(header.moc());
        binaryWriter.Write(header.mod());
        binaryWriter.Write(header.moe());
    }
}
