/*
 * Byte-block record whose Magic property always returns 1986884459; one constructor passes its
 * bytes to the base record.
 */
using System;

[Configuration(FormatKind.Standard)]
[Label]
sealed class MagicRecord : ByteBlockRecordBase
{
    public MagicRecord(Byte[] data)
        : base(data)
    {
    }

    [DefaultConstructor]
    public MagicRecord() { }

    public override Int32 Magic { get { return 1986884459; } }
}
