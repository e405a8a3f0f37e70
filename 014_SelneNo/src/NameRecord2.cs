/*
 * Holds a platform and encoding id pair plus a RecordTable, and turns single UTF-16 characters
 * into bytes for that pair. The virtual members are empty defaults that do nothing or return zero
 * or empty collections, for subclasses to override.
 */
using System.Text;

#pragma warning disable 1591

internal class NameRecord2
{
    private ushort platformId;
    private ushort encodingId;
    private readonly RecordTable table;

    internal NameRecord2( RecordTable tiffTag)
    {
        this.table = tiffTag;
    }

    internal NameRecord2( ushort mainType, ushort subType, RecordTable tiffTag)
        :
        this( tiffTag)
    {
        this.platformId = mainType;
        this.encodingId = subType;
    }

    internal RecordTable GetTable()
    {
        return this.table;
    }

    public ushort GetPlatformId()
    {
        return this.platformId;
    }

    internal void SetPlatformId( ushort MainType)
    {
        this.platformId = MainType;
    }

    public ushort GetEncodingId()
    {
        return this.encodingId;
    }

    internal void SetEncodingId( ushort subType)
    {
        this.encodingId = subType;
    }

    internal virtual void Accept( BinaryStreamReader forWriteImage)
    {
    }

    internal virtual void GetRawData(out byte[] values, out uint count)
    {
        // The defaults are an empty array and a count of zero, so callers see no raw data unless a
        // subclass overrides this.
        values = new byte[ 0];
        count = 0;
    }

    /// <summary>
    /// Returns false only for platform 3 with encoding 4, the same pair that EncodeCharacter sends
    /// through Big5.
    /// </summary>
    internal bool RequiresEncodingConversion()
    {
        if ( this.platformId == 3 &&
            this.encodingId == 4)
        {
            return false;
        }

        return true;
    }

    internal byte[] EncodeCharacter(char char16Value)
    {
        if ( this.platformId == 3 &&
            this.encodingId == 4)
        {
            // The code page provider must be registered before Big5 can be fetched on
            // .NET. Registration repeats on every call for this pair.
            Encoding.RegisterProvider( System.Text.CodePagesEncodingProvider.Instance);
            var encoding = Encoding.GetEncoding( "big5");
            var unicodeBytes = Encoding.Unicode.GetBytes( new[] { char16Value});
            // The UTF-16 bytes of the one character are converted to Big5, so the result length
            // depends on the character rather than being fixed.
            return Encoding.Convert( Encoding.Unicode, encoding, unicodeBytes);
        }

        // Every other pair gets the two raw bytes of the code unit in machine byte order, so 'A'
        // (0x0041) yields 41 00 on a little-endian machine.
        return System.BitConverter.GetBytes( ( short)char16Value);
    }

    internal virtual void SetRange( uint width, uint height)
    {
    }

    internal virtual void SetCompression( uint compression)
    {
    }

    public virtual uint ComputeOffset( uint defaultPlanarConfiguration)
    {
        return default( uint);
    }

    public virtual System.Collections.Generic.List<uint> GetOffsets()
    {
        return new System.Collections.Generic.List<uint>();
    }

    internal virtual void Reset()
    {
    }

    internal virtual void Apply( RecordTable.RecordEntry writer)
    {
    }
}

#pragma warning restore 1591
