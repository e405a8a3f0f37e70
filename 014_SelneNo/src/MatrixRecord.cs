/// <summary>
/// Binary record over a 16-byte payload: a big-endian 16-bit code at offset 0, then three
/// big-endian floats at offsets 2, 6 and 10. Bytes 14 and 15 are never written. The default
/// constructor sets the code to 1 and X, Y, Z to 0, 0, 1. The byte-array constructor takes any
/// 16-byte array without touching its contents.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class MatrixRecord : BinaryRecordBase {
    [DefaultConstructor]
    public MatrixRecord() {
        Payload = new byte[16];
        SetCode(1);
        SetX(0f);
        SetY(0f);
        SetZ(1f);
    }
    public MatrixRecord(float a, float b, float c) : this() {
        SetX(a);
        SetY(b);
        SetZ(c);
    }
    public MatrixRecord(byte[] a) {
        // Only the length is checked, and a wrong length throws PsdFormatException2; the code and
        // float values are taken as they stand.
        if (a.Length != 16) {
            throw new PsdFormatException2(StringTable.GetString(1522723033));
        }
        Payload = a;
    }
    public short GetCode() {
        return BigEndianConverter.ReadBigEndianInt16(Payload, 0);
    }
    private void SetCode(short a) {
        // The code is private and stays 1 unless the payload came from the byte-array constructor.
        BigEndianConverter.GetBytesBigEndianInt16(a).CopyTo(Payload, 0);
    }
    public float GetX() {
        return BigEndianConverter.ReadBigEndianSingle(Payload, 2);
    }
    public void SetX(float a) {
        BigEndianConverter.GetBytesBigEndianSingle(a).CopyTo(Payload, 2);
    }
    public float GetY() {
        return BigEndianConverter.ReadBigEndianSingle(Payload, 6);
    }
    public void SetY(float a) {
        BigEndianConverter.GetBytesBigEndianSingle(a).CopyTo(Payload, 6);
    }
    public float GetZ() {
        return BigEndianConverter.ReadBigEndianSingle(Payload, 10);
    }
    public void SetZ(float a) {
        BigEndianConverter.GetBytesBigEndianSingle(a).CopyTo(Payload, 10);
    }
    public override int GetVersion() {
        return 1702391873;
    }
    public override int GetFlags() {
        // Returns the payload length rounded up by Alignment.AlignUp, or the aligned value of 0
        // when Payload is null.
        int size = 0;
        if (Payload != null) {
            size += Payload.Length;
        }
        size = Alignment.AlignUp(size);
        return size;
    }
    public override int GetReserved() {
        return 4;
    }
}
