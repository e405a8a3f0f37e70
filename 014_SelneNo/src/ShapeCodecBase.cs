/// <summary>
/// Holds the shared state of a shape and bitcell coder that runs in encoding or decoding mode, as
/// chosen by the encoding flag. Subclasses implement the reading, writing and decoding steps
/// declared abstract here. They work on the statistic tables, boxed positions and lists kept in
/// these fields. Serialization is opt-in, so only members marked JsonProperty go through Json.NET.
/// The four Compute...Context methods pack neighbouring raster samples into integer indices. With
/// 0/1 samples, the row and neighbourhood indices stay below 1024 and 2048, the lengths of bitdist
/// and cbitdist.
/// </summary>
[Newtonsoft.Json.JsonObject( Newtonsoft.Json.MemberSerialization.OptIn )]
internal abstract class ShapeCodecBase
{
    [Newtonsoft.Json.JsonProperty]
    protected bool encoding;

    [Newtonsoft.Json.JsonProperty]
    protected bool gotStartRecordP;

    [Newtonsoft.Json.JsonProperty]
    protected int imageColumns;

    [Newtonsoft.Json.JsonProperty]
    protected int imageRows;

    [Newtonsoft.Json.JsonProperty]
    protected int lastBottom;

    [Newtonsoft.Json.JsonProperty]
    protected int lastLeft;

    [Newtonsoft.Json.JsonProperty]
    protected int lastRight;

    [Newtonsoft.Json.JsonProperty]
    protected int lastRowBottom;

    [Newtonsoft.Json.JsonProperty]
    protected int lastRowLeft;

    [Newtonsoft.Json.JsonProperty]
    protected bool refinementp;

    [Newtonsoft.Json.JsonProperty]
    protected int shortListPos;

    /// <summary>
    /// This field is not marked itself, but it is serialized through the BitcellsCount property.
    /// </summary>
    private int bitcellsCount;

    /// <summary>
    /// There are two DecodeBitcell overloads. This one takes a boxed sbyte and returns a bool; the
    /// protected one takes an sbyte array with an index and returns an int.
    /// </summary>
    internal abstract bool DecodeBitcell( bool p0, ComparableBox< sbyte > p1 );

    protected abstract void ApplyCellRecord( ShapeBounds2 p0, int p1, int p2 );

    protected abstract void ApplyRegionRefinement( GrayscaleRaster p0, GrayscaleRaster p1, SelneNo.Rectangle p2, SelneNo.Rectangle p3, int p4 );

    protected abstract void ReadRegionBits( GrayscaleRaster p0, int p1, int p2, int p3, int p4, int p5 );

    protected abstract void ProcessShape( ShapeDictionary p0 );

    protected abstract void WriteBitcell( GrayscaleRaster p0, int p1 );

    protected abstract void ProcessRegion( GrayscaleRaster p0, int p1, int p2, int p3 );

    protected abstract int ReadShapeIndex( int p0, ComparableBox< int > p1 );

    protected abstract int DecodeBitcell( bool p0, sbyte[] p1, int p2 );

    protected abstract string NormalizeName( string p0 );

    protected abstract int ReadShapeValue( int p0, ShapeDictionary p1 );

    protected abstract int GetShapeCount( int p0 );

    /// <summary>
    /// Field initializers run for both constructors, so these collections and boxes exist even on
    /// the Json.NET path. Only the encoding constructor adds the first list entries.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< ComparableBox< int > > leftcell = new System.Collections.Generic.List< ComparableBox< int > >();

    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< Bounds2 > libinfo = new System.Collections.Generic.List< Bounds2 >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< sbyte > offsetTypeDist = new ComparableBox< sbyte >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relLocXLast = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relLocYCurrent = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relLocYLast = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< ComparableBox< int > > rightcell = new System.Collections.Generic.List< ComparableBox< int > >();

    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< int > shape2libRenamedField = new System.Collections.Generic.List< int >();

    [Newtonsoft.Json.JsonProperty]
    protected int[] shortList = new int[3];

    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< ComparableBox< sbyte > > bitcells = new System.Collections.Generic.List< ComparableBox< sbyte > >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< sbyte > distRefinementFlag = new ComparableBox< sbyte >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relLocXCurrent = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > absLocX = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > absLocY = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > absSizeX = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > absSizeY = new ComparableBox< int >();

    /// <summary>
    /// Sized 1024 and 2048, the same as the ranges of the 10-bit index from ComputeRowContext and
    /// the 11-bit index from ComputeNeighborhoodContext when samples are 0 or 1.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    protected sbyte[] bitdist = new sbyte[1024];

    [Newtonsoft.Json.JsonProperty]
    protected sbyte[] cbitdist = new sbyte[2048];

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > distCommentByte = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > distCommentLength = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > distMatchIndex = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > distRecordType = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > imageSizeDist = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > inheritedShapeCountDist = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected System.Collections.Generic.List< int > lib2Shape = new System.Collections.Generic.List< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relSizeX = new ComparableBox< int >();

    [Newtonsoft.Json.JsonProperty]
    protected ComparableBox< int > relSizeY = new ComparableBox< int >();

    /// <summary>
    /// Used by Json.NET. It does none of the setup in the other constructor, so the lists start
    /// empty and encoding starts false until the JSON members are assigned.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    private protected ShapeCodecBase() {}

    protected ShapeCodecBase( bool encoding )
    {
        this.encoding = encoding;

        // Every entry of both tables starts at zero.
        for ( int i = 0 ; i < bitdist.Length ; i++ )
        {
            bitdist[ i ] = 0;
        }

        for ( int i = 0 ; i < cbitdist.Length ; i++ )
        {
            cbitdist[ i ] = 0;
        }

        // Each of the three lists gets one initial box, and BitcellsCount is set to 1 to match
        // that count.
        bitcells.Add( new ComparableBox< sbyte >() );
        leftcell.Add( new ComparableBox< int >() );
        rightcell.Add( new ComparableBox< int >() );
        BitcellsCount = 1;
    }

    /// <summary>
    /// Fixed bounds returned as constants: offsets run from -262143 to 262142 and symbols from 0 to
    /// 11.
    /// </summary>
    protected static int GetMaxOffset() { return 262142 ; }

    protected static int GetMinOffset() { return - 262143 ; }

    protected static sbyte GetLowSymbol() { return 0 ; }

    protected static sbyte GetHighSymbol() { return 11 ; }

    /// <summary>
    /// These getters return the shared box or array itself, so a caller that changes its contents
    /// changes the coder's state. The setters swap in a new reference.
    /// </summary>
    protected ComparableBox< int > GetAbsLocX() { return absLocX ; }

    protected void SetAbsLocX( ComparableBox< int > value ) { absLocX = value ; }

    protected ComparableBox< int > GetAbsLocY() { return absLocY ; }

    protected void SetAbsLocY( ComparableBox< int > value ) { absLocY = value ; }

    protected ComparableBox< int > GetAbsSizeX() { return absSizeX ; }

    protected void SetAbsSizeX( ComparableBox< int > value ) { absSizeX = value ; }

    protected ComparableBox< int > GetAbsSizeY() { return absSizeY ; }

    protected void SetAbsSizeY( ComparableBox< int > value ) { absSizeY = value ; }

    protected sbyte[] GetBitdist() { return bitdist ; }

    protected void SetBitdist( sbyte[] value ) { bitdist = value ; }

    protected sbyte[] GetCbitdist() { return cbitdist ; }

    protected void SetCbitdist( sbyte[] value ) { cbitdist = value ; }

    protected ComparableBox< int > GetDistCommentByte() { return distCommentByte ; }

    protected void SetDistCommentByte( ComparableBox< int > value ) { distCommentByte = value ; }

    protected ComparableBox< int > GetDistCommentLength() { return distCommentLength ; }

    protected void SetDistCommentLength( ComparableBox< int > value ) { distCommentLength = value ; }

    protected ComparableBox< int > GetDistMatchIndex() { return distMatchIndex ; }

    protected void SetDistMatchIndex( ComparableBox< int > value ) { distMatchIndex = value ; }

    protected ComparableBox< int > GetDistRecordType() { return distRecordType ; }

    protected void SetDistRecordType( ComparableBox< int > value ) { distRecordType = value ; }

    protected bool GetGotStartRecord() { return gotStartRecordP ; }

    protected void SetGotStartRecord( bool value ) { gotStartRecordP = value ; }

    protected int GetImageColumns() { return imageColumns ; }

    protected void SetImageColumns( int value ) { imageColumns = value ; }

    protected int GetImageRows() { return imageRows ; }

    protected void SetImageRows( int value ) { imageRows = value ; }

    protected ComparableBox< int > GetImageSizeDist() { return imageSizeDist ; }

    protected void SetImageSizeDist( ComparableBox< int > value ) { imageSizeDist = value ; }

    protected ComparableBox< int > GetInheritedShapeCountDist() { return inheritedShapeCountDist ; }

    protected void SetInheritedShapeCountDist( ComparableBox< int > value ) { inheritedShapeCountDist = value ; }

    protected System.Collections.Generic.List< int > GetLib2Shape() { return lib2Shape ; }

    protected void SetLib2Shape( System.Collections.Generic.List< int > value ) { lib2Shape = value ; }

    protected ComparableBox< int > GetRelSizeX() { return relSizeX ; }

    protected void SetRelSizeX( ComparableBox< int > value ) { relSizeX = value ; }

    protected ComparableBox< int > GetRelSizeY() { return relSizeY ; }

    protected void SetRelSizeY( ComparableBox< int > value ) { relSizeY = value ; }

    public bool GetEncoding() { return encoding ; }

    public System.Collections.Generic.List< ComparableBox< sbyte > > GetBitcells() { return bitcells ; }

    [Newtonsoft.Json.JsonProperty]
    public int BitcellsCount
    {
        get { return bitcellsCount ; }
        set { bitcellsCount = value ; }
    }

    public System.Collections.Generic.List< ComparableBox< int > > GetRightcell() { return rightcell ; }

    public System.Collections.Generic.List< ComparableBox< int > > GetLeftcell() { return leftcell ; }

    /// <summary>
    /// Shift binds tighter than &amp;, and &amp; binds tighter than |. So region.X is shifted left
    /// once and masked with 1590 (bits 1, 2, 4, 5, 9 and 10). Samples then go into bits 8, 6, 3 and
    /// 0, and region.Y into bit 7. Width and Height serve as sample positions here, not sizes. For
    /// example, X = 3, Y = 0 and every sample 1 give 6 | 256 | 64 | 8 | 1 = 335.
    /// </summary>
    protected int ComputeRegionContext( GrayscaleRaster current, GrayscaleRaster reference, SelneNo.Rectangle region, int above, int row, int offset )
    {
        return
            ( region.X << 1 & 1590 ) |
            ( current.GetSample( region.Width + offset + 1 ) << 8 ) |
            ( reference.GetSample( region.Height + offset ) << 6 ) |
            ( reference.GetSample( above + offset + 1 ) << 3 ) |
            ( reference.GetSample( row + offset + 1 ) ) |
            ( region.Y << 7 );
    }

    /// <summary>
    /// Moves the previous context up one bit and masks it with 890 (bits 1, 3, 4, 5, 6, 8 and 9).
    /// This frees bits 0, 2 and 7 for the new bit, the sample at row + offset + 2 and the sample at
    /// above + offset + 1. Bits above 9 are dropped, so with 0/1 inputs the value stays under 1024.
    /// For example, context 5 gives 10 &amp; 890 = 10, and with both samples and the bit set the
    /// result is 10 | 4 | 128 | 1 = 143.
    /// </summary>
    protected int ComputeLineContext( GrayscaleRaster raster, int context, int bit, int above, int row, int reserved, int offset )
    {
        return
            ( context << 1 & 890 ) |
            ( raster.GetSample( row + offset + 2 ) << 2 ) |
            ( raster.GetSample( above + offset + 1 ) << 7 ) |
            bit;
    }

    /// <summary>
    /// Builds an 11-bit index from bit 10 down to bit 0. It takes three current samples around
    /// position.X, one at position.Y - 1 and the reference sample above, then three samples each
    /// from referenceRow and referenceBelow, all centred on offset. With only the centre sample of
    /// referenceRow set, the result is 1 &lt;&lt; 4 = 16.
    /// </summary>
    protected int ComputeNeighborhoodContext( GrayscaleRaster current, GrayscaleRaster reference, SelneNo.Point position, int referenceAbove, int referenceRow, int referenceBelow, int offset )
    {
        return
            ( current.GetSample( position.X + offset - 1 ) << 10 ) |
            ( current.GetSample( position.X + offset ) << 9 ) |
            ( current.GetSample( position.X + offset + 1 ) << 8 ) |
            ( current.GetSample( position.Y + offset - 1 ) << 7 ) |
            ( reference.GetSample( referenceAbove + offset ) << 6 ) |
            ( reference.GetSample( referenceRow + offset - 1 ) << 5 ) |
            ( reference.GetSample( referenceRow + offset ) << 4 ) |
            ( reference.GetSample( referenceRow + offset + 1 ) << 3 ) |
            ( reference.GetSample( referenceBelow + offset - 1 ) << 2 ) |
            ( reference.GetSample( referenceBelow + offset ) << 1 ) |
            ( reference.GetSample( referenceBelow + offset + 1 ) );
    }

    /// <summary>
    /// Builds a 10-bit index from three samples two rows up, five on the row above and two to the
    /// left on the current row, all centred on offset. With all ten set the result is 1023.
    /// </summary>
    protected int ComputeRowContext( GrayscaleRaster raster, int secondRowAbove, int rowAbove, int currentRow, int offset )
    {
        return
            ( raster.GetSample( secondRowAbove + offset - 1 ) << 9 ) |
            ( raster.GetSample( secondRowAbove + offset ) << 8 ) |
            ( raster.GetSample( secondRowAbove + offset + 1 ) << 7 ) |
            ( raster.GetSample( rowAbove + offset - 2 ) << 6 ) |
            ( raster.GetSample( rowAbove + offset - 1 ) << 5 ) |
            ( raster.GetSample( rowAbove + offset ) << 4 ) |
            ( raster.GetSample( rowAbove + offset + 1 ) << 3 ) |
            ( raster.GetSample( rowAbove + offset + 2 ) << 2 ) |
            ( raster.GetSample( currentRow + offset - 2 ) << 1 ) |
            ( raster.GetSample( currentRow + offset - 1 ) );
    }
}
