/*
 * Reads an embedded image object from a DWF WHIP stream in one of two encodings, chosen by the
 * processor's token kind. Both encodings read width, bit depth, colour type, a size-prefixed
 * palette block, a size-prefixed pixel block and a byte count. The binary-kind branch reads the
 * numbers through ReadId and turns the counted bytes from pairs of hexadecimal characters into
 * values. The normal branch reads four-byte integers with BitConverter and copies the counted
 * bytes as they are. The results are kept in private fields behind Get/Set pairs, and only
 * ReadContent writes them; malformed input throws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip;

internal sealed class DwfWhipEmbeddedImage : DwfWhipObject
{
    private int width;
    private byte bitDepth;
    private byte colorType;
    private int paletteSize;
    private byte[] paletteData;
    private int pixelDataSize;
    private byte[] pixelData;
    private int byteCount;
    private byte[] decodedBytes;

    internal int GetWidth()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    internal byte GetBitDepth()
    {
        return bitDepth;
    }

    private void SetBitDepth(byte value)
    {
        this.bitDepth = value;
    }

    internal byte GetColorType()
    {
        return colorType;
    }

    private void SetColorType(byte value)
    {
        this.colorType = value;
    }

    internal int GetPaletteSize()
    {
        return paletteSize;
    }

    private void SetPaletteSize(int value)
    {
        this.paletteSize = value;
    }

    internal byte[] GetPaletteData()
    {
        return paletteData;
    }

    private void SetPaletteData(byte[] value)
    {
        this.paletteData = value;
    }

    internal int GetPixelDataSize()
    {
        return pixelDataSize;
    }

    private void SetPixelDataSize(int value)
    {
        this.pixelDataSize = value;
    }

    internal byte[] GetPixelData()
    {
        return pixelData;
    }

    private void SetPixelData(byte[] value)
    {
        this.pixelData = value;
    }

    internal int GetByteCount()
    {
        return byteCount;
    }

    private void SetByteCount(int value)
    {
        this.byteCount = value;
    }

    internal byte[] GetDecodedBytes()
    {
        return decodedBytes;
    }

    private void SetDecodedBytes(byte[] value)
    {
        this.decodedBytes = value;
    }

    internal override void ReadContent(WhipReader processor, IWhipDataReader reader)
    {
        base.ReadContent(processor, reader);

        // Only a DwfWhipParser reader is accepted; any other reader throws before anything is
        // read.
        if (!(reader is DwfWhipParser))
            throw new Exception(ResourceStrings2.GetString(-923368618));

        switch (processor.GetTokenKind())
        {
            case ObjectKind.Binary:
                SetWidth(reader.ReadId());
                SetBitDepth((byte)reader.ReadId());
                SetColorType((byte)reader.ReadId());
                SetPaletteSize(reader.ReadId());
                // Negative sizes are rejected here, before they can reach ReadBytes.
                if (GetPaletteSize() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368618));
                SetPaletteData(reader.ReadBytes(GetPaletteSize()));
                SetPixelDataSize(reader.ReadId());
                if (GetPixelDataSize() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368618));
                SetPixelData(reader.ReadBytes(GetPixelDataSize()));
                // A single byte equal to 40 must follow the pixel block; the value returned by the
                // ReadSize call after it is not kept.
                if (reader.ReadBytes(1)[0] != 40)
                    throw new Exception(ResourceStrings2.GetString(-923368618));
                reader.ReadSize();
                SetByteCount(reader.ReadId());
                if (GetByteCount() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368618));
                List<byte> decoded = new List<byte>();
                // Each output byte consumes two input characters, the first giving the high nibble
                // and the second the low one, in either letter case, so "3F" or "3f" yields (3 <<
                // 4) + 15 = 63. A byte count of zero leaves an empty array.
                for (int i = 0; i < GetByteCount(); i++)
                {
                    reader.ClearBuffer();

                    byte[] abyte = reader.ReadBytes(2);
                    // A short read at the end of the input throws instead of indexing past the
                    // array.
                    if (abyte == null || abyte.Length < 2)
                        throw new Exception(ResourceStrings2.GetString(-923368618));

                    byte value;

                    // change one-byte HEX to number
                    if (abyte[0] >= '0' && abyte[0] <= '9')
                        value = (byte)(abyte[0] - '0');
                    else if (abyte[0] >= 'A' && abyte[0] <= 'F')
                        value = (byte)(abyte[0] - 'A' + 0xa);
                    else if (abyte[0] >= 'a' && abyte[0] <= 'f')
                        value = (byte)(abyte[0] - 'a' + 0xa);
                    else
                        throw new Exception(ResourceStrings2.GetString(-923368618));
                    value <<= 4;

                    if (abyte[1] >= '0' && abyte[1] <= '9')
                        value += (byte)(abyte[1] - '0');
                    else if (abyte[1] >= 'A' && abyte[1] <= 'F')
                        value += (byte)(abyte[1] - 'A' + 0xa);
                    else if (abyte[1] >= 'a' && abyte[1] <= 'f')
                        value += (byte)(abyte[1] - 'a' + 0xa);
                    else
                        throw new Exception(ResourceStrings2.GetString(-923368618));

                    decoded.Add(value);
                }
                SetDecodedBytes(decoded.ToArray());

                processor.WriteTo(reader);
                break;

            case ObjectKind.Normal:
                // Sizes here are four-byte integers in BitConverter's platform byte order, and the
                // two single-byte fields are taken as read.
                SetWidth(BitConverter.ToInt32(reader.ReadBytes(4), 0));
                SetBitDepth(reader.ReadBytes(1)[0]);
                SetColorType(reader.ReadBytes(1)[0]);
                SetPaletteSize(BitConverter.ToInt32(reader.ReadBytes(4), 0));
                if (GetPaletteSize() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368597));
                SetPaletteData(reader.ReadBytes(GetPaletteSize()));
                SetPixelDataSize(BitConverter.ToInt32(reader.ReadBytes(4), 0));
                if (GetPixelDataSize() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368597));
                SetPixelData(reader.ReadBytes(GetPixelDataSize()));
                SetByteCount(BitConverter.ToInt32(reader.ReadBytes(4), 0));
                if (GetByteCount() < 0)
                    throw new Exception(ResourceStrings2.GetString(-923368597));
                SetDecodedBytes(reader.ReadBytes(GetByteCount()));
                // The raw form must end with a closing brace byte; anything else throws.
                if (reader.ReadBytes(1)[0] != '}')
                    throw new Exception(ResourceStrings2.GetString(-923368597));
                break;

            default:
                // Token kinds other than the two handled above are rejected.
                throw new Exception(ResourceStrings2.GetString(-923368618));
        }

        // Reached only when a branch finishes without throwing.
        IsMaterialized = true;
    }
}
