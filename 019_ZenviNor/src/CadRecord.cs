/// <summary>
/// Holds the fields of one chunk and writes them big-endian. WriteBody writes the descriptor's own
/// header, then the scalar fields, then the name, object and layer record arrays, each after a
/// 16-bit count, and finally the raw byte block after patching some of its bytes from field values.
/// GetCrc adds up the byte lengths of the same layout, so the two methods must change together when
/// a field is added or resized. The count getters treat a null array as empty, and both methods
/// rely on that. A raw byte block must be set before either method is called, and WriteBody also
/// needs it to be at least 33 bytes long.
/// </summary>
[StringValue]
internal sealed class CadRecord : ChunkDescriptor {
    private short flags11;
    /// <summary>
    /// Expected to hold exactly six values; WriteBody writes null or any other length as 48 zero
    /// bytes.
    /// </summary>
    private double[] matrixValues;
    private short scaleX;
    private NameRecord[] nameRecords;
    private FileHeader[] objectRecords;
    private short paddingFlags;
    private int width;
    private int height;
    private int originX;
    private int originY;
    private int extent;
    private int rotation;
    private PaddingChar[] layerRecords;
    private short colorIndex;
    private short lineWeight;
    private short boundsLeft;
    private short boundsTop;
    private short boundsRight;
    /// <summary>
    /// Written last by WriteBody, which overwrites bytes 0 to 9 and 25 to 32 of this same array in
    /// place, so callers see those changes afterwards.
    /// </summary>
    private byte[] rawBytes;

    /// <summary>
    /// Returns a fixed value that does not depend on any field.
    /// </summary>
    public override int GetId() {
        return 943868237;
    }

    public override int GetSize() {
        return 1954108264;
    }

    public override int GetCrc() {
        // Starts at 54, the fixed bytes WriteBody writes before the name records: flags (2), six
        // doubles (48), scale (2) and the name count (2).
        int a = 54;
        // Each name record adds its own ComputeLength; a null array counts as zero records.
        for (int b = 0; b < GetNameRecordCount(); b++) {
            a += GetNameRecords()[b].ComputeLength();
        }

        // Object records are counted at 26 bytes each after their 2-byte count; for three records
        // this adds 2 + 78 = 80.
        a += 2 + GetObjectRecordCount() * 26;
        // 28 covers the padding flags (2), the six 32-bit values from width through rotation (24)
        // and the layer count (2).
        a += 28;
        // 4 is the block of zero bytes WriteBody writes after the layer count, and each layer
        // record is counted at 4 bytes.
        a += 4 + 4 * GetLayerRecordCount();
        // Throws if no raw byte block has been set; the header from WriteOwnHeader is not part of
        // this total.
        a += GetRawBytes().Length;
        return a;
    }

    public override int GetFlags() {
        return 5;
    }

    public short GetFlags11() {
        return flags11;
    }

    public void SetFlags(short a) {
        flags11 = a;
    }

    public double[] GetMatrixValues() {
        return matrixValues;
    }

    public void SetMatrixValues(double[] a) {
        matrixValues = a;
    }

    public short GetScaleX() {
        return scaleX;
    }

    public void SetScaleX(short a) {
        scaleX = a;
    }

    public short GetNameRecordCount() {
        // Returns 0 for a null array. The cast to short wraps for arrays longer than 32767, and
        // this one value drives both the written count and the write loop.
        short a = 0;
        if (GetNameRecords() != null) {
            a = (short) GetNameRecords().Length;
        }

        return a;
    }

    public NameRecord[] GetNameRecords() {
        return nameRecords;
    }

    public void SetNameRecords(NameRecord[] a) {
        nameRecords = a;
    }

    public short GetObjectRecordCount() {
        // Same null-as-empty rule as the name record count.
        short a = 0;
        if (GetObjectRecords() != null) {
            a = (short) GetObjectRecords().Length;
        }

        return a;
    }

    public FileHeader[] GetObjectRecords() {
        return objectRecords;
    }

    public void SetObjectRecords(FileHeader[] a) {
        objectRecords = a;
    }

    public short GetPaddingFlags() {
        return paddingFlags;
    }

    public void SetPaddingFlags(short a) {
        paddingFlags = a;
    }

    public int GetWidth() {
        return width;
    }

    public void SetWidth(int a) {
        width = a;
    }

    public int GetHeight() {
        return height;
    }

    public void SetHeight(int a) {
        height = a;
    }

    public int GetOriginX() {
        return originX;
    }

    public void SetOriginX(int a) {
        originX = a;
    }

    public int GetOriginY() {
        return originY;
    }

    public void SetOriginY(int a) {
        originY = a;
    }

    public int GetExtent() {
        return extent;
    }

    public void SetExtent(int a) {
        extent = a;
    }

    public int GetRotation() {
        return rotation;
    }

    public void SetRotation(int a) {
        rotation = a;
    }

    public short GetLayerRecordCount() {
        // Same null-as-empty rule as the name record count.
        short a = 0;
        if (GetLayerRecords() != null) {
            a = (short) GetLayerRecords().Length;
        }

        return a;
    }

    public PaddingChar[] GetLayerRecords() {
        return layerRecords;
    }

    public void SetLayerRecords(PaddingChar[] a) {
        layerRecords = a;
    }

    public short GetColorIndex() {
        return colorIndex;
    }

    public void SetColorIndex(short a) {
        colorIndex = a;
    }

    public short GetLineWeight() {
        return lineWeight;
    }

    public void SetLineWeight(short a) {
        lineWeight = a;
    }

    public short GetBoundsLeft() {
        return boundsLeft;
    }

    public void SetBoundsLeft(short a) {
        boundsLeft = a;
    }

    public short GetBoundsTop() {
        return boundsTop;
    }

    public void SetBoundsTop(short a) {
        boundsTop = a;
    }

    public short GetBoundsRight() {
        return boundsRight;
    }

    public void SetBoundsRight(short a) {
        boundsRight = a;
    }

    internal byte[] GetRawBytes() {
        return rawBytes;
    }

    internal void SetRawBytes(byte[] a) {
        rawBytes = a;
    }

    /// <summary>
    /// Writes the fields in the fixed order that GetCrc mirrors; b is passed unchanged to each
    /// object and layer record writer.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer a, int b) {
        WriteOwnHeader(a);
        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetFlags11()));
        byte[] c;
        int i, j, k;
        // The matrix always takes exactly 48 bytes, so a missing or wrongly sized array does not
        // shift the later fields.
        if (GetMatrixValues() == null || GetMatrixValues().Length != 6) {
            a.Write(new byte[48]);
        } else {
            foreach (double n in GetMatrixValues()) {
                a.Write(BigEndianConverter.DoubleToBigEndianBytes(n));
            }
        }

        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetScaleX()));
        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetNameRecordCount()));
        for (i = 0; i < GetNameRecordCount(); i++) {
            GetNameRecords()[i].WriteTo(a);
        }

        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetObjectRecordCount()));
        for (j = 0; j < GetObjectRecordCount(); j++) {
            GetObjectRecords()[j].WriteTo(a, b);
        }

        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetPaddingFlags()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetWidth()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetHeight()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetOriginX()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetOriginY()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetExtent()));
        a.Write(BigEndianConverter.Int32ToBigEndianBytes(GetRotation()));
        a.Write(BigEndianConverter.Int16ToBigEndianBytes(GetLayerRecordCount()));
        // Four zero bytes follow the layer count, before the layer records themselves.
        a.Write(new byte[4]);
        for (k = 0; k < GetLayerRecordCount(); k++) {
            GetLayerRecords()[k].Write(a, b);
        }

        // c is the stored array itself, so the writes below change the record's raw bytes.
        c = GetRawBytes();
        // Each 16-bit field keeps only its low 8 bits and is written into two adjacent bytes; for
        // example, a line weight of 0x0102 puts 0x02 into bytes 25 and 26. Indexes up to 32 need a
        // block of at least 33 bytes.
        c[25] = (byte) GetLineWeight();
        c[26] = (byte) GetLineWeight();
        c[27] = (byte) GetBoundsLeft();
        c[28] = (byte) GetBoundsLeft();
        c[29] = (byte) GetBoundsTop();
        c[30] = (byte) GetBoundsTop();
        c[31] = (byte) GetBoundsRight();
        c[32] = (byte) GetBoundsRight();
        // Bytes 0 and 1 are set to zero, and bytes 2 to 9 repeat the pattern written at bytes 25
        // to 32.
        c[0] = 0;
        c[1] = 0;
        c[2] = (byte) GetLineWeight();
        c[3] = (byte) GetLineWeight();
        c[4] = (byte) GetBoundsLeft();
        c[5] = (byte) GetBoundsLeft();
        c[6] = (byte) GetBoundsTop();
        c[7] = (byte) GetBoundsTop();
        c[8] = (byte) GetBoundsRight();
        c[9] = (byte) GetBoundsRight();
        a.Write(c);
    }
}
