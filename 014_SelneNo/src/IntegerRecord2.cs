/// <summary>
/// Binary record holding one Int32 Index, written big-endian as its whole data.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class IntegerRecord2 : BinaryRecord {
    private int index;

    [DefaultConstructor]
    public IntegerRecord2() {
        SetFlags(1037);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataLength() {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFixedLength() {
        return 5;
    }

    [Serialized]
    public int Index {
        get {
            return index;
        }

        set {
            index = value;
        }
    }

    protected override void WriteData(SelneNo.StreamContainer stream) {
        // Most significant byte first: Index 258 writes 00 00 01 02.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Index));
    }
}
