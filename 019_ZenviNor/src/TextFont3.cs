/*
 * Holds a compact font program: name, title and version strings, default and per-font image
 * resources, and glyph data. Glyphs are reached by index or by glyph name through GlyphNameTable.
 * Render picks the resource set, then connects a record reader and an opcode interpreter to the
 * glyph's byte range in order to build a DrawingModel. MeasureText and GetGlyphWidth use the
 * advance that rendering gives back. The start and end dictionaries are created lazily under their
 * own locks.
 */
using System.Collections;

/// <summary>
/// Compact font program with its glyph resources.
/// </summary>
internal class TextFont3 : CadDocument
{
	private string title;
	private string curVersion;
	private string name;
	private ImageResources defaultResources;
	/// <summary>
	/// Per-font resource sets. When present, the font index of a glyph chooses one of them in place
	/// of the default set.
	/// </summary>
	private ImageResources[] subResources;
	private FontStyle2 style;
	private PaletteEntryProvider paletteEntries;
	private DocumentComponents components;
	private GlyphNameTable glyphNames;
	private FontProgram program;
	private SpellingDictionary startPoint;
	private SpellingDictionary endPoint;
	private ArrayList others;
	private object startLock = new object();
	private object endLock = new object();

	internal TextFont3( FontProgram program )
	{
		this.paletteEntries	= new PaletteEntryProvider( this );
		this.components		= new DocumentComponents();
		this.glyphNames		= new GlyphNameTable( this );
		this.program		= program;
		this.style			= 0;
		this.others			= new ArrayList();
	}

	internal DocumentComponents GetComponents() { return components; }

	internal ImageResources[] GetSubResources() { return subResources; }
	internal void SetSubResources( ImageResources[] resources )
	{
		this.subResources = resources;
	}

	internal ImageResources GetDefaultResources() { return defaultResources; }
	internal void SetDefaultResources( ImageResources resources )
	{
		this.defaultResources = resources;
	}

	internal ArrayList GetOthers() { return others; }

	public override FontFileType GetStyle()
	{
		return FontFileType.CFF;
	}

	/// <summary>
	/// Retrieve the current version string.
	/// </summary>
	public override string GetDescription() { return curVersion; }
	public override void SetVersion( string version )
	{
		this.curVersion = version;
	}

	/// <summary>
	/// Retrieve the title the font uses for itself.
	/// </summary>
	public override string GetTitle() { return title; }
	public override void SetCaption( string caption )
	{
		this.title = caption;
	}

	/// <summary>
	/// Double-checked lazy creation under startLock, seeded with the title or an empty string when
	/// the title is null.
	/// </summary>
	public override SpellingDictionary GetStartPoint()
	{
		if( this.startPoint == (string)null )
		{
			lock( this.startLock )
			{
				if( this.startPoint == (string)null )
				{
					this.startPoint = new SpellingDictionary( this.GetTitle() != null ? this.GetTitle() : string.Empty );
				}
			}
		}

		return this.startPoint;
	}

	public override void SetBounds( SpellingDictionary value )
	{
		this.startPoint = value;
	}

	public override SpellingDictionary GetEndPoint()
	{
		if( this.endPoint == (string)null )
		{
			lock( this.endLock )
			{
				if( this.endPoint == (string)null )
				{
					this.endPoint = new SpellingDictionary( this.GetTitle() != null ? this.GetTitle() : string.Empty );
				}
			}
		}

		return this.endPoint;
	}

	public override void SetOrigin( SpellingDictionary value )
	{
		this.endPoint = value;
	}

	public override string GetName() { return name; }
	/// <summary>
	/// Setting the name also recomputes the style flags from it.
	/// </summary>
	public override void SetName( string name )
	{
		this.name = name;
		this.style = ParseStyle( this.name );
	}

	public override FontStyle2 GetTemplate() { return style; }

	public bool IsBold()
	{
		return this.GetDefaultResources().Colors.IsBold;
	}

	public override int GetCount()
	{
		return this.GetComponents().GetViews().GetCount();
	}

	public override IGeometryMath GetBounds() { return paletteEntries; }

	public override IEntryTable GetPalette() { return glyphNames; }

	public override LayerSet GetLayers()
	{
		return LayerSet.Outline;
	}

	public override FontProgram GetSettings() { return program; }

	public override ISurfaceSource GetResources()
	{
		return new ElementWrapper2( this );
	}

	/// <summary>
	/// Integer keys render by glyph index and string tokens by glyph name. Any other key throws
	/// UnsupportedKeyException.
	/// </summary>
	public override DrawingModel Render( EquatableKey key, TransformSettings settings )
	{
		if( key is IntegerKey integerKey )
			return this.Render( integerKey.GetValue() );

		if( key is StringToken token )
			return this.Render( token.GetValue() );

		throw new UnsupportedKeyException( ResourceStrings2.GetString( -923718638 ) );
	}

	public DrawingModel Render( string glyphName )
	{
		int index = this.FindGlyphIndex( glyphName );
		if( index != -1 )
			return this.Render( index );

		return null;
	}

	/// <summary>
	/// Goes from name, to name-table slot, to an entry copy holding the glyph index. Returns -1
	/// when the palette is not a GlyphNameTable or the name is unknown.
	/// </summary>
	internal int FindGlyphIndex( string glyphName )
	{
		GlyphNameTable table = this.GetPalette() as GlyphNameTable;
		if( table == null )
			return -1;

		IntMap names = table.GetNameIndex();
		if( !names.ContainsKey( glyphName ) )
			return -1;

		return ((IntegerKey)this.GetPalette().GetEntryCopy( (ushort)names[ glyphName ] )).GetValue();
	}

	public DrawingModel Render( int index )
	{
		ImageResources resources = this.GetDefaultResources();
		// A font index past the end of the array leaves the default resources in use.
		if( this.subResources != null && this.subResources.Length != 0 )
		{
			byte fontIndex = this.GetComponents().GetTextStyles().GetFontIndex( index );
			if( fontIndex < this.subResources.Length )
				resources = this.subResources[ fontIndex ];
		}

		double width = resources.Paths.NominalWidth;
		int start, end;
		this.components.GetViews().GetRange( index, out start, out end );
		RecordReaderFactory reader = new RecordReaderFactory( this.GetDefaultResources().Colors.Data );
		DrawingModel model = new DrawingModel();
		OpcodeInterpreter interpreter = new OpcodeInterpreter( reader, this, resources, model );
		// The reader gets its owner before it is given the glyph's start to end slice of the view
		// data as its root buffer.
		reader.SetOwner( interpreter );
		// The page's X offset starts at the nominal width of the chosen resources.
		interpreter.GetPage().SetOffsetX( width );
		reader.SetRoot( new SegmentedBuffer( this.components.GetViews().GetData(), start, end ) );
		return model;
	}

	/// <summary>
	/// Returns one IntegerKey for each index from 0 to GetCount minus 1.
	/// </summary>
	public override EquatableKey[] GetItems()
	{
		EquatableKey[] keys = new EquatableKey[ this.components.GetViews().GetCount() ];
		for( int n = 0; n < this.components.GetViews().GetCount(); n++ )
		{
			keys[ n ] = new IntegerKey( n );
		}

		return keys;
	}

	public override double MeasureText( string text, double size, TransformSettings settings )
	{
		double width = 0d;
		IntMap names = ((GlyphNameTable)this.GetPalette()).GetNameMap();
		// For each character, the candidate glyph names are tried in order, and only the first
		// that exists and renders adds its X offset. Characters with no match add nothing.
		for( int n = 0; n < text.Length; n++ )
		{
			int count = NameClassifier.GetInstance().GetNameCount( text[ n ] );
			for( int i = 0; i < count; i++ )
			{
				string glyphName = NameClassifier.GetInstance().GetName( text[ n ], i );
				if( names.ContainsKey( glyphName ) )
				{
					DrawingModel glyph = this.Render( new IntegerKey( names[ glyphName ] ), settings );
					if( glyph != null )
					{
						width += glyph.GetOffsetX();
						break;
					}
				}
			}
		}

		// The summed widths are scaled by size/1000. For example, advances of 500 and 250 at size
		// 12 give 750 * 12 / 1000 = 9.
		return width * size / 1000d;
	}

	private static FontStyle2 ParseStyle( string fontName )
	{
		// The name is lower-cased before two substring checks that add Italic and Bold. With
		// neither flag set, the result is Regular.
		FontStyle2 result = 0;
		if( fontName != null )
		{
			string lower = fontName.ToLower();
			if( lower.IndexOf( ResourceStrings2.GetString( -923398787 ) ) != -1 )
				result |= FontStyle2.Italic;

			if( lower.IndexOf( ResourceStrings2.GetString( -923398808 ) ) != -1 )
				result |= FontStyle2.Bold;
		}

		if( result == 0 )
			result = FontStyle2.Regular;

		return result;
	}

	public ushort[] GetGlyphCodes()
	{
		return this.components.GetPlotStyles().GetCodes();
	}

	/// <summary>
	/// Returns -1 for an index outside the glyph id table. Otherwise the index is mapped to a glyph
	/// id, which is rendered to read its X offset.
	/// </summary>
	public double GetGlyphWidth( int index )
	{
		if( index < 0 || this.components.GetPlotStyles().GetGlyphIds().Length <= index )
			return -1d;

		return this.Render( (int)this.components.GetPlotStyles().GetGlyphIds()[ index ] ).GetOffsetX();
	}
}
