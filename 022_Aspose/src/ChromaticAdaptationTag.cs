/// <summary>
/// Reads a tag whose 32-bit big-endian type signature must be Sf32, or CodecException5 is thrown.
/// It then reads a 32-bit value into tableOffset, and nine values from ReadFixedPoint16x16 replace
/// the matrix.
/// </summary>
internal sealed class ChromaticAdaptationTag : FontTableReader2
{
    private float[] matrix = new float[9];

    public ChromaticAdaptationTag()
    {
    }

    public override void Render(BigEndianReader3 reader)
    {
        source = (ChunkType2)reader.ReadUInt32BigEndian();
        Render();
        tableOffset = reader.ReadUInt32BigEndian();
        matrix = reader.ReadFixedPoint16x16(9);
    }

    protected override void Render()
    {
        if (source != ChunkType2.Sf32)
        {
            throw new CodecException5();
        }
    }

    public float[] GetMatrix()
    {
        return matrix;
    }
}
