/*
 * Holds channel bit masks, a color-space value, endpoint data and three gamma values on top of the
 * ExtendedHeaderBlock fields. It parses them from fixed offsets in a raw byte array and writes
 * them back in the same order after the base fields. The byte constructor reads only as far as the
 * array length allows, so a short array leaves later fields at zero and endpoints null.
 * WriteFields then writes nine zero ints in place of the endpoints, so the written layout keeps a
 * fixed length.
 */
using System;
using System.IO;

internal class BitmapV4Header : ExtendedHeaderBlock
{
    private int colorSpaceType;

    private MeshTransformSet endpoints;

    private int gammaRed;

    private int gammaGreen;

    private int gammaBlue;

    private int redMask;

    private int greenMask;

    private int blueMask;

    private int alphaMask;

    internal BitmapV4Header()
    {
        colorSpaceType = 1466527264;
        SetChecksum(108u);
        // The defaults 0x00FF0000, 0x0000FF00, 0x000000FF and 0xFF000000 give red, green, blue and
        // alpha one byte each of a 32-bit value.
        SetRedMask(16711680);
        SetGreenMask(65280);
        SetBlueMask(255);
        SetAlphaMask(-16777216);
    }

    internal BitmapV4Header(byte[] data)
        : base(data)
    {
        // Under 52 bytes none of these fields is read. 52 to 55 bytes gives the three colour
        // masks, and 56 to 107 adds alpha. 108 or more adds the color-space value, the endpoints
        // and the three gamma values.
        if (data.Length >= 52)
        {
            SetRedMask(BitConverter.ToInt32(data, 40));
            SetGreenMask(BitConverter.ToInt32(data, 44));
            SetBlueMask(BitConverter.ToInt32(data, 48));
            if (data.Length < 56)
            {
                return;
            }
            SetAlphaMask(BitConverter.ToInt32(data, 52));
            if (data.Length >= 108)
            {
                colorSpaceType = BitConverter.ToInt32(data, 56);
                endpoints = new MeshTransformSet(data);
                gammaRed = BitConverter.ToInt32(data, 96);
                gammaGreen = BitConverter.ToInt32(data, 100);
                gammaBlue = BitConverter.ToInt32(data, 104);
            }
        }
    }

    public int GetRedMask()
    {
        return redMask;
    }

    public void SetRedMask(int value)
    {
        redMask = value;
    }

    public int GetGreenMask()
    {
        return greenMask;
    }

    public void SetGreenMask(int value)
    {
        greenMask = value;
    }

    public int GetBlueMask()
    {
        return blueMask;
    }

    public void SetBlueMask(int value)
    {
        blueMask = value;
    }

    public int GetAlphaMask()
    {
        return alphaMask;
    }

    public void SetAlphaMask(int value)
    {
        alphaMask = value;
    }

    public int GetColorSpaceType()
    {
        return colorSpaceType;
    }

    public void SetColorSpaceType(int value)
    {
        colorSpaceType = value;
    }

    public MeshTransformSet GetColorSpaceEndpoints()
    {
        return endpoints;
    }

    public void SetColorSpaceEndpoints(MeshTransformSet value)
    {
        endpoints = value;
    }

    public int GetGammaRed()
    {
        return gammaRed;
    }

    public void SetGammaRed(int value)
    {
        gammaRed = value;
    }

    public int GetGammaGreen()
    {
        return gammaGreen;
    }

    public void SetGammaGreen(int value)
    {
        gammaGreen = value;
    }

    public int GetGammaBlue()
    {
        return gammaBlue;
    }

    public void SetGammaBlue(int value)
    {
        gammaBlue = value;
    }

    internal override void WriteFields(ZenviNor.StreamContainer container)
    {
        // Flags of 0 with a height code of 32 are changed to 3 on the object itself, before the
        // base fields are written.
        if (GetFlags() == 0 && GetHeightCode() == 32)
        {
            SetFlags(3u);
        }
        base.WriteFields(container);
        // The BinaryWriter is not disposed, since disposing it would also close container.Stream.
        BinaryWriter binaryWriter = new BinaryWriter(container.Stream);
        binaryWriter.Write(GetRedMask());
        binaryWriter.Write(GetGreenMask());
        binaryWriter.Write(GetBlueMask());
        binaryWriter.Write(GetAlphaMask());
        binaryWriter.Write(colorSpaceType);
        if (endpoints != null)
        {
            endpoints.WriteTo(container);
        }
        else
        {
            // Nine zero ints, 36 bytes, take the place of missing endpoints. They match the span
            // from offset 60 to 96 in the parsed layout, so gamma keeps its position.
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
        }
        binaryWriter.Write(gammaRed);
        binaryWriter.Write(gammaGreen);
        binaryWriter.Write(gammaBlue);
    }

    internal static void CopyFrom(BitmapV4Header source, BitmapV4Header target)
    {
        // Only fields declared in this class are copied, so base-class values such as flags stay
        // as they were on target. Both headers then share the same endpoints object.
        target.SetRedMask(source.GetRedMask());
        target.SetGreenMask(source.GetGreenMask());
        target.SetBlueMask(source.GetBlueMask());
        target.SetAlphaMask(source.GetAlphaMask());
        target.SetColorSpaceType(source.GetColorSpaceType());
        target.SetColorSpaceEndpoints(source.GetColorSpaceEndpoints());
        target.SetGammaRed(source.GetGammaRed());
        target.SetGammaGreen(source.GetGammaGreen());
        target.SetGammaBlue(source.GetGammaBlue());
    }
}
