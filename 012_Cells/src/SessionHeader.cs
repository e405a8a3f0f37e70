/*
 * Builds a type 558 record whose 12-byte payload holds encoded OffsetX and OffsetY, then raw
 * Options, four bytes each.
 */
using System;

internal sealed class SessionHeader : RecordBase3
{
    internal SessionHeader(Hierarchy hierarchy)
    {
        RecordType = 558;
        Payload = new byte[12];
        Array.Copy(BitConverter.GetBytes(BitCodec.Encode(hierarchy.OffsetX)), 0, Payload, 0, 4);
        Array.Copy(BitConverter.GetBytes(BitCodec.Encode(hierarchy.OffsetY)), 0, Payload, 4, 4);
        Array.Copy(BitConverter.GetBytes(hierarchy.Options), 0, Payload, 8, 4);
    }
}
