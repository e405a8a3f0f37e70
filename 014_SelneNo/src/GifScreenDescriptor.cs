/*
 * Holds the 13-byte GIF header and logical screen descriptor: a three-byte signature, a three-byte
 * version, width, height, one packed flag byte, the background colour index and the aspect ratio.
 * Read checks the signature and parses the fields from the start of a stream. Setters change a
 * field only when the new value differs, and then set isChanged. WriteTo writes every field back
 * at position 0 and clears isChanged. The flag byte follows the GIF layout: bit 7 global palette,
 * bits 4–6 colour resolution, bit 3 sort, bits 0–2 table-size exponent.
 */
using System;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GifScreenDescriptor
{
    [JsonProperty]
    private readonly byte[] formatName;

    [JsonProperty]
    private readonly byte[] formatVersion;

    [JsonProperty]
    private ushort width;

    [JsonProperty]
    private ushort height;

    [JsonProperty]
    private byte flags;

    [JsonProperty]
    private byte backgroundColorIndex;

    [JsonProperty]
    private byte aspectRatio;

    /// <summary>
    /// Dirty marker: set by each setter that actually changes a value and by SetPalette, and reset
    /// to false by WriteTo.
    /// </summary>
    [JsonProperty]
    private bool isChanged;

    /// <summary>
    /// Used by Json deserialization to restore every saved field, including isChanged, without the
    /// length check of the public constructor.
    /// </summary>
    [JsonConstructor]
    private GifScreenDescriptor(byte[] formatName, byte[] formatVersion, ushort width, ushort height, byte flags, byte backgroundColorIndex, byte aspectRatio, bool isChanged)
    {
        this.formatName = formatName;
        this.formatVersion = formatVersion;
        this.width = width;
        this.height = height;
        this.flags = flags;
        this.backgroundColorIndex = backgroundColorIndex;
        this.aspectRatio = aspectRatio;
        this.isChanged = isChanged;
    }

    /// <summary>
    /// Takes the six signature bytes, which must be non-null and exactly six long. The first three
    /// become the format name and the next three the version, copied into new arrays. isChanged
    /// starts false.
    /// </summary>
    public GifScreenDescriptor(byte[] logicalScreenDescriptor, ushort width, ushort height, byte flags, byte backgroundColorIndex, byte aspectRatio)
    {
        if (logicalScreenDescriptor == null)
        {
            throw new System.ArgumentNullException("logicalScreenDescriptor");
        }
        if (logicalScreenDescriptor.Length != 6)
        {
            throw new System.ArgumentOutOfRangeException("logicalScreenDescriptor", "The structure has strict size. In the current case its length != 6.");
        }

        this.formatName = new byte[3];
        this.formatVersion = new byte[3];

        Array.Copy(logicalScreenDescriptor, this.formatName, 3);
        Array.Copy(logicalScreenDescriptor, 3, this.formatVersion, 0, 3);

        this.width = width;
        this.height = height;
        this.flags = flags;
        this.backgroundColorIndex = backgroundColorIndex;
        this.aspectRatio = aspectRatio;
    }

    public bool GetIsChanged()
    {
        return isChanged;
    }

    public byte GetBackgroundColorIndex()
    {
        return this.backgroundColorIndex;
    }

    public void SetBackgroundColorIndex(byte backgroundColorIndex)
    {
        if (backgroundColorIndex != this.backgroundColorIndex)
        {
            this.backgroundColorIndex = backgroundColorIndex;
            this.isChanged = true;
        }
    }
    
    public string GetFormatName()
    {
        // For a descriptor built by Read this decodes to "GIF", and GetFormatVersion gives "87a"
        // or "89a".
        string result = System.Text.Encoding.ASCII.GetString(this.formatName, 0, this.formatName.Length);
        return result;
    }

    public string GetFormatVersion()
    {
        string result = System.Text.Encoding.ASCII.GetString(this.formatVersion, 0, this.formatVersion.Length);
        return result;
    }

    public ushort GetWidth()
    {
        return this.width;
    }

    public void SetWidth(ushort width)
    {
        if (width != this.width)
        {
            this.width = width;
            this.isChanged = true;
        }
    }

    public ushort GetHeight()
    {
        return this.height;
    }

    public void SetHeight(ushort height)
    {
        if (height != this.height)
        {
            this.height = height;
            this.isChanged = true;
        }
    }

    public byte GetAspectRatio()
    {
        return this.aspectRatio;
    }

    public void SetAspectRatio(byte aspectRatio)
    {
        if (this.aspectRatio != aspectRatio)
        {
            this.aspectRatio = aspectRatio;
            this.isChanged = true;
        }
    }

    public bool GetHasGlobalPalette()
    {
        // The global palette flag is bit 7 (0x80) of the packed byte.
        return (this.flags & 0x80) != 0;
    }

    public void SetHasGlobalPalette(bool value)
    {
        if (value != GetHasGlobalPalette())
        {
            if (value)
            {
                this.flags |= 0x80;
            }
            else
            {
                // 0x7F clears only bit 7 and keeps the resolution, sort and size bits.
                this.flags &= 0x7F;
            }

            this.isChanged = true;
        }
    }
    
    public bool GetIsSorted()
    {
        // Bit 3 (0x08) is the sort flag here; the static ComputeFlagByte uses 0x20 for sort
        // instead.
        return (this.flags & 0x8) != 0;
    }

    public void SetIsSorted(bool value)
    {
        if (value != GetIsSorted())
        {
            if (value)
            {
                this.flags |= 0x8;
            }
            else
            {
                // 0xF7 clears bit 3 only.
                this.flags &= 0xf7;
            }

            this.isChanged = true;

        }
    }

    public byte GetColorResolution()
    {
        // Bits 4–6 are shifted down, giving 0 to 7; flags 0xF7 give 7.
        return (byte) ((this.flags & 0x70) >> 4);
    }

    public void SetColorResolution(byte value)
    {
        if (value != GetColorResolution())
        {   
            // 0x8F clears bits 4–6 and keeps the palette, sort and size bits. Only the low three
            // bits of value are stored, so 9 is written as 1.
            this.flags &= 0x8F;
            this.flags |= (byte) ((value & 0x07)<< 4);
            this.isChanged = true;
        }
    }

    /// <summary>
    /// The table size is 2 shifted left by bits 0–2, so the result is a power of two from 2 to 256;
    /// bits 0–2 equal to 3 give 16.
    /// </summary>
    public int GetColorCount()
    {
        int baseValue = 0x02;
        int result = baseValue << (int)(this.flags & 0x07);
        return result;
    }

    /// <summary>
    /// Finds the exponent by halving until the value is 3 or less. 256 halves seven times to 2 and
    /// stores 7, which GetColorCount turns back into 256. A non-power such as 100 halves to 3 after
    /// five steps and stores 5, so it reads back as 64. Values up to 3, including 0, store 0 and
    /// read back as 2.
    /// </summary>
    public void SetColorCount(int globalColorTableSize)
    {
        if (globalColorTableSize != GetColorCount())
        {
            var counter = 0;
            for (; globalColorTableSize > 3; counter++)
            {
                globalColorTableSize >>= 1;
            }

            this.flags &= 0xF8;
            this.flags |= (byte)counter;
            this.isChanged = true;
        }
    }

    /// <summary>
    /// A null palette gives a count of 0 and no palette bit.
    /// </summary>
    public static byte ComputePackedFlags(IColorPalette colorPalette, bool colorPaletteSorted, bool isInterlaced)
    {
        var entriesCount = colorPalette != null ? colorPalette.EntriesCount : 0;
        return ComputeFlagByte(entriesCount, colorPalette != null, colorPaletteSorted, isInterlaced);
    }

    /// <summary>
    /// Sets the palette bit 0x80 and the size bits from PaletteHelper2.GetBitDepth only when a
    /// palette is present. Adds 0x20 for sorted and 0x40 for interlaced, which matches the GIF
    /// image descriptor's packed field rather than the screen descriptor's. No colour resolution is
    /// written. No palette, unsorted and interlaced gives 0x40.
    /// </summary>
    public static byte ComputeFlagByte(int globalColorTableSize, bool hasColorPalette, bool colorPaletteSorted, bool isInterlaced)
    {
        byte result = 0x00;
        if (hasColorPalette)
        {
            byte tableSize;
            PaletteHelper2.GetBitDepth(globalColorTableSize, out tableSize);

            result |= tableSize;
            result |= 0x80;
        }

        if (colorPaletteSorted)
        {
            result |= 0x20;
        }

        if (isInterlaced)
        {
            result |= 0x40;
        }
        
        return result;
    }

    /// <summary>
    /// Builds the screen-descriptor layout: size bits from GetBitDepth when there is a global
    /// palette, 0x08 for sorted, the colour resolution shifted into bits 4–6 after ValidateBitDepth
    /// checks it, and 0x80 for the palette. No palette, unsorted and resolution 7 gives 0x70.
    /// </summary>
    public static byte BuildPackedFlags(int globalColorTableSize, bool hasGlobalColorPalette, bool isColorPaletteSorted, byte colorResolution)
    {
        byte flags = 0x00;

        if (hasGlobalColorPalette)
        {
            byte tableSize = 0;
            PaletteHelper2.GetBitDepth(globalColorTableSize, out tableSize);
            flags = tableSize;
        }

        if (isColorPaletteSorted)
        {
            flags |= 0x08;
        }

        PaletteHelper2.ValidateBitDepth(colorResolution);
        flags |= (byte)(colorResolution << 4);

        if (hasGlobalColorPalette)
        {
            flags |= 0x80;
        }

        return flags;
    }

    public void SetPalette(IColorPalette colorPalette)
    {
        // Rebuilds the whole flag byte from the palette's entry count while keeping the current
        // sort and resolution values. isChanged is set even when the byte comes out the same.
        flags = BuildPackedFlags(colorPalette != null ? colorPalette.EntriesCount : 0, colorPalette != null, GetIsSorted(), GetColorResolution());
        isChanged = true;
    }

    public void WriteTo(StreamContainer outputStream)
    {
        if (outputStream == null)
        {
            throw new System.ArgumentNullException("outputStream");
        }

        // Rewinds and writes 13 bytes in the order Read expects. BitConverter follows the
        // machine's byte order, as BitConverter.ToUInt16 in Read does.
        outputStream.Position = 0;
        outputStream.Write(this.formatName);
        outputStream.Write(this.formatVersion);
        outputStream.Write(BitConverter.GetBytes(this.width));
        outputStream.Write(BitConverter.GetBytes(this.height));
        outputStream.WriteByte(this.flags);
        outputStream.WriteByte(this.backgroundColorIndex);
        outputStream.WriteByte(this.aspectRatio);

        this.isChanged = false;
    }

    /// <summary>
    /// Always starts from the beginning of the stream. With ignoreErrors true, a short read or a
    /// wrong signature returns null instead of throwing.
    /// </summary>
    internal static GifScreenDescriptor Read(StreamContainer rawStream, bool ignoreErrors)
    {
        rawStream.SeekBegin();

        GifScreenDescriptor logicalScreenDescriptor = null;            
        byte[] rawData = new byte[6];
        int actuallyBytesRead = rawStream.Read(rawData);
        if (actuallyBytesRead == rawData.Length)
        {
            if ((rawData[0] == 0x47 /*'G'*/) && (rawData[1] == 0x49 /*'I'*/) && (rawData[2] == 0x46 /*'F'*/) && (rawData[3] == 0x38 /*'8'*/))
            {
                // Accepts only the 7 and 9 version digits checked here, each followed by 'a'.
                if ((rawData[4] == 0x39 /*'9'*/) || (rawData[4] == 0x37 /*'7'*/))
                {
                    if (rawData[5] == 0x61 /*'a'*/)
                    {
                        // Logical screen descriptor the last field of the header block.
                        // It contains information about GIF that would provide an idea
                        // how to render picture (it's not a part of header though).
                        byte[] lsd = new byte[7];
                        actuallyBytesRead = rawStream.Read(lsd);
                        // A short seven-byte read throws its own message; with ignoreErrors set,
                        // the null result falls through to the return.
                        if (actuallyBytesRead == lsd.Length)
                        {
                            ushort width = BitConverter.ToUInt16(lsd, 0);
                            ushort height = BitConverter.ToUInt16(lsd, 2);
                            byte flags = lsd[4];
                            byte backgroundColorIndex = lsd[5];
                            byte aspectRatio = lsd[6];
                            logicalScreenDescriptor = new GifScreenDescriptor(rawData, width, height, flags, backgroundColorIndex, aspectRatio);
                        }
                        else if (!ignoreErrors)
                        {
                            throw new ImageException(string.Format("Impossible to read {0} bytes from stream, only {1} was successfully read.", lsd.Length, actuallyBytesRead));
                        }
                    }
                }
            }
            
            // A signature that did not match leaves the result null, and that case is reported
            // here.
            if ((logicalScreenDescriptor == null) && (!ignoreErrors))
            {
                throw new ImageException("File in stream is not a GIF or has an invalid format.");
            }
        }
        else if (!ignoreErrors)
        {
            throw new ImageException(string.Format("Impossible to read {0} bytes from stream, only {1} was successfully read.", rawData.Length, actuallyBytesRead));
        }
        return logicalScreenDescriptor;
    }
}
