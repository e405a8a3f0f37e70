/*
 * Record tagged as an EMF+ SetClipPath whose combine mode is kept in the upper nibble of its
 * flags. It writes no body bytes after its header.
 */
using System;

internal sealed class ClipPathRecord : ControlWordBase
{
    internal ClipPathRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetClipPath);
    }
    internal CombineMode GetKind()
    {
        return (CombineMode)GetUpperNibble();
    }
    internal void SetKind(CombineMode a)
    {
        SetUpperNibble((byte)a);
    }
    internal byte GetPayloadByte()
    {
        return this.GetFlagsByte();
    }
    internal void SetPayloadByte(byte a)
    {
        this.SetFlagsByte(a);
    }
    internal override Int32 GetBodySize()
    {
        return 0;
    }
}
