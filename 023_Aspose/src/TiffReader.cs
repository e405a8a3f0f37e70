/*
 * Parses TIFF bytes into ExifMetadata. ParseHeader checks the byte-order marker and the value 42,
 * then hands the buffer to IfdParser.d to build a ByteSource2. ReadImage reads the first entry
 * table and looks in the table after it for embedded JPEG data from which to decode a color space.
 * It then resolves the Exif and GPS sub-directories through ReadSubIfds and FindSubIfd and
 * assembles the result. ReadEntries guards each table it reads with a per-thread tracker that
 * rejects an offset already being read on that thread. ReadEntryTable limits the declared entry
 * count to what the remaining data can hold and normalizes float grayscale tags before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents tiff image parser. Class uses for internal purposes.
/// </summary>
internal sealed class TiffReader
{
    // TIFF header byte sequence for byte order check
    // Little endian: 73 73 42 0
    // Big endian : 77 77 0 42

    private static readonly System.Collections.Generic.List<CompressionType> validTypes ;

    /// <summary>
    /// Fills the accepted compression values, then sorts them by underlying value, so the list ends
    /// up as 1 through 8, then 32773, then 32946.
    /// </summary>
    static TiffReader()
    {
        validTypes = new System.Collections.Generic.List<CompressionType>( ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )5 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )3 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )2 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )4 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )7 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )1 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )32946 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )8 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )6 ) ;
        GetValidTypes( ).Add( ( CompressionType )( ushort )32773 ) ;

        GetValidTypes( ).Sort( ) ;
    }

    /// <summary>
    /// Returns the shared static list itself, so any change a caller makes is seen by every later
    /// caller.
    /// </summary>
    public static System.Collections.Generic.List<CompressionType> GetValidTypes( )
    {
        return validTypes ;
    }

    #region Methods

    /// <summary>
    /// Returns null when fewer than four bytes remain after offset.
    /// </summary>
    public static ByteSource2 ParseHeader( byte[] data, int offset )
    {
        ByteSource2 header = null ;
        if ( data.Length - offset >= 4 )
        {
            // byte order
            // 2 bytes
            short marker = BitConverter.ToInt16( data, offset ) ;
            offset += 2 ;

            // Both accepted markers have two equal bytes, so reading them in platform order with
            // BitConverter gives the same value on any machine. An unrecognised marker throws
            // here, because throwOnError is true.
            ByteOrder byteOrder = ParseByteOrder( marker, true ) ;
            if ( byteOrder != ByteOrder.PlatformEndian )
            {
                // HEADER
                // 2 bytes, different between Little- and BigEndianness to reverse values
                short magic;
                // A big-endian header reads the second field through ByteConverter.jbm; a
                // little-endian header reads it through BitConverter.ToInt16.
                if ( byteOrder == ByteOrder.BigEndian )
                {
                    magic = ByteConverter.jbm( data, offset ) ;
                }
                else
                {
                    magic = BitConverter.ToInt16( data, offset ) ;
                }

                if ( magic != 42 )
                {
                    throw new ChunkFormatException( ResourceCache.Lookup( 596790984 ) ) ;
                }
                // Rewinds to the byte-order marker, so IfdParser.d receives the whole header and
                // the byte count from that point to the end of the buffer.
                offset -= 2 ;
                header = IfdParser.d( data, offset, data.Length - offset, byteOrder, false ) ;
            }
        }

        return header ;
    }

    /// <summary>
    /// PlatformEndian comes back only when the value is neither 0x4949 nor 0x4d4d and throwOnError
    /// is false, so that value signals an unrecognised marker.
    /// </summary>
    public static ByteOrder ParseByteOrder( short value, bool throwOnError )
    {
        if ( value == 0x4949 )
        {
            // Little endian:
            return ByteOrder.LittleEndian ;
        }

        if ( value == 0x4d4d )
        {
            // Big endian:
            return ByteOrder.BigEndian ;
        }

        // Invalid Byte order
        if ( throwOnError )
        {
            throw new ChunkFormatException( ResourceCache.Lookup( 596790910 ) ) ;
        }

        return ByteOrder.PlatformEndian ;
    }

    public static Chunk[] ReadEntries( ByteSource2 image, long offset )
    {
        IfdVisitTracker tracker = IfdVisitTracker.GetCurrent( ) ;

        // The ArgumentException is thrown before the try block, so Leave is never called for an
        // offset that was not added.
        if ( !tracker.TryVisit( offset ) )
        {
            throw new ArgumentException( ResourceCache.Lookup( 596799914 ), ResourceCache.Lookup( 596799880 ) ) ;
        }

        // The finally block removes the offset added by TryVisit, even when reading the table
        // throws.
        try
        {
            return ReadEntryTable( image, null, offset ).entries ;
        }
        finally
        {
            tracker.Leave( ) ;
        }
    }

    /// <summary>
    /// Exceptions from ReadFully propagate to the caller, while any exception thrown during parsing
    /// is logged and turned into a null result.
    /// </summary>
    public static ExifMetadata ReadFromStream( Stream stream, int length )
    {
        byte[] Tiff_image = new byte[ length ] ;
        StreamExtensions.ReadFully( stream, Tiff_image, 0, length ) ;
        try
        {
            return ReadTiff( Tiff_image ) ;
        }
        catch ( Exception ex )
        {
            Log2.c( ex ) ;
            return null ;
        }
    }

    public static ExifMetadata ReadTiff( byte[] data )
    {
        return ReadImage( ParseHeader( data, 0 ) ) ;
    }

    public static ExifMetadata ReadImage( ByteSource2 source )
    {
        // The first directory pointer follows the 2-byte order marker and the 2-byte magic value,
        // at position 4.
        long offset = 4 ;
        ExifMetadata result = null ;
        ColorSpace3 colorSpace = null ;
        offset = source.Empty( offset ) ;
        // A pointer of zero or less means there is no directory, and null is returned.
        if ( offset <= 0 )
        {
            return result ;
        }

        Chunk[] entries = ReadEntries( source, offset ) ;

        // Each entry takes 12 bytes, and the count field in front of them has the width
        // source.aEiFv() gives, as in ReadEntryTable. For example, a table at 8 with 10 entries
        // and a 2-byte count gives 8 + 120 + 2 = 130.
        long nextPointerPosition = offset + entries.Length * 12 + source.aEiFv( ) ;
        int nextOffset = ( int )source.Empty( nextPointerPosition ) ;
        if ( nextOffset != 0 )
        {
            Chunk[] nextEntries = ReadEntries( source, nextOffset ) ;
            bool isJpeg = false ;
            long dataOffset = 0 ;
            long dataLength = 0 ;
            for ( int i = 0 ; i < nextEntries.Length ; i++ )
            {
                Chunk entry = nextEntries[ i ] ;
                EntryType type = ( EntryType )entry.h_ ;
                // The first value of the EntryType.t entry decides whether the data is treated as
                // JPEG; the EntryType.mK and EntryType.OK entries give the data's offset and
                // length.
                if ( type == EntryType.t )
                {
                    if ( ( ( ShortEntry )entry ).d[ 0 ] == 6 )
                    {
                        isJpeg = true ;
                    }
                }
                else if ( type == EntryType.mK )
                {
                    dataOffset = ( ( LongArrayTag )entry ).Values[ 0 ] ;
                }
                else if ( type == EntryType.OK )
                {
                    dataLength = ( ( LongArrayTag )entry ).Values[ 0 ] ;
                }
            }

            // The embedded bytes are decoded only when all three values were found with positive
            // offset and length.
            if ( isJpeg && dataOffset > 0 && dataLength > 0 )
            {
                byte[] embedded = source.d( dataOffset, dataLength ) ;
                try
                {
                    colorSpace = ( ColorSpace3 )ImageBase.isl( new MemoryStream( embedded ), new DecodeOptions3 { o_ = true } ) ;
                }
                catch ( Exception ex )
                {
                    // A decode failure is logged and the color space stays null, so metadata
                    // reading still completes.
                    Log2.d( ResourceCache.Lookup( 596799999 ) ) ;
                    Log2.c( ex ) ;
                    colorSpace = null ;
                }
            }
        }

        // Null options make ReadEntryTable throw InvalidDataException on a sub-directory with an
        // out-of-range entry count, instead of truncating it.
        IfdSet subIfds = ReadSubIfds( entries, source, offset, null ) ;

        if ( subIfds.HasAnyEntries( ) )
        {
            List<Chunk> allEntries = new List<Chunk>( entries ) ;

            // The primary table is appended only when it is a different array from entries, so the
            // same entries are not added twice.
            if ( subIfds.GetPrimary( ) != null && subIfds.GetPrimary( ) != entries )
            {
                allEntries.AddRange( subIfds.GetPrimary( ) ) ;
            }

            ExifMetadata metadata = new ExifMetadata( ) ;
            metadata.v( allEntries.ToArray( ) ) ;
            metadata.c( subIfds.GetSecondary( ) ) ;
            metadata.t( subIfds.GetTertiary( ) ) ;
            metadata.d( colorSpace ) ;
            result = metadata ;
        }
        else if ( entries.Length != 0 )
        {
            // Result to return
            ExifMetadata convRes = new ExifMetadata( ) ;
            // With no sub-directories, a non-empty main table still yields metadata with just its
            // entries and the color space; an empty table leaves result null.
            convRes.v( entries ) ;
            convRes.d( colorSpace ) ;
            result = convRes ;
        }

        if ( result != null )
        {
            // IsFlagged is true exactly when the source is a DoubleEndianArrayReader.
            result.IsFlagged = source is DoubleEndianArrayReader ;
        }

        return result ;
    }

    public static Chunk[] FindSubIfd( Chunk[] entries, ByteSource2 image, long position, ushort tag, DecodeOptions3 loadOptions )
    {
        Chunk[] result = null ;
        // Scans from the last entry backwards and stops at the first match, so the last entry with
        // the tag is the only one considered.
        for ( int i = entries.Length - 1 ;
              i >= 0 ;
              i-- )
        {
            // tag found
            if ( entries[ i ].h_ == tag )
            {
                Chunk entry = entries[ i ] ;
                // An entry with a count other than 1, or of any type other than LongArrayTag, ends
                // the search with null.
                if ( entry.IliFv( ) != 1
                     || entry.GetType( ) != typeof ( LongArrayTag ) )
                {
                    break ;
                }

                long offset = ( ( uint[] )entries[ i ].IliFd( ) ) [ 0 ] ;
                // An offset beyond image.d() is skipped, giving null.
                if ( offset > image.d( ) )
                {
                    // skip invalid offset
                    break ;
                }

                // A pointer back to the table being searched returns that same array rather than
                // reading it again, which ReadSubIfds uses to detect self-reference.
                if ( offset == position )
                {
                    result = entries ;
                    break ;
                }

                result = ReadEntryTable( image, loadOptions, offset ).entries ;
                break ;
            }
        }

        return result ;
    }

    public static ColorProfile2 ReadColorProfile( Chunk[] entries )
    {
        Chunk profileEntry = null ;

        // There is no break, so when several entries carry tag 700 the last one wins.
        foreach ( Chunk t in entries )
        {
            if ( t.h_ == 700 )
            {
                profileEntry = t ;
            }
        }

        {
            ColorProfile2 profile = null;
            // Null is returned when no such entry exists or its value is not an array.
            if ( profileEntry != null && profileEntry.IliFd( ) != null && profileEntry.IliFd( ) is System.Array )
            {
                byte[] rawData = ( byte[] )profileEntry.IliFd( ) ;

                // The buffer size comes from the entry's IliFv(4), not from the length of the raw
                // data.
                int size = ( int )profileEntry.IliFv( ( byte )( 4 ) ) ;

                byte[] newByteArray = new byte[ size ] ;

                // Copies at most the shorter of the two lengths. For example, 100 raw bytes with a
                // size of 120 copies 100 and leaves 20 zero bytes; 150 raw bytes are cut to 120.
                System.Array.Copy( ( System.Array )rawData, 0, ( System.Array )newByteArray, 0, System.Math.Min( rawData.Length, size ) ) ;

                DocumentParser parser = new DocumentParser( newByteArray, false ) ;

                profile = parser.gPiFd( ) ;
            }

            return profile;
        }
    }

    /// <summary>
    /// Reads the Exif and GPS sub-directories referenced by an input IFD.
    /// </summary>
    /// <param name="ifd">An input IFD.</param>
    /// <param name="image">An input image.</param>
    /// <param name="position">A part position.</param>
    /// <param name="loadOptions">Load options.</param>
    /// <returns>Returns the found sub-directories.</returns>
    public static IfdSet ReadSubIfds( Chunk[] ifd, ByteSource2 image, long position, DecodeOptions3 loadOptions )
    {
        IfdSet containeroption = new IfdSet( ) ;

        // Search for exif ifd in the directory
        Chunk[] subifd = FindSubIfd( ifd, image, position, ( ushort )34665, loadOptions ) ;
        if ( subifd != null )
        {
            // A sub-directory that points back at ifd is stored as primary; a separately read
            // table goes to secondary for tag 34665 and to tertiary for tag 34853.
            if ( subifd == ifd )
            {
                containeroption.SetPrimary( subifd ) ;
            }
            else
            {
                containeroption.SetSecondary( subifd ) ;
            }
        }
        // Search for gps ifd in the directory
        Chunk[] gpsifd = FindSubIfd( ifd, image, position, ( ushort )34853, loadOptions ) ;
        if ( gpsifd != null )
        {
            if ( gpsifd == ifd )
            {
                containeroption.SetPrimary( gpsifd ) ;
            }
            else
            {
                containeroption.SetTertiary( gpsifd ) ;
            }
        }
        return containeroption;
    }

    public static EntryTable ReadEntryTable( ByteSource2 source, DecodeOptions3 options, long position )
    {
        // Reads the declared entry count at position, then skips past the count field using the
        // width given by source.aEiFv().
        long count = source.npiFc( position ) ;
        position += source.aEiFv( ) ;

        // The entry table cannot hold more entries than the remaining data can contain
        long maxCount = Math.Max( 0L, ( source.d( ) - position ) / source.aEiFt( ) ) ;
        long readable = count ;
        // For example, with source.d() = 1000, entries starting at 902 and a 12-byte stride,
        // maxCount is 98 / 12 = 8. A count of 20 then throws when options are null or options.m_
        // is 0; otherwise 8 entries are read.
        if ( count < 0 || count > maxCount )
        {
            if ( options == null || ( int )( options.m_ ) == 0 )
            {
                throw new InvalidDataException( ) ;
            }

            // A negative count reads nothing, and a count that is too large is cut to what fits.
            readable = count < 0 ? 0 : maxCount ;
        }

        Chunk[] directories = new Chunk[ readable ] ;

        for ( int i = 0 ; i < readable ; i++ )
        {
            try
            {
                directories[ i ] = Chunk.d( source, position ) ;
            }
            catch ( Exception ex )
            {
                // Under lenient options, an InvalidDataException keeps only the entries read so
                // far; every other exception is rethrown.
                if ( ex is InvalidDataException && options != null && ( int )( options.m_ ) != 0 )
                {
                    Chunk[] newDirectories = new Chunk[ i ] ;
                    Array.Copy( directories, newDirectories, i ) ;
                    directories = newDirectories ;
                    break ;
                }

                throw ;
            }

            position += source.aEiFt( ) ;
        }

        EntryTable result = new EntryTable( ) ;
        // count keeps the declared value, so it can exceed entries.Length when the table was cut
        // short.
        result.count = count ;
        result.entries = directories ;
        NormalizeFloatGrayscale( result ) ;
        return result ;
    }

    private static void NormalizeFloatGrayscale( EntryTable container )
    {
        TagFinder finder = new TagFinder( container.entries ) ;

        // Float grayscale images are reduced to a single sample
        Photometric info = ( Photometric )finder.GetFirstValue( TiffTag.Photometric ) ;
        SampleFormat sampleFormat = ( SampleFormat )finder.GetFirstValue( TiffTag.SampleFormat ) ;
        // GetFirstValue returns 0 for a missing tag, so a table without Photometric passes this
        // check; a missing SampleFormat also reads as 0 and fails the next one.
        if ( ( ushort )info == 0 || info == Photometric.MinIsBlack )
        {
            if ( sampleFormat == ( SampleFormat )3 )
            {
                ShortEntry samplesPerPixel = finder.FindTag( TiffTag.SamplesPerPixel ) ;
                if ( samplesPerPixel != null )
                {
                    // Changes the entry's own array in place, so the new value is visible to
                    // everyone holding that entry.
                    ushort[] val = samplesPerPixel.d ;
                    if ( val[ 0 ] != 1 )
                    {
                        val[ 0 ] = 1 ;
                    }
                }

                finder.TrimToSingleValue( TiffTag.BitsPerSample ) ;
                finder.TrimToSingleValue( TiffTag.SampleFormat ) ;
            }
        }
    }

    #endregion

    /// <summary>
    /// Holds up to three entry tables. HasAnyEntries is true as soon as any of them is non-null,
    /// even an empty array.
    /// </summary>
    internal sealed class IfdSet
    {
        private Chunk[] primary ;
        private Chunk[] secondary ;
        private Chunk[] tertiary ;

        public Chunk[] GetPrimary( )
        {
            return this.primary ;
        }

        public void SetPrimary( Chunk[] value )
        {
            this.primary = value ;
        }

        public Chunk[] GetSecondary( )
        {
            return this.secondary ;
        }

        public void SetSecondary( Chunk[] value )
        {
            this.secondary = value ;
        }

        public Chunk[] GetTertiary( )
        {
            return this.tertiary ;
        }

        public void SetTertiary( Chunk[] value )
        {
            this.tertiary = value ;
        }

        public bool HasAnyEntries( )
        {
            return this.GetPrimary( ) != null || this.GetSecondary( ) != null || this.GetTertiary( ) != null ;
        }
    }

    internal sealed class TagFinder
    {
        private readonly Chunk[] entries ;
        private ushort currentTag ;

        internal TagFinder( Chunk[] entries )
        {
            this.entries = entries ;
        }

        /// <summary>
        /// Used as the predicate for Array.FindIndex, which cannot pass the tag, so FindTag stores
        /// it in currentTag first. Only ShortEntry instances match, so a same-tag entry of another
        /// type is skipped.
        /// </summary>
        public bool MatchesTag( Chunk entry )
        {
            return entry.h_ == this.currentTag && entry is ShortEntry ;
        }

        /// <summary>
        /// Returns 0 both for a missing tag and for an empty value array, so neither can be told
        /// apart from a stored 0.
        /// </summary>
        internal ushort GetFirstValue( TiffTag tag )
        {
            ShortEntry entry = FindTag( tag ) ;
            if ( entry != null )
            {
                ushort[] values = entry.d ;
                if ( values.Length == 0 )
                {
                    return 0 ;
                }

                return values[ 0 ] ;
            }

            return 0 ;
        }

        internal ShortEntry FindTag( TiffTag tag )
        {
            this.currentTag = ( ushort )tag ;
            int index = Array.FindIndex( this.entries, new Predicate<Chunk>( this.MatchesTag ) ) ;
            if ( index >= 0 )
            {
                return ( ShortEntry )this.entries[ index ] ;
            }

            return null ;
        }

        internal void TrimToSingleValue( TiffTag tag )
        {
            ShortEntry entry = FindTag( tag ) ;
            if ( entry != null )
            {
                ushort[] values = entry.d ;
                if ( values.Length > 1 )
                {
                    // Array.Resize creates a new array, so the result must be written back to
                    // entry.d for the change to take effect.
                    Array.Resize( ref values, 1 ) ;
                    entry.d = values ;
                }
            }
        }
    }

    private sealed class IfdVisitTracker
    {
        /// <summary>
        /// A [ThreadStatic] field has no per-thread initializer, so GetCurrent creates the tracker
        /// lazily and Leave clears it once the list empties.
        /// </summary>
        [ThreadStatic]
        private static IfdVisitTracker current ;

        private readonly List<long> visited = new List<long>( 50 ) ;

        internal static IfdVisitTracker GetCurrent( )
        {
            if ( current == null )
            {
                current = new IfdVisitTracker( ) ;
            }

            return current ;
        }

        /// <summary>
        /// Uses a linear Contains check, and records the offset only when it is not already
        /// present.
        /// </summary>
        internal bool TryVisit( long offset )
        {
            if ( this.visited.Contains( offset ) )
            {
                return false ;
            }

            this.visited.Add( offset ) ;
            return true ;
        }

        /// <summary>
        /// Removes the most recently added offset, so each call must follow a successful TryVisit;
        /// on an empty list RemoveAt(-1) throws ArgumentOutOfRangeException.
        /// </summary>
        internal void Leave( )
        {
            this.visited.RemoveAt( this.visited.Count - 1 ) ;
            if ( this.visited.Count == 0 )
            {
                current = null ;
            }
        }
    }

    /// <summary>
    /// count is the count declared in the data, and entries may hold fewer items when reading was
    /// cut short.
    /// </summary>
    internal struct EntryTable
    {
        public Chunk[] entries ;
        public long count ;
    }
}
