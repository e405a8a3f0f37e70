/*
 * Mutable holder for the values of one TIFF image directory: dimensions, strip layout, sample
 * format, resolution, palette and color data, extra samples and JPEG 2000 coding entries. Each
 * field has a plain getter and setter. Nothing is derived, checked or kept consistent, so
 * matching, for example, strip count with height and rows per strip is up to the caller. Array
 * fields are stored and returned by reference, so changes made through a returned array show up in
 * the directory.
 */
using System;

#pragma warning disable HAA0302 // Displayclass allocation for lambda expression
#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0301 // Closure allocation source
#pragma warning disable HAA0401 // Possible allocation of reference type struct enumerator
#pragma warning disable HAA0503 // Explicit new reference type allocation
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0603 // Delegate allocation by converting method group to delegate type

internal sealed class TiffDirectory2
{
    /// <summary>
    /// Held as a 16-bit signed value, unlike the unsigned 32-bit dimension, strip and offset
    /// fields.
    /// </summary>
    private short bitsPerSample;
    private uint width;
    private uint height;
    private uint rowsPerStrip;
    private uint stripCount;
    private string description;
    private int resolutionUnit;
    private int predictor;
    private uint tag;
    /// <summary>
    /// Separate from colorMap; setting one leaves the other unchanged.
    /// </summary>
    private byte[] palette;
    /// <summary>
    /// offset and dataOffset are independent fields; setting one does not move the other.
    /// </summary>
    private uint offset;
    private int samplesPerPixel;
    private uint byteCount;
    private uint dataOffset;
    private byte[] colorMap;
    private byte[] extraSamples;
    /// <summary>
    /// Each resolution is a single unsigned integer; no numerator and denominator pair is kept
    /// here.
    /// </summary>
    private uint xResolution;
    private uint yResolution;
    private uint planarConfiguration;
    /// <summary>
    /// Null until SetEntries is called; its length is not tied to any count field.
    /// </summary>
    private Jpeg2000CodingParameters[] entries;
    private NumericState header;
    /// <summary>
    /// The only field with a non-default starting value; every other field starts at zero or null.
    /// </summary>
    private uint revision = 1u;

    public TiffDirectory2()
    {
    }

    public short BitsPerSample()
    {
        return bitsPerSample;
    }
    /// <summary>
    /// No range check: zero or negative values are stored as given.
    /// </summary>
    public void SetBitsPerSample(short value)
    {
        bitsPerSample = value;
    }

    public uint Width()
    {
        return width;
    }
    /// <summary>
    /// Width and height are stored as given, and zero is accepted.
    /// </summary>
    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint Height()
    {
        return height;
    }
    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint RowsPerStrip()
    {
        return rowsPerStrip;
    }
    public void SetRowsPerStrip(uint value)
    {
        rowsPerStrip = value;
    }

    public uint StripCount()
    {
        return stripCount;
    }
    public void SetStripCount(uint value)
    {
        stripCount = value;
    }

    public string Description()
    {
        return description;
    }
    public void SetDescription(string value)
    {
        description = value;
    }

    public int ResolutionUnit()
    {
        return resolutionUnit;
    }
    public void SetResolutionUnit(int value)
    {
        resolutionUnit = value;
    }

    public int Predictor()
    {
        return predictor;
    }
    public void SetPredictor(int value)
    {
        predictor = value;
    }

    public byte[] Palette()
    {
        return palette;
    }
    public void SetPalette(byte[] value)
    {
        palette = value;
    }

    public uint Offset()
    {
        return offset;
    }
    public void SetOffset(uint value)
    {
        offset = value;
    }

    /// <summary>
    /// GetSamplesPerPixel and SetSamples are aliases that go through SamplesPerPixel and
    /// SetSamplesPerPixel, so both pairs read and write the same samplesPerPixel field.
    /// </summary>
    public int GetSamplesPerPixel()
    {
        return SamplesPerPixel();
    }
    public void SetSamples(int value)
    {
        SetSamplesPerPixel(value);
    }

    public byte[] ColorMap()
    {
        return colorMap;
    }
    public void SetColorMap(byte[] value)
    {
        colorMap = value;
    }

    public byte[] ExtraSamples()
    {
        return extraSamples;
    }
    public void SetExtraSamples(byte[] value)
    {
        extraSamples = value;
    }

    public uint XResolution()
    {
        return xResolution;
    }
    public void SetXResolution(uint value)
    {
        xResolution = value;
    }

    public uint YResolution()
    {
        return yResolution;
    }
    public void SetYResolution(uint value)
    {
        yResolution = value;
    }

    public uint PlanarConfiguration()
    {
        return planarConfiguration;
    }
    public void SetPlanarConfiguration(uint value)
    {
        planarConfiguration = value;
    }

    public Jpeg2000CodingParameters[] Entries()
    {
        return entries;
    }
    public void SetEntries(Jpeg2000CodingParameters[] value)
    {
        entries = value;
    }

    public NumericState Header()
    {
        return header;
    }
    public void SetHeader(NumericState value)
    {
        header = value;
    }

    public uint Revision()
    {
        return revision;
    }
    public void SetRevision(uint value)
    {
        revision = value;
    }

    public uint Tag()
    {
        return tag;
    }
    public void SetTag(uint value)
    {
        tag = value;
    }

    public int SamplesPerPixel()
    {
        return samplesPerPixel;
    }
    public void SetSamplesPerPixel(int value)
    {
        samplesPerPixel = value;
    }

    public uint ByteCount()
    {
        return byteCount;
    }
    public void SetByteCount(uint value)
    {
        byteCount = value;
    }

    public uint DataOffset()
    {
        return dataOffset;
    }
    public void SetDataOffset(uint value)
    {
        dataOffset = value;
    }
}
