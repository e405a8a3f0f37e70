/// <summary>
/// Writes tiles through the base partial loader and repeats the write when a partial load's tile
/// fully contains the target bounds.
/// </summary>
internal sealed class RepeatingRowWriter : RawDataPartialLoader3
{
    private readonly PartialPixelLoader5 rowLoader;

    public RepeatingRowWriter( SelneNo.RasterImage rasterImage, SelneNo.RawDataSettings rawDataSettings, SelneNo.Rectangle bounds, PartialPixelLoader5 rowLoader ) : base( rasterImage, rawDataSettings, bounds, rowLoader, true, 1 )
    {
        this.rowLoader = rowLoader;
    }

    protected override void WriteBlock(
        SelneNo.Rectangle tileRectangle,
        byte[] tileData
    )
    {
        bool tileContainsBounds =
            tileRectangle.Contains( Bounds );
        
        rowLoader.__nbef8dc5ee2b6f7c5cc34c219( ! tileContainsBounds );
        
        // When isPartial is set and the tile contains Bounds, the tile is written GetRowCount()
        // times, so a count of 0 writes nothing. Otherwise it is written once.
        var repeatCount = 
            isPartial & tileContainsBounds
                ? rowLoader.GetRowCount()
                : 1;
            
        for ( int i = 0 ; i < repeatCount ; i++ )
        {
            base.WriteBlock( tileRectangle, tileData );
            
            bool isNotLastTile = i < repeatCount - 1;
            // Resetting to row 0 between passes, but not after the last one, makes each repeat
            // start at the first row. A count of 3 resets twice.
            if ( isNotLastTile ) SetCurrentRow( 0 );
        }
    }
}
