/// <summary>
/// Reads a big-endian 32-bit tag that must be S15Fixed16Array, then a second 32-bit value kept as
/// cacheKey, then nine fixed-point numbers as the matrix.
/// </summary>
internal sealed class MatrixRecord : DecoderBase
{
    private float[] matrix = new float[9];

    public MatrixRecord()
    {
    }

    public override void Process(BinaryStreamReader6 reader)
    {
        source = (ColorSpaceTag2)reader.ReadBigEndianUInt32();
        // The tag is checked before the other fields are read, so a wrong tag throws
        // InvalidFormatException at once.
        Initialize();
        cacheKey = reader.ReadBigEndianUInt32();
        matrix = reader.ReadFixedPointFloats(9);
    }

    protected override void Initialize()
    {
        if (source != ColorSpaceTag2.S15Fixed16Array)
        {
            throw new InvalidFormatException();
        }
    }

    public float[] GetMatrix()
    {
        return matrix;
    }
}
