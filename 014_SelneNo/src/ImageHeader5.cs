/*
 * Holds a page's info chunk: pixel size, format version, resolution, gamma and rotation, each
 * saved to JSON through opt-in private fields. ParseBody fills them in a fixed byte order from the
 * chunk reader. Only width and height have public setters, so the other fields change only during
 * parsing. Each setter writes only when the new value differs from the stored one.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ImageHeader5 : DjvuChunk
{
    [JsonProperty] private int width;
    [JsonProperty] private int height;

    [JsonProperty] private sbyte minorVersion;

    [JsonProperty] private int dPI;

    [JsonProperty] private sbyte majorVersion;

    [JsonProperty] private float gamma;

    [JsonProperty] private RotationKind pageRotation;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Info;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int width)
    {
        if (GetWidth() != width)
        {
            this.width = width;
        }
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int height)
    {
        if (GetHeight() != height)
        {
            this.height = height;
        }
    }

    public sbyte GetMinorVersion()
    {
        return minorVersion;
    }

    private void SetMinorVersion(sbyte minorVersion)
    {
        if (GetMinorVersion() != minorVersion)
        {
            this.minorVersion = minorVersion;
        }
    }

    public int GetDpi()
    {
        return dPI;
    }

    private void SetDpi(int dPI)
    {
        if (GetDpi() != dPI)
        {
            this.dPI = dPI;
        }
    }

    public sbyte GetMajorVersion()
    {
        return majorVersion;
    }

    private void SetMajorVersion(sbyte majorVersion)
    {
        if (GetMajorVersion() != majorVersion)
        {
            this.majorVersion = majorVersion;
        }
    }

    public float GetGamma()
    {
        return gamma;
    }

    private void SetGamma(float gamma)
    {
        if (GetGamma() != gamma)
        {
            this.gamma = gamma;
        }
    }

    public RotationKind GetPageRotation()
    {
        return pageRotation;
    }

    private void SetPageRotation(RotationKind pageRotation)
    {
        if (GetPageRotation() != pageRotation)
        {
            this.pageRotation = pageRotation;
        }
    }

    protected override void ParseBody(
        SerializableBinaryReader reader)
    {
        // Fields are read in chunk order: two big-endian 16-bit sizes, a minor and then a major
        // signed version byte, a 16-bit resolution through ReadInt16, a gamma byte and a final
        // rotation byte.
        SetWidth(reader.ReadInt16BigEndian());
        SetHeight(reader.ReadInt16BigEndian());
        SetMinorVersion(reader.ReadSByte());
        SetMajorVersion(reader.ReadSByte());
        SetDpi(reader.ReadInt16());
        // Gamma is stored in tenths, so a byte of 22 gives 2.2f.
        SetGamma(reader.ReadByte()/10.0f);
        var v = reader.ReadSByte();
        // Only the low three bits select the rotation; a byte of 13 keeps 13 & 7 = 5.
        SetPageRotation((RotationKind) (v & 7));
    }
}
