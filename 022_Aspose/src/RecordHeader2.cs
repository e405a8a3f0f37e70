/*
 * Header struct with byte flags and kind and with Int32 offset and length, all zero by default.
 */
using System;

internal struct RecordHeader2 {
    public Byte Flags;
    public Byte Kind;
    public Int32 Offset;
    public Int32 Length;
}
