/*
 * Holds a DjVu page-information chunk's fields; ParseContent reads them in fixed order through the
 * setters, and the getters expose them afterwards.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[ConfigurationAttribute(FormatKind.chaq)]
internal sealed class InfoChunk : DjvuChunk
{
    /// <summary>
    /// Only width and height have public setters; the other fields change only through
    /// ParseContent.
    /// </summary>
    [SerializedAttribute]
    private int width;
    [SerializedAttribute]
    private int height;
    [SerializedAttribute]
    private sbyte minorVersion;
    [SerializedAttribute]
    private int dpi;
    [SerializedAttribute]
    private sbyte majorVersion;
    [SerializedAttribute]
    private float gamma;
    [SerializedAttribute]
    private nba rotation;
    [DefaultConstructorAttribute]
    private protected InfoChunk() { }
    public InfoChunk(ChunkReader reader, DjvuChunk parent, DjvuImage image) : base(reader, parent, image) { }
    public override ChunkTypes GetChunkType()
    {
        return ChunkTypes.Info;
    }
    public int GetWidth()
    {
        return width;
    }
    public void SetWidth(int value)
    {
        // Assigns only when the value differs, which ends the same as a plain assignment.
        if (GetWidth() != value) width = value;
    }
    public int GetHeight()
    {
        return height;
    }
    public void SetHeight(int value)
    {
        if (GetHeight() != value) height = value;
    }
    public sbyte GetMinorVersion()
    {
        return minorVersion;
    }
    private void SetMinorVersion(sbyte value)
    {
        if (GetMinorVersion() != value) minorVersion = value;
    }
    public int GetDpi()
    {
        return dpi;
    }
    private void SetDpi(int value)
    {
        if (GetDpi() != value) dpi = value;
    }
    public sbyte GetMajorVersion()
    {
        return majorVersion;
    }
    private void SetMajorVersion(sbyte value)
    {
        if (GetMajorVersion() != value) majorVersion = value;
    }
    public float GetGamma()
    {
        return gamma;
    }
    private void SetGamma(float value)
    {
        if (GetGamma() != value) gamma = value;
    }
    public nba GetRotation()
    {
        return rotation;
    }
    private void SetRotation(nba value)
    {
        if (GetRotation() != value) rotation = value;
    }
    protected override void ParseContent(ChunkReader reader)
    {
        // Width and height are read with bqnp, then minor before major version as signed bytes and
        // dpi as int16.
        SetWidth(reader.bqnp());
        SetHeight(reader.bqnp());
        SetMinorVersion(reader.ReadSByte());
        SetMajorVersion(reader.ReadSByte());
        SetDpi(reader.ReadInt16());
        // Stored in tenths: a byte of 22 gives gamma 2.2.
        SetGamma(reader.ReadByte() / (float)10.0);
        sbyte flags = reader.ReadSByte();
        // Only the low three bits count: a flag byte of 0x0E gives rotation value 6.
        SetRotation((nba)(flags & 7));
    }
}
