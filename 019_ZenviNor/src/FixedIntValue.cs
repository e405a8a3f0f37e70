/*
 * A chunk that holds one 32-bit integer as four big-endian bytes. It can be built from an int or
 * from exactly four raw bytes, and it is written as its own header followed by those bytes.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed class FixedIntValue : ChunkDescriptor {
    private byte[] bytes;

    public FixedIntValue(int a) {
        this.SetValue(a);
    }

    public FixedIntValue(byte[] a) {
        if (a.Length != 4)
            throw new FormatException(ResourceStrings2.GetString(-923787822));
        // The caller's array is kept rather than copied, so later changes to it show up here.
        this.bytes = a;
    }

    public int ReadInt32() {
        return BigEndianConverter.ReadInt32BigEndian(this.bytes, 0);
    }

    internal void SetValue(int a) {
        this.bytes = BigEndianConverter.Int32ToBigEndianBytes(a);
    }

    [SpecialName]
    public override int GetId() {
        return 943868237;
    }

    [SpecialName]
    public override int GetSize() {
        return 1819896164;
    }

    [SpecialName]
    public override int GetCrc() {
        // Yields 4 once the bytes are set, and 0 otherwise.
        return 0 + (this.bytes != null ? this.bytes.Length : 0);
    }

    [SpecialName]
    public override int GetFlags() {
        return 5;
    }

    public override void WriteBody(StreamContainer a, int b) {
        this.WriteOwnHeader(a);
        a.Write(this.bytes);
    }
}
