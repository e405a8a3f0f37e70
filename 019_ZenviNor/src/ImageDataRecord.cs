/// <summary>
/// Parses a Lut8-type record from a big-endian reader in stream order. The order is: type tag
/// (checked by Initialize), cache key, two length bytes, grid point count, one skipped byte, nine
/// fixed-point matrix values, tertiary curves, the grid table and primary curves. The matrix is
/// kept for the later conversion call. Subclasses can override the sample count per curve, how
/// samples are read, and the format revision passed to the grid table.
/// </summary>
internal class ImageDataRecord : PixelDataBase {
    private float[] matrix;
    public override void Process(BinaryStreamReader6 reader) {
        source = (ColorSpaceTag2)reader.ReadBigEndianUInt32();
        // The tag is checked right after it is read, so a wrong record type fails before any
        // further bytes are consumed.
        Initialize();
        cacheKey = reader.ReadBigEndianUInt32();
        primaryLength = reader.ReadByte();
        secondaryLength = reader.ReadByte();
        byte gridPoints = reader.ReadByte();
        // One byte is read and discarded; dropping this read would shift the matrix and every
        // later field by one byte.
        reader.ReadByte();
        matrix = reader.ReadFixedPointFloats(9);
        ushort inputLimit = GetRecordLimit(reader);
        ushort outputLimit = GetRecordLimit(reader);
        // Tertiary curves are read before the grid table and primary curves after it; swapping
        // them would misread all three.
        ReadCurves(GetTertiaryItems(), reader, inputLimit);
        GetCachedTable(gridPoints, GetFormatRevision()).edcn(reader);
        ReadCurves(GetPrimaryItems(), reader, outputLimit);
    }
    public override void __n80da2ffbba29e46812f2756e(ColorSpaceKind from, ColorSpaceKind to) {
        GetCachedMatrix(matrix);
        base.__n80da2ffbba29e46812f2756e(from, to);
    }
    protected override void Initialize() {
        if (source != ColorSpaceTag2.Lut8Type) {
            throw new InvalidFormatException();
        }
    }
    protected virtual ushort GetRecordLimit(BinaryStreamReader6 reader) {
        // Returns a fixed 256 samples per curve and reads nothing from the stream.
        return 256;
    }
    protected virtual float[] ReadSamples(BinaryStreamReader6 reader, ushort count) {
        // Reads one byte per sample, so each curve consumes count bytes.
        return reader.ReadByteFractions(count);
    }
    private void ReadCurves(RootFinder[] curves, BinaryStreamReader6 reader, ushort count) {
        // The array's length, not the stream, decides how many curves are read; each slot gets a
        // new curve filled with count samples.
        for (byte i = 0; i < curves.Length; i++) {
            curves[i] = (RootFinder)DecoderBase.Create(ColorSpaceTag2.CurveType);
            curves[i].SetSamples(ReadSamples(reader, count));
        }
    }
    protected virtual byte GetFormatRevision() {
        return 1;
    }
}
