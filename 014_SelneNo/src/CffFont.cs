/*
 * Represents a CFF font built around a primary ContainerRef with optional sub-fonts, and exposes
 * its names, flags, code maps and glyph outlines. A glyph is requested either by index or by name.
 * Names resolve through the CharMapTable to an index, and GetGlyphByIndex then picks the sub-font,
 * reads that glyph's byte range from cjsm and replays it through a CommandHandler into a new
 * CachedPage. The two LocaleNameMap fields are built lazily under separate locks unless they were
 * set beforehand. Most getters simply return fields filled through the internal setters.
 */
using System.Collections.Generic;
using SelneNo;

internal class CffFont : DocumentBase
{
    private string familyName;
    private string caption;
    private string title;
    private ContainerRef primaryFont;
    private ContainerRef[] subFonts;
    private FontMetrics3 flags;
    private CmapTable2 codeMap;
    private ShapeBounds shapeBounds;
    private CharMapTable charMap;
    private FontFile source;
    private LocaleNameMap primaryNames;
    private LocaleNameMap secondaryNames;
    private List<int> glyphCodes;
    /// <summary>
    /// Each name map has its own lock, so the two maps can be initialised independently without
    /// blocking each other.
    /// </summary>
    private object primaryLock = new object();
    private object secondaryLock = new object();

    /// <summary>
    /// Only the code map, char map, bounds cache, glyph-code list and source are set here. Names,
    /// fonts and the title stay null until their setters run.
    /// </summary>
    internal CffFont( FontFile fontFile )
    {
        codeMap = new CmapTable2( this );
        shapeBounds = new ShapeBounds();
        charMap = new CharMapTable( this );
        source = fontFile;
        flags = default( FontMetrics3 );
        glyphCodes = new List<int>();
    }

    internal ShapeBounds GetCache()
    {
        return shapeBounds;
    }

    internal ContainerRef[] GetSubFonts()
    {
        return subFonts;
    }

    internal void SetSubFonts( ContainerRef[] fonts )
    {
        subFonts = fonts;
    }

    internal ContainerRef GetPrimaryFont()
    {
        return primaryFont;
    }

    internal void SetPrimaryFont( ContainerRef font )
    {
        primaryFont = font;
    }

    internal List<int> GetGlyphCodes()
    {
        return glyphCodes;
    }

    public override FontFormat GetIdentity()
    {
        return FontFormat.CFF;
    }

    public override string GetCaption()
    {
        return caption;
    }

    /// <summary>
    /// The naming is crossed: SetTitle2 feeds GetCaption, SetName feeds GetDescription, and
    /// SetFileName feeds GetTitle.
    /// </summary>
    internal void SetTitle2( string value )
    {
        caption = value;
    }

    public override string GetDescription()
    {
        return familyName;
    }

    internal void SetName( string value )
    {
        familyName = value;
    }

    /// <summary>
    /// Uses double-checked locking. The unlocked null test skips the lock once the map exists, and
    /// the second test inside the lock stops two threads from both creating one. The default map is
    /// built from GetDescription, or from an empty string when no name was set.
    /// </summary>
    public override LocaleNameMap __n1eeada5e24a5cc62dcdd53eb()
    {
        if ( primaryNames == null )
        {
            object syncRoot = primaryLock;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( syncRoot, ref lockTaken );
                if ( primaryNames == null )
                {
                    primaryNames = new LocaleNameMap( GetDescription() ?? System.String.Empty );
                }
            }
            finally
            {
                if ( lockTaken )
                {
                    System.Threading.Monitor.Exit( syncRoot );
                }
            }
        }

        return primaryNames;
    }

    /// <summary>
    /// Assigns without taking the lock, so a map set here replaces any lazily built one and is
    /// returned by later calls.
    /// </summary>
    internal override void SetPrimary( LocaleNameMap names )
    {
        primaryNames = names;
    }

    public override LocaleNameMap GetSecondary()
    {
        if ( secondaryNames == null )
        {
            object syncRoot = secondaryLock;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( syncRoot, ref lockTaken );
                if ( secondaryNames == null )
                {
                    secondaryNames = new LocaleNameMap( GetDescription() ?? System.String.Empty );
                }
            }
            finally
            {
                if ( lockTaken )
                {
                    System.Threading.Monitor.Exit( syncRoot );
                }
            }
        }

        return secondaryNames;
    }

    internal override void SetSecondary( LocaleNameMap names )
    {
        secondaryNames = names;
    }

    public override string GetTitle()
    {
        return title;
    }

    /// <summary>
    /// Flags are recomputed from the new title on every call, which keeps GetFlags in step with
    /// GetTitle.
    /// </summary>
    internal void SetFileName( string value )
    {
        title = value;
        flags = DocumentBase.ParseFlags( title );
    }

    public override FontMetrics3 GetFlags()
    {
        return flags;
    }

    public bool IsValid()
    {
        var valid = GetPrimaryFont().cjsh().chgc();
        return valid;
    }

    public override int GetRevision()
    {
        var revision = GetPrimaryFont().cjsm().bpii();
        return revision;
    }

    public override ICodeMap GetMode()
    {
        return codeMap;
    }

    public override CharMap GetTextEncoding()
    {
        return charMap;
    }

    public override FontKind GetRootEntry()
    {
        return FontKind.Identity;
    }

    public override FontFile GetSource()
    {
        return source;
    }

    internal override IFontContext GetBridge()
    {
        WrappedNodeProxy proxy = new WrappedNodeProxy( this );
        return proxy;
    }

    /// <summary>
    /// A PackedColor glyph is looked up by its numeric value and a StringKey by its name. Any other
    /// glyph type throws FontFormatException2.
    /// </summary>
    public override CachedPage GetEntryStream( GlyphBase glyph )
    {
        PackedColor packed = glyph as PackedColor;
        if ( packed != null )
        {
            return GetGlyphByIndex( packed.GetValue() );
        }

        StringKey key = glyph as StringKey;
        if ( key != null )
        {
            return GetGlyphByName( key.GetValue() );
        }

        throw new FontFormatException2( StringDecoder.DecodeString( 312646576 ) );
    }

    public CachedPage GetGlyphByName( string name )
    {
        int index = FindGlyphIndex( name );
        if ( index != -1 )
        {
            return GetGlyphByIndex( ( uint )index );
        }

        return null;
    }

    /// <summary>
    /// Returns -1 when the text encoding is not a CharMapTable or the name is absent. Otherwise the
    /// mapped code is cast to ushort, turned into a PackedColor, and that glyph's value is
    /// returned.
    /// </summary>
    internal int FindGlyphIndex( string name )
    {
        CharMapTable table = GetTextEncoding() as CharMapTable;
        if ( table != null )
        {
            Aspose.Font.NameToCodeMap map = table.basx();
            if ( map.ContainsKey( name ) )
            {
                PackedColor glyph = ( PackedColor )GetTextEncoding().__ncbca34adb3805ad711a66f79( ( ushort )map[ name ] );
                return ( int )glyph.GetValue();
            }
        }

        return -1;
    }

    /// <summary>
    /// Without sub-fonts every glyph comes from the primary font. The page is filled by running the
    /// glyph's bytes through the handler, and each call renders a new page.
    /// </summary>
    public CachedPage GetGlyphByIndex( uint index )
    {
        ContainerRef font = GetPrimaryFont();
        if ( subFonts != null )
        {
            if ( subFonts.Length != 0 )
            {
                // The selector byte picks a sub-font. An out-of-range value leaves the primary
                // font in use rather than throwing.
                byte subFontIndex = GetPrimaryFont().cjst().crff( ( int )index );
                if ( subFontIndex < subFonts.Length )
                {
                    font = subFonts[ ( int )subFontIndex ];
                }
            }
        }

        double scale = FontScale.bpdo( font );
        Corner charStrings = font.cjsm();
        charStrings.bpir( ( int )index, out var offset, out var length );
        CommandHandler handler = new CommandHandler( font.cjsh().chha() );
        var page = new CachedPage();
        GlyphRenderer renderer = new GlyphRenderer( handler, this, font, page );
        // The renderer must be attached and given the scale before Apply, because Apply drives the
        // drawing into the page.
        handler.SetPendingTask( renderer );
        renderer.crlo().cokw( scale );
        handler.Apply( new ByteSegmentCursor( charStrings.bpio(), offset, length ) );
        Diagnostics4.bplx( 1 );
        return page;
    }

    /// <summary>
    /// Produces one PackedColor per glyph, numbered in order from 0 up to the cjsm().bpii() count
    /// minus one.
    /// </summary>
    public override GlyphBase[] __nb8111e8ac693217becb54bdc()
    {
        GlyphBase[] glyphs = new GlyphBase[ GetPrimaryFont().cjsm().bpii() ];
        int position = 0;
        for ( int i = 0; i < GetPrimaryFont().cjsm().bpii(); i++ )
        {
            glyphs[ position ] = new PackedColor( ( uint )i );
            position++;
        }

        return glyphs;
    }

    /// <summary>
    /// Only FontFormat.CFF is accepted; any other format throws FontNotSupportedException before
    /// the builder is fetched.
    /// </summary>
    public override DocumentBase Rebind( FontFormat format )
    {
        if ( format != FontFormat.CFF )
        {
            throw new FontNotSupportedException();
        }

        IDocumentBuilder builder = ( IDocumentBuilder )ServiceLocator.GetInstance().GetThirdProvider();
        FontFile5 result = builder.BuildEntry( this ).__n6a3318471154559f7cab0280();
        return result;
    }

    internal ushort[] GetGlyphIds()
    {
        var ids = GetPrimaryFont().cjsq().cpwk();
        return ids;
    }

    /// <summary>
    /// An index outside the cjsq().cpwm() array returns -1. Otherwise the mapped glyph id is
    /// rendered in full and the page's cokv value is returned.
    /// </summary>
    internal double GetAdvanceWidth( int index )
    {
        if ( index < 0 || GetPrimaryFont().cjsq().cpwm().Length <= index )
        {
            return -1;
        }

        CachedPage page = GetGlyphByIndex( GetPrimaryFont().cjsq().cpwm()[ index ] );
        return page.cokv();
    }
}
