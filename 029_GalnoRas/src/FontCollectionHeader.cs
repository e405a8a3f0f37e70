/*
 * Recognizes and wraps font collection data supplied as base64 text or as a readable stream. Both
 * constructors take the first 48 bytes and pass them to ReadHeader, which checks a four-byte
 * signature, a 16-bit version of 1 or 2 and a zero second field. It then reads a big-endian 32-bit
 * count and, for version 2, looks for a four-byte tag after a table of 4-byte entries. A failed
 * check throws ConversionException. IsValidStream and IsValidBase64 run the same check without
 * building an instance.
 */
using System;
using System.IO;

internal sealed class FontCollectionHeader : ResourceBase
{
    private static readonly ViewKind viewKind = ViewKind.GetPdf();

    private readonly byte version;
    private readonly uint fontCount;
    private readonly bool hasSignature;

    public FontCollectionHeader(string a, string x)
        : base(true)
    {
        // Both the name and the data must be non-blank; only the name sets a parameter name on its
        // exception.
        if (TextFlow.IsBlank(a))
        {
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678650678));
        }

        if (TextFlow.IsBlank(x))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }

        // The text is written through DataUriHelper.WriteBase64 into a MemoryStream this instance
        // owns, and the header is read from that stream.
        this.contentStream = new MemoryStream();
        DataUriHelper.WriteBase64(x, this.contentStream, true);
        ByteBuffer y = new(this.contentStream, 48);
        if (!(bool)FontCollectionHeader.ReadHeader(y.CopyPrefix(48), out this.version, out this.fontCount, out this.hasSignature))
        {
            // The new stream is disposed here because no instance will own it after the throw.
            this.contentStream.Dispose();
            throw new ConversionException(StringTable.Lookup(678650627));
        }

        this.resourceName = Path.GetFileNameWithoutExtension(a);
        this.cachedText = x;
        // Rewinding to 0 lets later reads start from the first byte after the header peek moved
        // the position. cachedText keeps the original text.
        this.contentStream.Position = 0L;
        this.streamOffset = 0L;
    }

    public FontCollectionHeader(string a, Stream x, bool y)
        : base(!y)
    {
        if (TextFlow.IsBlank(a))
        {
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678650749));
        }

        StreamUtilities.ValidateReadable(x, true);
        // The caller's starting position is saved and restored right after the 48-byte read, so
        // the header check does not consume the stream.
        this.streamOffset = x.Position;
        ByteBuffer @do = new(x, 48);
        var id = @do.CopyPrefix(48);
        x.Position = this.streamOffset;
        if (!(bool)FontCollectionHeader.ReadHeader(id, out this.version, out this.fontCount, out this.hasSignature))
        {
            throw new ConversionException(StringTable.Lookup(678650698));
        }

        this.resourceName = Path.GetFileNameWithoutExtension(a);
        // The caller's stream object itself is stored, and streamOffset marks where its data
        // begins.
        this.contentStream = x;
    }

    public override ViewKind GetViewKind() => viewKind;

    public byte GetVersion() => this.version;

    public uint GetTableOffset() => this.fontCount;

    public bool HasSignature() => this.hasSignature;

    public static bool IsValidStream(Stream a)
    {
        StreamUtilities.ValidateReadable(a, true);

        var x = a.Position;
        ByteBuffer y = new(a, 48);
        var id = y.CopyPrefix(48);
        // The position is restored before the check, so probing leaves the stream where it was.
        a.Position = x;
        return (bool)FontCollectionHeader.ReadHeader(id, out _, out _, out _);
    }

    public static bool IsValidBase64(string a)
    {
        if (string.IsNullOrEmpty(a))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }

        // Null or empty text throws ArgumentException. Otherwise the whole decoded array is
        // checked, not only 48 bytes.
        return (bool)FontCollectionHeader.ReadHeader(Convert.FromBase64String(a), out _, out _, out _);
    }

    /// <summary>
    /// Returns OptionalText2.Null on success or a message on failure. The out values are only
    /// meaningful on success.
    /// </summary>
    private static OptionalText2 ReadHeader(byte[] a, out byte x, out uint y, out bool @as)
    {
        // Zeroing the outputs first makes every failure leave version 0, count 0 and no signature.
        x = 0;
        y = 0;
        @as = false;
        // Fewer than 12 bytes cannot hold the signature, the two 16-bit fields and the count.
        if (a == null || a.Length < 12)
        {
            return new OptionalText2(StringTable.Lookup(678650531));
        }

        if (a[0] != 116 || a[1] != 116 || a[2] != 99 || a[3] != 102)
        {
            return new OptionalText2(StringTable.Lookup(678650531));
        }

        // The value is read big-endian: bytes 00 02 give 2.
        var by = (ushort)((a[4] << 8) | a[5]);
        if (by is not 1 and not 2)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678650513), by));
        }

        var @do = (ushort)((a[6] << 8) | a[7]);
        if (@do != 0)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678650577), @do));
        }

        // The count is read big-endian: bytes 00 00 00 03 give 3.
        y = ((uint)a[8] << 24) | ((uint)a[9] << 16) | ((uint)a[10] << 8) | a[11];
        if (by == 2)
        {
            // Long arithmetic keeps a large count from overflowing. With a 48-byte array the tag
            // fits only while the count is at most 8: a count of 8 gives offset 44, and 44 + 4 =
            // 48.
            var @and = 12L + ((long)y * 4L);
            if (@and + 4L <= a.Length)
            {
                var index = (int)@and;
                byte @if = a[index],
                @for = a[index + 1],
                @get = a[index + 2],
                @int = a[index + 3];
                @as = @if == 68 && @for == 83 && @get == 73 && @int == 71;
            }
        }

        x = (byte)by;
        return OptionalText2.Null;
    }
}
