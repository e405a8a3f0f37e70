using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Binary layout of the screen header: six signature and version bytes, then width, height, packed
/// flags, background index and aspect ratio.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class GifScreenDescriptor
{
    /// <summary>
    /// Header block part containing the format signature.
    /// </summary>
    [Serialized]
    private readonly byte[] _signature;

    /// <summary>
    /// Header block part containing the format version.
    /// </summary>
    [Serialized]
    private readonly byte[] _version;

    /// <summary>
    /// Logical screen width.
    /// </summary>
    [Serialized]
    private ushort _width;

    /// <summary>
    /// Logical screen height.
    /// </summary>
    [Serialized]
    private ushort _height;

    /// <summary>
    /// Byte consisting of: global color table flag, color resolution, sort flag, color table size.
    /// </summary>
    [Serialized]
    private byte _packedFields;

    /// <summary>
    /// Background color index in the global color table.
    /// </summary>
    [Serialized]
    private byte _backgroundColorIndex;

    /// <summary>
    /// Pixel aspect ratio.
    /// </summary>
    [Serialized]
    private byte _pixelAspectRatio;

    /// <summary>
    /// Dirty flag: each setter raises it only when the value really changes, and Save clears it.
    /// </summary>
    [Serialized]
    private bool _isModified;

    #region Constructors

    /// <summary>
    /// Used by the serializer to restore every field as stored, including the dirty flag, without
    /// checking the signature.
    /// </summary>
    [DefaultConstructor]
    private GifScreenDescriptor(byte[] signature, byte[] version, ushort width, ushort height,
        byte packedFields, byte backgroundColorIndex, byte pixelAspectRatio, bool isModified)
    {
        // The arrays are kept as given, not copied, so the caller must not reuse them.
        this._signature = signature;
        this._version = version;
        this._width = width;
        this._height = height;
        this._packedFields = packedFields;
        this._backgroundColorIndex = backgroundColorIndex;
        this._pixelAspectRatio = pixelAspectRatio;
        this._isModified = isModified;
    }

    /// <summary>
    /// Creates a new instance of <see cref="GifScreenDescriptor"/>.
    /// </summary>
    /// <param name="width">The screen width.</param>
    /// <param name="height">The screen height.</param>
    /// <param name="packedFields">The packed fields.</param>
    /// <param name="backgroundColorIndex">Index of the background color.</param>
    /// <param name="pixelAspectRatio">The pixel aspect ratio.</param>
    public GifScreenDescriptor(ushort width, ushort height, byte packedFields, byte backgroundColorIndex, byte pixelAspectRatio)
        : this(new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 },
            width, height, packedFields, backgroundColorIndex, pixelAspectRatio)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="GifScreenDescriptor"/>.
    /// </summary>
    /// <param name="signature">The six header bytes: signature and version.</param>
    /// <param name="width">The screen width.</param>
    /// <param name="height">The screen height.</param>
    /// <param name="packedFields">The packed fields.</param>
    /// <param name="backgroundColorIndex">Index of the background color.</param>
    /// <param name="pixelAspectRatio">The pixel aspect ratio.</param>
    public GifScreenDescriptor(byte[] signature, ushort width, ushort height,
        byte packedFields, byte backgroundColorIndex, byte pixelAspectRatio)
    {
        if (signature == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522701843));
        }

        // Exactly six bytes are needed because they are split three and three into signature and
        // version below.
        if (signature.Length != 6)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522701828), StringTable.GetString(1522701833));
        }

        // Fresh arrays are made so that later changes to the caller's buffer cannot change this
        // header.
        this._signature = new byte[3];
        this._version = new byte[3];
        Array.Copy(signature, this._signature, 3);
        Array.Copy(signature, 3, this._version, 0, 3);
        this._width = width;
        this._height = height;
        this._packedFields = packedFields;
        this._backgroundColorIndex = backgroundColorIndex;
        this._pixelAspectRatio = pixelAspectRatio;
    }

    #endregion

    #region Properties and methods

    /// <summary>
    /// Gets a value indicating whether the descriptor was changed since it was last saved.
    /// </summary>
    /// <returns>True if the descriptor was changed.</returns>
    public bool HasChanged()
    {
        return _isModified;
    }

    /// <summary>
    /// Gets the index of the background color in a palette.
    /// </summary>
    /// <returns>The index of the background color.</returns>
    public byte GetBackgroundColorIndex()
    {
        return _backgroundColorIndex;
    }

    /// <summary>
    /// Sets the index of the background color in a palette.
    /// </summary>
    /// <param name="value">The index of the background color.</param>
    public void SetBackgroundColorIndex(byte value)
    {
        if (value == _backgroundColorIndex) return;

        _backgroundColorIndex = value;
        this._isModified = true;
    }

    /// <summary>
    /// Gets the signature.
    /// </summary>
    /// <returns>The signature.</returns>
    public string GetSignature()
    {
        // The bytes are read as ASCII, so each byte gives one character.
        return System.Text.Encoding.ASCII.GetString(_signature, 0, _signature.Length);
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public string GetVersion()
    {
        return System.Text.Encoding.ASCII.GetString(_version, 0, _version.Length);
    }

    /// <summary>
    /// Gets the screen width.
    /// </summary>
    /// <returns>The screen width.</returns>
    public ushort GetWidth()
    {
        return _width;
    }

    /// <summary>
    /// Sets the screen width.
    /// </summary>
    /// <param name="value">The screen width.</param>
    public void SetWidth(ushort value)
    {
        if (value == _width) return;

        _width = value;
        _isModified = true;
    }

    /// <summary>
    /// Gets the screen height.
    /// </summary>
    /// <returns>The screen height.</returns>
    public ushort GetHeight()
    {
        return _height;
    }

    /// <summary>
    /// Sets the screen height.
    /// </summary>
    /// <param name="value">The screen height.</param>
    public void SetHeight(ushort value)
    {
        if (value == _height) return;

        _height = value;
        _isModified = true;
    }

    /// <summary>
    /// Gets the pixel aspect ratio.
    /// </summary>
    /// <returns>The pixel aspect ratio.</returns>
    public byte GetPixelAspectRatio()
    {
        return _pixelAspectRatio;
    }

    /// <summary>
    /// Sets the pixel aspect ratio.
    /// </summary>
    /// <param name="value">The pixel aspect ratio.</param>
    public void SetPixelAspectRatio(byte value)
    {
        if (_pixelAspectRatio == value) return;

        _pixelAspectRatio = value;
        _isModified = true;
    }

    /// <summary>
    /// Gets a flag indicating a presence of a global color table.
    /// </summary>
    /// <returns>A flag indicating a presence of a global color table.</returns>
    public bool GetHasGlobalColorTable()
    {
        // Bit 7 of the packed byte holds the global color table flag.
        return ((_packedFields & 0x80) != 0);
    }

    /// <summary>
    /// Sets a flag indicating a presence of a global color table.
    /// </summary>
    /// <param name="value">A flag indicating a presence of a global color table.</param>
    public void SetHasGlobalColorTable(bool value)
    {
        if (value == GetHasGlobalColorTable()) return;

        if (value)
            _packedFields |= 0x80; // 1000 0000
        else
            _packedFields &= 0x7F; // 0111 1111

        this._isModified = true;
    }

    /// <summary>
    /// Gets a flag indicating whether the color table is sorted.
    /// </summary>
    /// <returns>Flag indicating whether the color table is sorted.</returns>
    public bool GetIsSorted()
    {
        // Bit 3 of the packed byte holds the sort flag.
        return ((_packedFields & 0x08) != 0);
    }

    /// <summary>
    /// Sets a flag indicating whether the color table is sorted.
    /// </summary>
    /// <param name="value">Flag indicating whether the color table is sorted.</param>
    public void SetIsSorted(bool value)
    {
        if (value == GetIsSorted()) return;

        if (value)
            _packedFields |= 0x08; // 0000 1000
        else
            _packedFields &= 0xF7; // 1111 0111

        this._isModified = true;
    }

    /// <summary>
    /// Gets the color resolution.
    /// </summary>
    /// <returns>The color resolution.</returns>
    public byte GetColorResolution()
    {
        // Bits 4 to 6 hold the color resolution, so the result is 0 to 7.
        return (byte)((_packedFields & 0x70) >> 4);
    }

    /// <summary>
    /// Sets the color resolution.
    /// </summary>
    /// <param name="value">The color resolution.</param>
    public void SetColorResolution(byte value)
    {
        if (value == GetColorResolution()) return;

        _packedFields &= 0x8F; // 1000 1111
        // Only the low three bits of the value are kept, so a value of 9 is stored as 1.
        _packedFields |= (byte)((value & 0x07) << 4);

        this._isModified = true;
    }

    /// <summary>
    /// Gets the color table size.
    /// </summary>
    /// <returns>The color table size.</returns>
    public int GetColorTableSize()
    {
        // The low three bits n give 2 << n entries, from 2 for n = 0 up to 256 for n = 7.
        return 2 << (_packedFields & 0x07);
    }

    /// <summary>
    /// Sets the color table size.
    /// </summary>
    /// <param name="colorTableSize">The color table size.</param>
    public void SetColorTableSize(int colorTableSize)
    {
        // The size is turned into n by halving until it is 3 or less. 256 gives n = 7. A size that
        // is not a power of two is rounded down, so 200 gives n = 6, which is 128 entries. Sizes
        // of 3 or less give n = 0.
        if (colorTableSize == GetColorTableSize()) return;

        byte bitsPerPixel = 0;
        while (colorTableSize > 3)
        {
            colorTableSize >>= 1;
            bitsPerPixel++;
        }

        // bits in color table - 1
        _packedFields &= 0xF8; // 1111 1000
        // The loop gives at most 7 for sizes up to 255 * 2, but larger sizes could spill into the
        // sort bit.
        _packedFields |= bitsPerPixel;

        this._isModified = true;
    }

    /// <summary>
    /// Builds a packed byte from its parts in the same bit layout the getters read. For example,
    /// 256 entries, a global table, not sorted and resolution 7 give 0x80 | 0x70 | 0x07 = 0xF7.
    /// </summary>
    public static byte BuildPackedFlags(int colorTableSize, bool hasGlobalColorTable, bool isSorted, byte colorResolution)
    {
        byte bitsPerPixel = 0;
        while (colorTableSize > 3)
        {
            colorTableSize >>= 1;
            bitsPerPixel++;
        }

        // bits in color table - 1
        byte packedFields = bitsPerPixel;

        // bit 4: sorted / not sorted
        if (isSorted)
            packedFields |= 0x08;

        // bits 5,6,7: color resolution
        if (colorResolution > 0x7)
            throw new ArgumentOutOfRangeException(nameof(colorResolution), "Value cannot be greater than 0x7");

        // The check above keeps the shifted resolution inside bits 4 to 6.
        packedFields |= (byte)(colorResolution << 4);

        // bit 8: global color table exists (1) / not exists (0)
        if (hasGlobalColorTable)
            packedFields |= 0x80;

        return packedFields;
    }

    public void ApplyPalette(IColorPalette palette)
    {
        // Bits 5 and 6 of the current flags are passed on so the new flags keep part of the
        // resolution field. The rest of the byte is rebuilt from the palette.
        this._packedFields = GifFrameBlock.CreateFlags(palette, (this._packedFields & 0x20) > 0, (this._packedFields & 0x40) > 0);
        this._isModified = true;
    }

    /// <summary>
    /// Always writes at offset 0, because the header starts the stream. The 13 bytes are: 3
    /// signature, 3 version, 2 width, 2 height and one byte each for flags, background and aspect.
    /// </summary>
    public void Save(StreamContainer streamContainer)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException(nameof(streamContainer));
        }

        streamContainer.Position = 0;

        streamContainer.Write(this._signature);
        streamContainer.Write(this._version);
        // BitConverter follows the machine's byte order. The format expects little-endian, which
        // is the order on the usual platforms.
        streamContainer.Write(BitConverter.GetBytes(this._width));
        streamContainer.Write(BitConverter.GetBytes(this._height));
        streamContainer.WriteByte(this._packedFields);
        streamContainer.WriteByte(this._backgroundColorIndex);
        streamContainer.WriteByte(this._pixelAspectRatio);
        this._isModified = false;
    }

    /// <summary>
    /// Reads the 13-byte header from the start of the stream. If retryOnError is true, a bad or
    /// short header returns null instead of throwing, so callers must check for null.
    /// </summary>
    static internal GifScreenDescriptor Load(StreamContainer streamContainer, bool retryOnError)
    {
        streamContainer.SeekBegin();

        GifScreenDescriptor screenDescriptor = null;

        byte[] signatureBytes = new byte[6];

        int bytesRead = streamContainer.Read(signatureBytes);

        if (bytesRead == signatureBytes.Length)
        {
            // Two version bytes are accepted: byte 4 may be either of two values. All other bytes
            // must match the fixed signature.
            if (signatureBytes[0] == 0x47 && signatureBytes[1] == 0x49 && signatureBytes[2] == 0x46 && signatureBytes[3] == 0x38
                && (signatureBytes[4] == 0x39 || signatureBytes[4] == 0x37) && signatureBytes[5] == 0x61)
            {
                byte[] screenDescriptorBytes = new byte[7];

                bytesRead = streamContainer.Read(screenDescriptorBytes);

                if (bytesRead == screenDescriptorBytes.Length)
                {
                    // Width and height are 16-bit little-endian values at offsets 0 and 2 of the
                    // seven bytes.
                    ushort width = BitConverter.ToUInt16(screenDescriptorBytes, 0);
                    ushort height = BitConverter.ToUInt16(screenDescriptorBytes, 2);
                    byte packedFields = screenDescriptorBytes[4];
                    byte backgroundColorIndex = screenDescriptorBytes[5];
                    byte pixelAspectRatio = screenDescriptorBytes[6];

                    screenDescriptor =
                        new GifScreenDescriptor(signatureBytes, width, height, packedFields, backgroundColorIndex, pixelAspectRatio);
                }
                else
                {
                    if (!retryOnError)
                    {
                        throw new ImageException(
                        $"Couldn't read {screenDescriptorBytes.Length} bytes for creating a graphics control block. Bytes read: {bytesRead}.");
                    }
                }
            }
            else
            {
                if (!retryOnError)
                {
                    throw new ImageException("A signature couldn't be parsed. Stream doesn't contain " +
                                                               "a graphics control block at a given offset.");
                }
            }
        }
        else
        {
            if (!retryOnError)
            {
                throw new ImageException(
                    $"Couldn't read enough bytes for signature. Bytes for signature: {signatureBytes.Length}. Bytes read: {bytesRead}.");

            }
        }

        return screenDescriptor;
    }

    #endregion
}
