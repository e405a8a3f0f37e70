/// <summary>
/// Holds a GIF logical screen header: a six-byte signature and version split into two three-byte
/// parts, width and height, a packed flags byte, a background color index and an aspect ratio.
/// Setters change a field only when the new value differs, and then set hasChanges. Write clears
/// hasChanges after writing all 13 bytes at stream position 0. Read parses the same layout from the
/// start of a stream, and when ignoreErrors is set it returns null instead of throwing on short or
/// unrecognized data.
/// </summary>
internal sealed class GifHeader {
    private readonly byte[] signature;
    private readonly byte[] version;
    private ushort width;
    private ushort height;
    private byte packedFields;
    private byte backgroundIndex;
    private byte aspectRatio;
    private bool hasChanges;
    /// <summary>
    /// Uses a fixed six-byte signature-and-version array for new headers.
    /// </summary>
    public GifHeader(ushort width, ushort height, byte packedFields, byte backgroundIndex, byte aspectRatio) : this(new byte[] { 71, 73, 70, 56, 57, 97 }, width, height, packedFields, backgroundIndex, aspectRatio) {
    }
    public GifHeader(byte[] signatureAndVersion, ushort width, ushort height, byte packedFields, byte backgroundIndex, byte aspectRatio) {
        if (signatureAndVersion == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109621620));
        }
        // Exactly six bytes are required: the first three become the signature and the last three
        // the version.
        if (signatureAndVersion.Length != 6) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109621603), StringTable.DecodeString(2109621614));
        }
        // Copies into the header's own arrays, so later edits to the caller's array do not reach
        // the header.
        this.signature = new byte[3];
        this.version = new byte[3];
        System.Array.Copy(signatureAndVersion, this.signature, 3);
        System.Array.Copy(signatureAndVersion, 3, this.version, 0, 3);
        this.width = width;
        this.height = height;
        this.packedFields = packedFields;
        this.backgroundIndex = backgroundIndex;
        this.aspectRatio = aspectRatio;
    }
    public bool HasChanges() {
        return this.hasChanges;
    }
    public byte GetBackgroundIndex() {
        return this.backgroundIndex;
    }
    public void SetBackgroundIndex(byte value) {
        if (value != this.backgroundIndex) {
            this.backgroundIndex = value;
            this.hasChanges = true;
        }
    }
    public string GetSignature() {
        return System.Text.Encoding.ASCII.GetString(this.signature, 0, this.signature.Length);
    }
    public string GetVersion() {
        return System.Text.Encoding.ASCII.GetString(this.version, 0, this.version.Length);
    }
    public ushort GetWidth() {
        return this.width;
    }
    public void SetWidth(ushort value) {
        if (value != this.width) {
            this.width = value;
            this.hasChanges = true;
        }
    }
    public ushort GetHeight() {
        return this.height;
    }
    public void SetHeight(ushort value) {
        if (value != this.height) {
            this.height = value;
            this.hasChanges = true;
        }
    }
    public byte GetAspectRatio() {
        return this.aspectRatio;
    }
    public void SetAspectRatio(byte value) {
        if (this.aspectRatio != value) {
            this.aspectRatio = value;
            this.hasChanges = true;
        }
    }
    /// <summary>
    /// Bit 7 (mask 128) of the packed byte marks a global color table.
    /// </summary>
    public bool GetHasGlobalColorTable() {
        return !((this.packedFields & 128) == 0);
    }
    public void SetHasGlobalColorTable(bool value) {
        if (value != this.GetHasGlobalColorTable()) {
            if (value) {
                this.packedFields |= 128;
            } else {
                // ANDing with 127 clears bit 7 and leaves the other flags.
                this.packedFields &= 127;
            }
            this.hasChanges = true;
        }
    }
    /// <summary>
    /// Bit 3 (mask 8) marks a sorted table.
    /// </summary>
    public bool GetHasSortedTable() {
        return !((this.packedFields & 8) == 0);
    }
    public void SetHasSortedTable(bool value) {
        if (value != this.GetHasSortedTable()) {
            if (value) {
                this.packedFields |= 8;
            } else {
                this.packedFields &= 247;
            }
            this.hasChanges = true;
        }
    }
    /// <summary>
    /// Color resolution sits in bits 4–6 (mask 112); for example, packed byte 247 gives (247 &amp;
    /// 112) &gt;&gt; 4 = 7.
    /// </summary>
    public byte GetColorResolution() {
        return (byte) ((this.packedFields & 112) >> 4);
    }
    public void SetColorResolution(byte value) {
        if (value != this.GetColorResolution()) {
            // Mask 143 clears bits 4–6, and the value is cut to three bits, so 9 is stored as 1.
            this.packedFields &= 143;
            this.packedFields |= (byte) ((value & 7) << 4);
            this.hasChanges = true;
        }
    }
    /// <summary>
    /// The low three bits n encode 2 &lt;&lt; n entries: n = 0 gives 2 and n = 7 gives 256.
    /// </summary>
    public int GetColorTableSize() {
        return 2 << (this.packedFields & 7);
    }
    /// <summary>
    /// Counts the halvings needed to reach 3 or less, which rounds down to a power of two; 256
    /// gives bits 7 (256 entries), while 200 gives bits 6 (128 entries).
    /// </summary>
    public void SetColorTableSize(int value) {
        if (value != this.GetColorTableSize()) {
            byte bits = 0;
            while (value > 3) {
                value >>= 1;
                bits++;
            }
            // Mask 248 clears only the three size bits before the new ones are ORed in.
            this.packedFields &= 248;
            this.packedFields |= bits;
            this.hasChanges = true;
        }
    }
    /// <summary>
    /// Builds the packed byte from its parts: size bits 0–2, sorted bit 3, resolution bits 4–6 and
    /// global table bit 7. For example, (256, true, false, 7) gives 7 | 112 | 128 = 247. A
    /// resolution above 7 throws.
    /// </summary>
    public static byte BuildPackedFields(int colorTableSize, bool hasGlobalColorTable, bool isSorted, byte colorResolution) {
        byte bits = 0;
        while (colorTableSize > 3) {
            colorTableSize >>= 1;
            bits++;
        }
        byte result = bits;
        if (isSorted) {
            result |= 8;
        }
        if (colorResolution > 7) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109621390), StringTable.DecodeString(2109621429));
        }
        result |= (byte) (colorResolution << 4);
        if (hasGlobalColorTable) {
            result |= 128;
        }
        return result;
    }
    public void SetColorPalette(Aspose.PSD.IColorPalette palette) {
        // Replaces every flag with the result of GifImage.BuildPackedFlags, passing along bits 5
        // and 6 of the current byte, and always marks the header changed.
        this.packedFields = GifImage.BuildPackedFlags(palette, ((this.packedFields & 32) > 0), ((this.packedFields & 64) > 0));
        this.hasChanges = true;
    }
    public void Write(Aspose.PSD.StreamContainer stream) {
        if (stream == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109621450));
        }
        // Rewinds to position 0, so the header always overwrites the start of the stream; width
        // and height go out as two bytes each through BitConverter.
        stream.Position = 0;
        stream.Write(this.signature);
        stream.Write(this.version);
        stream.Write(System.BitConverter.GetBytes(this.width));
        stream.Write(System.BitConverter.GetBytes(this.height));
        stream.WriteByte(this.packedFields);
        stream.WriteByte(this.backgroundIndex);
        stream.WriteByte(this.aspectRatio);
        this.hasChanges = false;
    }
    /// <summary>
    /// Seeks to the beginning before reading, so it works whatever the stream's current position
    /// is.
    /// </summary>
    internal static GifHeader Read(Aspose.PSD.StreamContainer stream, bool ignoreErrors) {
        stream.SeekBegin();
        GifHeader header = null;
        byte[] signatureBytes = new byte[6];
        int bytesRead = stream.Read(signatureBytes);
        if (bytesRead == signatureBytes.Length) {
            // Byte 4 may hold either of two values; the other five bytes must match exactly.
            if (signatureBytes[0] == 71 && signatureBytes[1] == 73 && signatureBytes[2] == 70 && signatureBytes[3] == 56 && (signatureBytes[4] == 57 || signatureBytes[4] == 55) && signatureBytes[5] == 97) {
                byte[] descriptor = new byte[7];
                bytesRead = stream.Read(descriptor);
                // The seven-byte descriptor holds width at offset 0, height at 2, then the flags,
                // background index and aspect ratio.
                if (bytesRead == descriptor.Length) {
                    ushort width = System.BitConverter.ToUInt16(descriptor, 0);
                    ushort height = System.BitConverter.ToUInt16(descriptor, 2);
                    byte packedFields = descriptor[4];
                    byte backgroundIndex = descriptor[5];
                    byte aspectRatio = descriptor[6];
                    header = new GifHeader(signatureBytes, width, height, packedFields, backgroundIndex, aspectRatio);
                } else if (!ignoreErrors) {
                    string message = string.Format(StringTable.DecodeString(2109621489), descriptor.Length, bytesRead);
                    throw new Aspose.PSD.CoreExceptions.ImageException(message);
                }
            } else if (!ignoreErrors) {
                throw new Aspose.PSD.CoreExceptions.ImageException(StringTable.DecodeString(2109621325));
            }
        } else if (!ignoreErrors) {
            string message = string.Format(StringTable.DecodeString(2109627285), signatureBytes.Length, bytesRead);
            throw new Aspose.PSD.CoreExceptions.ImageException(message);
        }
        return header;
    }
}
