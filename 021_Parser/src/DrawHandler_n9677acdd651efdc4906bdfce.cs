/*
 * Collects several independent parser helpers: an archive header holder, a character codec whose
 * tables come from an ASCII key, and a mapper from table layout rectangles to grid positions.
 * There are also a shared empty array, a reader for OLE objects embedded in a presentation, a
 * modular-exponentiation cipher and a RAR archive reader. Both container readers enumerate their
 * source once, build ContainerItem entries, and keep a name-keyed dictionary so a later call can
 * reach the object behind an item. TableGridMapper computes its bounds in the constructor and
 * moves one shared layout enumerator on each rectangle lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ArchiveHeader
{
    private int itemCount;
    private byte flags;
    private int offset;
    private string label;
    private LayerInfo[] layers;
    private TileInfo[] tiles;
    public LayerInfo[] GetLayers()
    {
        return layers;
    }
    public void SetLayers( LayerInfo[] value )
    {
        layers = value;
    }
    public TileInfo[] GetTiles()
    {
        return tiles;
    }
    public void SetTiles( TileInfo[] value )
    {
        tiles = value;
    }
    public string GetLabel()
    {
        return label;
    }
    public void SetLabel( string value )
    {
        label = value;
    }
    public int GetOffset()
    {
        return offset;
    }
    public void SetOffset( int value )
    {
        offset = value;
    }
    public int GetItemCount()
    {
        return itemCount;
    }
    public void SetItemCount( int value )
    {
        itemCount = value;
    }
    public byte GetFlags()
    {
        return flags;
    }
    public void SetFlags( byte value )
    {
        flags = value;
    }
    /// <summary>
    /// Each flag helper tests one bit of GetFlags(), using masks 2, 1 and 4. A flags value of 6
    /// makes HasFlagBit2 and HasFlagBit4 true and HasFlagBit1 false.
    /// </summary>
    public bool HasFlagBit2()
    {
        return ( this.GetFlags() & 2 ) != 0;
    }
    public bool HasFlagBit1()
    {
        return ( this.GetFlags() & 1 ) != 0;
    }
    public bool HasFlagBit4()
    {
        return ( this.GetFlags() & 4 ) != 0;
    }
}

internal sealed class CodecContext : CodecBase
{
    /// <summary>
    /// Each table position uses the key byte at the same index, so the key needs at least as many
    /// characters as the longer table or keyBytes indexing throws. Non-ASCII characters encode as
    /// '?'. The secondary table is built from the filled primary table, so the two loops must run
    /// in this order.
    /// </summary>
    internal CodecContext( string key ) : base( key )
    {
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes( key );
        for ( int i = 0; i < GetPrimaryTable().Length; i++ )
        {
            this.GetPrimaryTable()[ i ] = (byte)( LookupData.Grid[ 0, i ] & keyBytes[ i ] | LookupData.Grid[ 1, i ] );
        }
        for ( int i = 0; i < GetSecondaryTable().Length; i++ )
        {
            this.GetSecondaryTable()[ i ] = (byte)( this.GetPrimaryTable()[ i ] ^ ( LookupData.Grid[ 1, i ] | keyBytes[ i ] ) );
        }
    }
    internal override char DecodeChar( string text, int index )
    {
        // By operator precedence the XOR is applied last: the primary byte is XORed with
        // text[index] + secondary - offset, and the result is truncated to 16 bits.
        ushort value = (ushort)( GetPrimaryTable()[ index ] ^ text[ index ] + GetSecondaryTable()[ index ] - GetOffsetTable()[ index ] );
        return (char)value;
    }
    internal override char EncodeChar( string text, int index )
    {
        ushort value = (ushort)( GetSecondaryTable()[ index ] | LookupData.Grid[ 1, index ] );
        return (char)value;
    }
    internal override char MaskChar( string text, int index )
    {
        char result = '0';
        if ( index % 3 == 0 )
        {
            result = (char)( this.GetSecondaryTable()[ index ] | LookupData.Grid[ 1, index ] );
        }
        else
        {
            result = (char)( this.GetSecondaryTable()[ index ] | LookupData.Grid[ 1, index ] );
        }
        return result;
    }
    internal override CodecBase Create( string key )
    {
        return new CodecContext( key );
    }
}

internal sealed class TableGridMapper
{
    private readonly System.Collections.Generic.List<double> rowBounds;
    private readonly System.Collections.Generic.List<double> columnBounds;
    private readonly ZenbeMex.Layout.LayoutEnumerator layoutEnumerator;
    private readonly ZenbeMex.Layout.LayoutCollector layoutCollector;
    /// <summary>
    /// Null arguments throw before any layout is read. Both bound lists are computed once here and
    /// stored.
    /// </summary>
    public TableGridMapper( ZenbeMex.Layout.LayoutCollector collector, ZenbeMex.Layout.LayoutEnumerator enumerator, ZenbeMex.Tables.Table table )
    {
        if ( collector == null )
        {
            throw new System.ArgumentNullException( ResourceStrings.GetString( 844073858 ) );
        }
        if ( enumerator == null )
        {
            throw new System.ArgumentNullException( ResourceStrings.GetString( 844073911 ) );
        }
        if ( table == null )
        {
            throw new System.ArgumentNullException( ResourceStrings.GetString( 844073912 ) );
        }
        layoutCollector = collector;
        layoutEnumerator = enumerator;
        rowBounds = this.GetRowBounds( table );
        columnBounds = this.GetColumnBounds( table );
    }
    /// <summary>
    /// n bands need n + 1 bounds, so bounds [0, 10, 20] give 2 rows.
    /// </summary>
    public int RowCount()
    {
        return rowBounds.Count - 1;
    }
    public int ColumnCount()
    {
        return columnBounds.Count - 1;
    }
    public int GetRowStart( ZenbeMex.Tables.Cell cell )
    {
        GalnoRas.Parser.Data.Rectangle rect = this.GetCellRectangle( cell );
        return FindIndex( rowBounds, rect.Top, 0 );
    }
    public int GetColumnStart( ZenbeMex.Tables.Cell cell )
    {
        GalnoRas.Parser.Data.Rectangle rect = this.GetCellRectangle( cell );
        return FindIndex( columnBounds, rect.Left, 0 );
    }
    public int GetRowSpan( ZenbeMex.Tables.Cell cell )
    {
        GalnoRas.Parser.Data.Rectangle rect = this.GetCellRectangle( cell );
        int start = FindIndex( rowBounds, rect.Top, 0 );
        // The span counts the bands from the top band to the bottom band, inclusive. If the Bottom
        // edge is not found, FindEndIndex returns Count, so the span comes out larger than the grid.
        return FindEndIndex( rowBounds, rect.Bottom, start ) - start + 1;
    }
    public int GetColumnSpan( ZenbeMex.Tables.Cell cell )
    {
        GalnoRas.Parser.Data.Rectangle rect = this.GetCellRectangle( cell );
        int start = FindIndex( columnBounds, rect.Left, 0 );
        return FindEndIndex( columnBounds, rect.Right, start ) - start + 1;
    }
    /// <summary>
    /// Returns the band i where bounds[i] &lt;= value &lt; bounds[i+1], for a cell's opening edge.
    /// A value equal to the last bound maps to the final band. For example, with bounds
    /// [0, 10, 20], the value 20 gives 1. A value outside all bands returns bounds.Count.
    /// </summary>
    private static int FindIndex( System.Collections.Generic.IList<double> bounds, double value, int startIndex )
    {
        for ( int i = startIndex; i + 1 < bounds.Count; i++ )
        {
            if ( i + 2 == bounds.Count && value == bounds[ i + 1 ] )
            {
                return i;
            }
            if ( bounds[ i ] <= value && value < bounds[ i + 1 ] )
            {
                return i;
            }
        }
        return bounds.Count;
    }
    /// <summary>
    /// Returns the band i where bounds[i] &lt; value &lt;= bounds[i+1], for a cell's closing edge.
    /// For example, with bounds [0, 10, 20], the value 10 gives 0. A value outside all bands
    /// returns bounds.Count.
    /// </summary>
    private static int FindEndIndex( System.Collections.Generic.IList<double> bounds, double value, int startIndex )
    {
        for ( int i = startIndex; i + 1 < bounds.Count; i++ )
        {
            if ( bounds[ i ] < value && value <= bounds[ i + 1 ] )
            {
                return i;
            }
        }
        return bounds.Count;
    }
    /// <summary>
    /// Sorts the values, then removes the earlier of any neighbours closer than 1 unit, so a chain
    /// collapses to its last member. [0, 0.6, 1.2] becomes [1.2], while [0, 0.6, 5] becomes [0.6,
    /// 5].
    /// </summary>
    private static void SortAndMerge( System.Collections.Generic.List<double> bounds )
    {
        bounds.Sort();
        int i = 0;
        while ( i < bounds.Count - 1 )
        {
            if ( System.Math.Abs( bounds[ i ] - bounds[ i + 1 ] ) < 1 )
            {
                bounds.RemoveAt( i );
            }
            else
            {
                i++;
            }
        }
    }
    /// <summary>
    /// Takes the top of each row, plus the bottom of the row whose IsLastRow is set. The values are
    /// kept in row order without SortAndMerge.
    /// </summary>
    private System.Collections.Generic.List<double> GetRowBounds( ZenbeMex.Tables.Table table )
    {
        System.Collections.Generic.List<double> bounds = new System.Collections.Generic.List<double>();
        foreach (ZenbeMex.Node node in table.Rows)
        {
            ZenbeMex.Tables.Row row = node as ZenbeMex.Tables.Row;
            if ( row == null )
            {
                continue;
            }
            GalnoRas.Parser.Data.Rectangle rect = this.GetRowRectangle( row );
            bounds.Add( rect.Top );
            if ( row.IsLastRow )
            {
                bounds.Add( rect.Bottom );
            }
        }
        return bounds;
    }
    /// <summary>
    /// Collects each cell's left edge and the right edge of each row's last cell, then sorts and
    /// merges them, so an edge shared across rows becomes one bound.
    /// </summary>
    private System.Collections.Generic.List<double> GetColumnBounds( ZenbeMex.Tables.Table table )
    {
        System.Collections.Generic.List<double> bounds = new System.Collections.Generic.List<double>();
        foreach (ZenbeMex.Node rowNode in table.Rows)
        {
            ZenbeMex.Tables.Row row = rowNode as ZenbeMex.Tables.Row;
            if ( row == null )
            {
                continue;
            }
            foreach (ZenbeMex.Node cellNode in row.Cells)
            {
                ZenbeMex.Tables.Cell cell = cellNode as ZenbeMex.Tables.Cell;
                if ( cell != null )
                {
                    GalnoRas.Parser.Data.Rectangle rect = this.GetCellRectangle( cell );
                    bounds.Add( rect.Left );
                    if ( cell.IsLastCell )
                    {
                        bounds.Add( rect.Right );
                    }
                }
            }
        }
        SortAndMerge( bounds );
        return bounds;
    }
    private GalnoRas.Parser.Data.Rectangle GetRowRectangle( ZenbeMex.Tables.Row row )
    {
        // Each lookup moves the shared layoutEnumerator, so after a call its Current is the entity
        // that was looked up last.
        layoutEnumerator.Current = layoutCollector.GetEntity( row );
        return DocumentFactory.ToRectangle( this.layoutEnumerator.Rectangle );
    }
    private GalnoRas.Parser.Data.Rectangle GetCellRectangle( ZenbeMex.Tables.Cell cell )
    {
        // A cell's rectangle is taken from the parent of its first paragraph's layout entity.
        layoutEnumerator.Current = layoutCollector.GetEntity( cell.FirstParagraph );
        this.layoutEnumerator.MoveParent();
        return DocumentFactory.ToRectangle( this.layoutEnumerator.Rectangle );
    }
}

internal static class EmptyArray<T0>
{
    /// <summary>
    /// As a static field of a generic class, one zero-length array exists per element type and is
    /// shared by all callers.
    /// </summary>
    public static readonly T0[] Empty = new T0[ 0 ];
}

internal sealed class EmbeddedObjectContainer : System.IDisposable, IContainerReader
{
    private Aspose.Slides.Presentation presentation;
    private System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem> items;
    private System.Collections.Generic.Dictionary<string, Aspose.Slides.IOleObjectFrame> frames;
    private ByteCounter root;
    /// <summary>
    /// Items are collected in the constructor, so GetItems reflects the slides as they were at
    /// construction.
    /// </summary>
    public EmbeddedObjectContainer( Aspose.Slides.Presentation presentation, ByteCounter root )
    {
        this.presentation = presentation;
        this.SetRoot( root );
        this.CollectItems();
    }
    public System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem> GetItems()
    {
        return items;
    }
    public ByteCounter GetRoot()
    {
        return root;
    }
    private void SetRoot( ByteCounter value )
    {
        root = value;
    }
    /// <summary>
    /// Only clears the reference; the presentation object itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
        if ( presentation != null )
        {
            presentation = null;
        }
    }
    /// <summary>
    /// Returns a new MemoryStream holding a copy of the embedded bytes, rewound to 0. A name not
    /// found in frames returns null.
    /// </summary>
    public System.IO.Stream OpenItem( GalnoRas.Parser.Data.ContainerItem item )
    {
        if ( frames.ContainsKey( item.Name ) )
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            byte[] data = frames[ item.Name ].EmbeddedData.EmbeddedFileData;
            stream.Write( data, 0, data.Length );
            stream.Position = 0;
            return stream;
        }
        return null;
    }
    private void CollectItems()
    {
        items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>();
        frames = new System.Collections.Generic.Dictionary<string, Aspose.Slides.IOleObjectFrame>();
        foreach (Aspose.Slides.ISlide slide in presentation.Slides)
        {
            foreach (Aspose.Slides.IShape shape in slide.Shapes)
            {
                Aspose.Slides.IOleObjectFrame frame = shape as Aspose.Slides.IOleObjectFrame;
                // Only embedded OLE objects become items; linked ones are skipped.
                if ( frame != null && !frame.IsObjectLink )
                {
                    string fileName = frame.EmbeddedFileName;
                    // Without an embedded file name, a name is formatted from the shape name and
                    // the embedded extension. Otherwise the separators are normalized and the
                    // directory part is dropped.
                    if ( string.IsNullOrEmpty( fileName ) )
                    {
                        fileName = string.Format( ResourceStrings.GetString( 844078439 ), shape.Name, frame.EmbeddedData.EmbeddedFileExtension );
                    }
                    else
                    {
                        fileName = DocumentUtilities.NormalizeSeparators( fileName );
                        fileName = System.IO.Path.GetFileName( fileName );
                    }
                    // Names are unique across all slides. Counter 0 keeps the plain name, and each
                    // clash retries with the formatted counter inserted before the extension. Two
                    // objects named data.bin become data.bin and then data.bin with 1 added before
                    // the extension.
                    int counter = 0;
                    string extension = System.IO.Path.GetExtension( fileName );
                    fileName = System.IO.Path.GetFileNameWithoutExtension( fileName );
                    string uniqueName;
                    do
                    {
                        uniqueName = fileName + ( counter == 0 ? string.Empty : string.Format( ResourceStrings.GetString( 844078442 ), counter ) ) + extension;
                        counter++;
                    }
                    while ( frames.ContainsKey( uniqueName ) );
                    // The frame is stored under the same unique name as the item, so OpenItem can
                    // find it. Items have size 0 and no metadata.
                    items.Add( new GalnoRas.Parser.Data.ContainerItem( this, uniqueName, 0, (System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.MetadataItem>)null ) );
                    frames[ uniqueName ] = frame;
                }
            }
        }
    }
}

internal sealed class DualCipher
{
    internal BigNumber2 Primary;
    internal BigNumber2 Secondary;
    public DualCipher( byte[] primary, byte[] secondary )
    {
        Primary = new BigNumber2( primary );
        Secondary = new BigNumber2( secondary );
    }
    public byte[] Process( byte[] data )
    {
        // Computes data raised to Secondary modulo Primary. Both temporary numbers are cleared
        // once the result bytes have been taken.
        BigNumber2 input = new BigNumber2( data );
        BigNumber2 output = input.ModPow( Secondary, Primary );
        byte[] result = output.ToByteArray();
        input.Clear();
        output.Clear();
        return result;
    }
    public BigNumber2 GetPrimary()
    {
        return Primary;
    }
    public BigNumber2 GetSecondary()
    {
        return Secondary;
    }
}

internal sealed class RarArchiveContainer : ContainerReader
{
    private Aspose.Zip.Rar.RarArchive archive;
    private readonly string password;
    private readonly System.Collections.Generic.Dictionary<string, Aspose.Zip.Rar.RarArchiveEntry> entries;
    public RarArchiveContainer( System.IO.Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions, ByteCounter root ) : base( root )
    {
        // A null LoadOptions leaves the password null.
        password = loadOptions == null ? null : loadOptions.Password;
        entries = new System.Collections.Generic.Dictionary<string, Aspose.Zip.Rar.RarArchiveEntry>();
        // The stream is rewound so the archive is read from its first byte.
        stream.Position = 0;
        archive = new Aspose.Zip.Rar.RarArchive( StreamHelpers.NormalizeStream( stream ) );
        Singleton<Utf8Encoder>.GetInstance().CompareEncoded<Aspose.Zip.Rar.RarArchive>( archive, true, string.Empty );
    }
    /// <summary>
    /// Checks only the first entry. An empty archive, or an IOException while opening, gives false;
    /// other exceptions propagate.
    /// </summary>
    public static bool IsEncryptedRar( System.IO.Stream stream )
    {
        try
        {
            stream.Position = 0;
            using ( Aspose.Zip.Rar.RarArchive rarArchive = new Aspose.Zip.Rar.RarArchive( StreamHelpers.NormalizeStream( stream ) ) )
            {
                if ( rarArchive.Entries.Count == 0 )
                {
                    return false;
                }
                return rarArchive.Entries[ 0 ] is Aspose.Zip.Rar.RarArchiveEntryEncrypted;
            }
        }
        catch ( System.IO.IOException )
        {
            return false;
        }
    }
    protected override void Release( bool disposing )
    {
        // Nulling the archive after disposing it turns a repeated Release call into a no-op.
        if ( disposing && archive != null )
        {
            archive.Dispose();
            archive = null;
        }
    }
    protected override System.Collections.Generic.IList<GalnoRas.Parser.Data.ContainerItem> LoadItems()
    {
        System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem> items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>();
        // Clearing first means a repeated LoadItems rebuilds the lookup without keeping old
        // entries.
        entries.Clear();
        foreach (Aspose.Zip.Rar.RarArchiveEntry entry in archive.Entries)
        {
            if ( entry.IsDirectory )
            {
                continue;
            }
            System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem> metadata = new System.Collections.Generic.List<GalnoRas.Parser.Data.MetadataItem>();
            // The modification time is added only when its date differs from DateTime.MinValue,
            // and it is formatted with the current culture.
            if ( entry.ModificationTime.Date != System.DateTime.MinValue )
            {
                metadata.Add( new GalnoRas.Parser.Data.MetadataItem( ResourceStrings.GetString( 844097817 ), entry.ModificationTime.ToString( System.Globalization.CultureInfo.CurrentCulture ) ) );
            }
            // UncompressedSize is unsigned, so values above long.MaxValue are clamped instead of
            // being cast to a negative long.
            GalnoRas.Parser.Data.ContainerItem item = new GalnoRas.Parser.Data.ContainerItem( this, entry.Name, (long)System.Math.Min( 9223372036854775807ul, entry.UncompressedSize ), metadata );
            items.Add( item );
            // Keys are the invariant upper-cased FilePath, so lookups ignore case. Of two entries
            // that differ only in case, the dictionary keeps the later one, while both stay in the
            // item list.
            string key = item.FilePath.ToUpperInvariant();
            entries[ key ] = entry;
        }
        // The list is wrapped as read-only, so callers cannot change it.
        return new System.Collections.ObjectModel.ReadOnlyCollection<GalnoRas.Parser.Data.ContainerItem>( items );
    }
}
