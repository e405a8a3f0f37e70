/*
 * Collects the fonts a document uses so they can be embedded, and holds several small helper types
 * for layout, archive parts, signatures, unit conversion and transparency. FontCollector walks the
 * document as a visitor and passes each piece of visible text, with its font, to a style writer.
 * The writer was given the collector as its listener, so the text comes back through the listener
 * callbacks into AddFont. AddFont resolves the font and records the characters in a builder per
 * style and name. The static entry points then turn those builders into a FontInfoCollection.
 * DocumentSignature wraps a signed item and offers boolean checks and throwing checks over the
 * same verification steps.
 */
using ZenbeMex;
using ZenbeMex.Fonts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using Font = ZenbeMex.Font;


/// <summary>
/// Only the static entry points construct it, because the constructor is private. Each run of
/// Accept needs a fresh instance, since the builders and includeDepth pile up in its fields.
/// VisitDocumentStart has to run before any text arrives, because it creates the writer and sets
/// fontSource and warningCallback, and AddFont reads them.
/// </summary>
internal sealed class FontCollector : DocumentVisitor, IFontUsageListener{

	/// <summary>
	/// A request to subset is stored inverted, as embedWholeFonts, and GetOrAddBuilder reads that
	/// form.
	/// </summary>
	private FontCollector(bool subsetFonts, bool embedSystemFonts, bool allowRestrictedFonts)
	{
		this.embedWholeFonts = !subsetFonts;
		this.embedSystemFonts = embedSystemFonts;
		this.allowRestrictedFonts = allowRestrictedFonts;
	}

	public override VisitorAction VisitDocumentStart(Document doc)
	{
		// The writer gets this collector as its listener, so the text passed to AddText below
		// comes back through the IFontUsageListener methods and reaches AddFont.
		this.writer = new CssStyleWriter(this, doc.CompatibilityOptions, TraversalMode.Fonts);
		this.fontSource = doc.GetFontSource();
		this.warningCallback = doc.WarningCallback;
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSectionStart(Section section)
	{
		// Line numbers have no text of their own in the document, so a fixed string in the
		// LineNumber style's font is fed in for them. If that style is missing, nothing is added.
		if (FontCollector.IsLineNumberingSection(section))
		{
			Style style = section.Document.Styles.GetByIdentifier(StyleIdentifier.LineNumber, false);
			if (style != null)
			{
				this.writer.AddText(StringTable.Get(1246830854), style.Font);
			}
		}
		return VisitorAction.Continue;
	}

    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// A list label is generated text rather than a Run, so its string and font have to be fed
		// in here, or its glyphs would be left out of a subset.
		if (paragraph.IsListItem())
		{
			this.writer.AddText(paragraph.ListLabel.GetLabelString(), paragraph.ListLabel.Font);
		}
		return VisitorAction.Continue;
	}

    public override VisitorAction VisitRun(Run run)
	{
		// Empty runs are skipped so they create no builder for a font that draws nothing.
		if (run.Text.Length != 0)
		{
			this.writer.AddText(run.Text, run.Font);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// includeDepth counts open INCLUDE and INCLUDETEXT fields. While it is above zero, any font
	/// used is embedded whole, because included content can change later. The matching decrement in
	/// VisitFieldEnd keeps the count balanced for nested fields.
	/// </summary>
	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		if (fieldStart.FieldType == FieldType.FieldIncludeText || fieldStart.FieldType == FieldType.FieldInclude)
		{
			this.includeDepth++;
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		if (fieldEnd.FieldType == FieldType.FieldIncludeText || fieldEnd.FieldType == FieldType.FieldInclude)
		{
			this.includeDepth--;
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Starts from a copy of the document's FontInfos, so the document's own collection is not
	/// changed. It adds the fonts found by a traversal. When fonts are not subset, it then fills in
	/// the Regular style for any entry that has no embedded data for it.
	/// </summary>
	internal static FontInfoCollection CollectFontInfos(DocumentBase doc, bool subsetFonts, bool embedSystemFonts, bool allowRestrictedFonts)
	{
		FontInfoCollection collected = FontCollector.CollectUsedFonts(doc, subsetFonts, embedSystemFonts, allowRestrictedFonts);
		FontInfoCollection fontInfoCollection = doc.FontInfos.CreateCopy();
		fontInfoCollection.AddRange(collected);
		if (!subsetFonts)
		{
			FontCollector.EmbedMissingStyles(fontInfoCollection, doc, FontStyle.Regular, embedSystemFonts, allowRestrictedFonts);
		}
		return fontInfoCollection;
	}

	/// <summary>
	/// Runs one full traversal. It then turns every builder that was recorded, one per style and
	/// name key, into a FontInfo.
	/// </summary>
	private static FontInfoCollection CollectUsedFonts(DocumentBase doc, bool subsetFonts, bool embedSystemFonts, bool allowRestrictedFonts)
	{
		FontCollector collector = new FontCollector(subsetFonts, embedSystemFonts, allowRestrictedFonts);
		doc.Accept(collector);
		FontInfoCollection fontInfoCollection = new FontInfoCollection();
		IEnumerator enumerator = collector.GetFonts().Values().GetEnumerator();
		while (enumerator.MoveNext())
		{
			Builder builder = (Builder)enumerator.Current;
			FontInfo fontInfo = FontCollector.CreateFontInfo(doc, builder, subsetFonts);
			fontInfoCollection.Add(fontInfo);
		}
		return fontInfoCollection;
	}

	/// <summary>
	/// If the document already knows the font, the clone keeps its metadata and drops its
	/// embedding. Existing embedded data for the builder's style is reused only when it is not a
	/// subset and a whole font is wanted, either because subsetting is off or because the builder
	/// is full. In every other case the builder itself is embedded.
	/// </summary>
	private static FontInfo CreateFontInfo(DocumentBase doc, Builder builder, bool subsetFonts)
	{
		FontInfo fontInfo = doc.FontInfos[builder.GetFontName()];
		FontInfo result;
		if (fontInfo != null)
		{
			result = fontInfo.CloneInfo();
			result.ClearEmbedding();
			if (!subsetFonts || builder.IsFullFont())
			{
				EmbeddedFontData embedded = fontInfo.GetEmbeddedFont(builder.GetStyle());
				if (embedded != null && !embedded.GetSubsetFlag())
				{
					result.EmbedFont(embedded);
					return result;
				}
			}
		}
		else
		{
			result = new FontInfo(builder.GetFontName());
		}
		result.EmbedFont(builder);
		return result;
	}

	/// <summary>
	/// This mutates the document's own collection in two cases. When embedding is on but subsetting
	/// is off, the collected fonts are added straight to doc.FontInfos. When embedding is off, the
	/// embedded fonts are cleared from doc.FontInfos. A copy is made only when subset fonts are
	/// saved.
	/// </summary>
	internal static FontInfoCollection GetFontInfos(DocumentBase doc, bool allowRestrictedFonts)
	{
		DocumentSettings settings = doc.GetSettings();
		FontInfoCollection fontInfoCollection = doc.FontInfos;
		if (settings.EmbedTrueTypeFonts)
		{
			if (settings.SaveSubsetFonts)
			{
				fontInfoCollection = doc.FontInfos.CreateCopy();
			}
			FontInfoCollection fontInfoCollection2 = FontCollector.CollectUsedFonts(doc, settings.SaveSubsetFonts, settings.EmbedSystemFonts, allowRestrictedFonts);
			fontInfoCollection.AddRange(fontInfoCollection2);
		}
		else
		{
			fontInfoCollection.ClearEmbeddedFonts();
			// Asking for system fonts or subsets makes no sense while TrueType embedding is off,
			// so a warning is raised. If there is no callback, the warning is dropped silently.
			if (settings.EmbedSystemFonts || settings.SaveSubsetFonts)
			{
				FontCollector.Warn(doc.WarningCallback, StringTable.Get(1246830837));
			}
		}
		return fontInfoCollection;
	}

	/// <summary>
	/// Entries that already have data for the style are left alone. System fonts are skipped unless
	/// embedSystemFonts is set. Embedded data already in the document is preferred over resolving
	/// the font again.
	/// </summary>
	private static void EmbedMissingStyles(FontInfoCollection fonts, DocumentBase doc, FontStyle style, bool embedSystemFonts, bool allowRestrictedFonts)
	{
		IEnumerator enumerator = fonts.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FontInfo fontInfo = (FontInfo)enumerator.Current;
			if (!fontInfo.HasEmbeddedFont(style))
			{
				if (!(!embedSystemFonts && CharEscaper.IsSystemFont(fontInfo.Name)))
				{
					FontInfo fontInfo2 = doc.FontInfos[fontInfo.Name];
					if (fontInfo2 != null && fontInfo2.HasEmbeddedFont(style))
					{
						fontInfo.EmbedFont(fontInfo2);
					}
					else
					{
						TextRunProperties properties = FontCollector.ResolveFont(fontInfo.Name, style, (IFontResolver)doc.GetFontSource(), allowRestrictedFonts);
						// The system-font test is repeated on the resolved title, because fallback
						// can resolve a name that is not a system font to a font that is.
						if (properties != null && (embedSystemFonts || !CharEscaper.IsSystemFont(properties.GetTitle())))
						{
							// A resolved font larger than 4194304, measured by its owner node's
							// size, is not embedded. It produces a warning that carries the title
							// and the limit.
							if (properties.GetOwnerNode().GetSize() <= 4194304)
							{
								fontInfo.EmbedFont(properties);
							}
							else
							{
								string message = string.Format(StringTable.Get(1246830673), properties.GetTitle(), 4194304);
								FontCollector.Warn(doc.WarningCallback, message);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The name and style are chosen per script class, so the same Font can add characters to
	/// different builders for ASCII and for other text.
	/// </summary>
	private void AddFont(Font font, string text, ScriptClass script)
	{
		string fontName = font.GetFontName(script);
		FontStyle fontStyle = font.GetFontStyle(script);
		TextRunProperties properties = FontCollector.ResolveFont(fontName, fontStyle, (IFontResolver)this.fontSource, this.allowRestrictedFonts);
		// A font that cannot be resolved, is restricted, or is a system font that is not wanted
		// does not contribute at all.
		if (properties == null || (!this.embedSystemFonts && CharEscaper.IsSystemFont(properties.GetTitle())))
		{
			return;
		}
		Builder builder = this.GetOrAddBuilder(properties, fontName);
		// A full builder embeds the whole font anyway, so adding characters to it would only cost
		// time.
		if (!builder.IsFullFont())
		{
			builder.AddCharacters(text);
		}
	}

	/// <summary>
	/// Returns null when the resolver finds nothing. It also returns null when GetVisible() is true
	/// and restricted fonts are not allowed.
	/// </summary>
	private static TextRunProperties ResolveFont(string fontName, FontStyle style, IFontResolver resolver, bool allowRestrictedFonts)
	{
		TextRunProperties properties = resolver.FindFont(fontName, style);
		if (properties == null)
		{
			return null;
		}
		if (properties.GetVisible() && !allowRestrictedFonts)
		{
			return null;
		}
		return properties;
	}

	private Builder GetOrAddBuilder(TextRunProperties properties, string fontName)
	{
		// The key combines the resolved style with the requested name, so Arial Bold and Arial
		// Regular get separate builders.
		string key = string.Format(StringTable.Get(1246832637), properties.GetStyle(), fontName);
		Builder builder = this.GetFonts()[key];
		if (builder == null)
		{
			// A builder is created as whole only when whole fonts are wanted and the font is
			// within the size limit. If whole fonts were wanted but the font is too large, it
			// falls back to a subset and a warning is raised.
			bool wholeFont = properties.GetOwnerNode().GetSize() <= 4194304 && this.embedWholeFonts;
			if (!wholeFont && this.embedWholeFonts)
			{
				string message = string.Format(StringTable.Get(1246832623), fontName, 4194304);
				this.Warn(message);
			}
			// Being inside an include field forces a whole-font builder, whatever the size limit
			// says.
			wholeFont |= this.IsInsideInclude();
			builder = FontCollector.CreateFontBuilder(properties, fontName, wholeFont);
			this.GetFonts().Add(key, builder);
		}
		// A font first seen as a subset and later used inside an include field has its stored
		// builder swapped for a whole-font one. This is the builder that CollectUsedFonts reads
		// back.
		if (this.IsInsideInclude() && !builder.IsFullFont())
		{
			this.GetFonts()[key] = FontCollector.CreateFontBuilder(properties, fontName, true);
		}
		return builder;
	}

	private static Builder CreateFontBuilder(TextRunProperties properties, string fontName, bool wholeFont)
	{
		Builder builder = properties.CreateBuilder(wholeFont);
		builder.SetStyle(properties.GetStyle());
		builder.SetFontName(fontName);
		return builder;
	}

	private void Warn(string message)
	{
		FontCollector.Warn(this.warningCallback, message);
	}

	/// <summary>
	/// Every font warning is reported as FontEmbedding with an unknown source.
	/// </summary>
	private static void Warn(IWarningCallback callback, string message)
	{
		if (callback == null)
		{
			return;
		}
		WarningInfo warning = new WarningInfo(WarningType.FontEmbedding, WarningSource.Unknown, message);
		callback.Warning(warning);
	}

	void IFontUsageListener.OnText(Font font, string text, ScriptClass script)
	{
		this.AddFont(font, text, script);
	}

	void IFontUsageListener.OnFontStart(Font font)
	{
	}

	void IFontUsageListener.OnFontEnd(Font font)
	{
	}

	void IFontUsageListener.OnParagraphFont(Font font)
	{
	}

	void IFontUsageListener.OnListFont(Font font)
	{
	}

	void IFontUsageListener.OnFieldFont(Font font)
	{
	}

	void IFontUsageListener.OnShapeFont(Font font)
	{
	}

	/// <summary>
	/// Symbol markers and separators are drawn with fixed strings, so these callbacks add those
	/// strings to the subset for the given font and script class.
	/// </summary>
	void IFontUsageListener.OnSymbolMarker(Font font)
	{
		this.AddFont(font, StringTable.Get(1246832514), ScriptClass.Ascii);
	}

	void IFontUsageListener.OnAsciiSeparator(Font font)
	{
		this.AddFont(font, StringTable.Get(1246832505), ScriptClass.Ascii);
	}

	void IFontUsageListener.OnOtherSeparator(Font font)
	{
		this.AddFont(font, StringTable.Get(1246832505), ScriptClass.Other);
	}

	public bool IsCollecting()
	{
		return false;
	}

	public void OnFontUnsupported(Font font)
	{
		throw new NotSupportedException();
	}

	void IFontUsageListener.OnFontFlag(Font font, bool flag)
	{
	}

	private StringKeyedDictionary<Builder> GetFonts()
	{
		return this.fonts;
	}

	private bool IsInsideInclude()
	{
		return this.includeDepth > 0;
	}

	/// <summary>
	/// Line numbering counts as on when any one of four section property keys is present.
	/// </summary>
	private static bool IsLineNumberingSection(Section section)
	{
		return section.GetSectionProperties().Contains(2110) || section.GetSectionProperties().Contains(2120) || section.GetSectionProperties().Contains(2400) || section.GetSectionProperties().Contains(2180);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CssStyleWriter writer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IDocumentSource3 fontSource;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool embedWholeFonts;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool embedSystemFonts;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool allowRestrictedFonts;

	/// <summary>
	/// Raised by VisitFieldStart and lowered by VisitFieldEnd. The collector is never reused, so
	/// this starts at 0 on every traversal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int includeDepth = 0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IWarningCallback warningCallback;

	/// <summary>
	/// Keyed by the formatted style-and-name string from GetOrAddBuilder. It holds at most one
	/// builder per key.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StringKeyedDictionary<Builder> fonts = new StringKeyedDictionary<Builder>();
}


/// <summary>
/// Two keys are equal when kind, first and second all match. The constructor rejects either number
/// outside the range 1 to 15.
/// </summary>
internal abstract class FontKeyBase : IEquatable<FontKeyBase>
{

	protected FontKeyBase(SequenceKind kind, int first, int second)
	{
		ArgumentGuard.CheckRange<int>(first, 1, 15, StringTable.Get(1246195901));
		ArgumentGuard.CheckRange<int>(second, 1, 15, StringTable.Get(1246195872));
		this.kind = kind;
		this.first = first;
		this.second = second;
	}

	public SequenceKind GetKind()
	{
		return this.kind;
	}

	public int GetFirst()
	{
		return this.first;
	}

	public int GetSecond()
	{
		return this.second;
	}

	public virtual bool Equals(FontKeyBase other)
	{
		return other != null && (this == other || (this.GetKind() == other.GetKind() && this.GetFirst() == other.GetFirst() && this.GetSecond() == other.GetSecond()));
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SequenceKind kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int second;
}


internal sealed class LineSpacingOperation : LengthAdjustment{

	public LineSpacingOperation(OperationContext context) : base(LayoutType.LineSpacing, context)
	{
	}

	/// <summary>
	/// The float is cast to int before the enum cast, so any fraction is truncated. For example,
	/// 2.7 becomes rule value 2.
	/// </summary>
	internal override void ApplyLength(float value)
	{
		this.GetContext().GetParagraphFormat().SetLineSpacingRule((LineSpacingRule)(int)value);
	}
}

internal sealed class ResourceStreamProvider : IMemoryExporter{

	internal ResourceStreamProvider(FileArchive archive)
	{
		this.archive = archive;
	}

	/// <summary>
	/// Throws InvalidOperationException with the part name when neither form of the name is found
	/// in the archive.
	/// </summary>
	public MemoryStream Export(PartUri uri)
	{
		EmbeddedPart part = this.FindEntry(uri);
		if (part == null)
		{
			throw new InvalidOperationException(string.Format(StringTable.Get(1247338970), uri.GetName()));
		}
		return part.ToMemoryStream();
	}

	internal EmbeddedPart FindEntry(PartUri uri)
	{
		// The name is tried first with a leading slash and then as given, so part names stored
		// either way are found.
		return this.archive.FindEntry(new string[]
		{
			WordValueConverter.PrependSlash(uri.GetName()),
			uri.GetName()
		});
	}

	private readonly FileArchive archive;
}


/// <summary>
/// A thin wrapper that forwards calls to an IEnumerator&lt;T0&gt;. Call Advance before GetCurrent,
/// following the usual enumerator protocol.
/// </summary>
internal sealed class EnumeratorAdapter<T0>{

	public EnumeratorAdapter(IEnumerator<T0> enumerator)
	{
		this.enumerator = enumerator;
	}

	public bool Advance()
	{
		return this.enumerator.MoveNext();
	}

	public void ResetEnumerator()
	{
		this.enumerator.Reset();
	}

	public T0 GetCurrent()
	{
		return this.enumerator.Current;
	}

	protected IEnumerator BaseEnumerator
	{
		get
		{
			return this.enumerator;
		}
	}

	private readonly IEnumerator<T0> enumerator;
}

internal sealed class BorderSpec2 : IRecordSource{

	internal BorderSpec2(int count, uint flags, uint mask, int start, int length, uint checksum)
	{
		this.count = count;
		this.flags = flags;
		this.mask = mask;
		this.start = start;
		this.length = length;
		this.checksum = checksum;
	}

	public int GetRecordCount()
	{
		return this.count;
	}

	/// <summary>
	/// A new entry is built on every call from the stored values, with false as its first argument.
	/// </summary>
	public CryptoContext GetRecord()
	{
		return new CryptoContext.Entry(false, this.count, this.flags, this.mask, this.start, this.length, this.checksum);
	}

	private readonly int count;

	private readonly uint flags;

	private readonly uint mask;

	private readonly int start;

	private readonly int length;

	private readonly uint checksum;
}

internal sealed class DropCapEffect : NodeVisitor2{

	private DropCapEffect(StrokeStyle lineStyle, AnchorResult fillStyle, bool overrideLine, bool overrideFill)
	{
		this.lineStyle = lineStyle;
		this.fillStyle = fillStyle;
		this.overrideLine = overrideLine;
		this.overrideFill = overrideFill;
	}

	/// <summary>
	/// Styles the drop-cap frame from the formatting of the first Run found anywhere in the drop
	/// cap's content. If there is no run, the frame is returned unchanged. The effect attributes
	/// are scaled against a FontRun built from the run's size, style and resolved fallback font.
	/// Stroke and fill are applied before ApplyEffects runs.
	/// </summary>
	internal static GroupShape4 CreateDropCapFrame(GroupShape4 frame, LayoutContext7 context, GroupShape2 dropCap)
	{
		Run run = (Run)dropCap.GetContent().GetChild(NodeType.Run, 0, true);
		if (run == null)
		{
			return frame;
		}
		FontRun fontRun = new FontRun((float)run.Font.Size, run.Font.GetFontStyle(), run.Document.GetFontSource().ResolveFallback(run.Font.Name, run.Font.GetFontStyle()));
		ShapeLineFormat line = run.GetRunProperties().GetAttribute(0x339) as ShapeLineFormat;
		FillFormat2 fillFormat = run.GetRunProperties().GetAttribute(0x33e) as FillFormat2;
		ShadowEffect shadow = run.GetRunProperties().GetAttribute(0x32f) as ShadowEffect;
		ExpressionSource expression = run.GetRunProperties().GetAttribute(0x32a) as ExpressionSource;
		ShadowFormat shadowFormat = run.GetRunProperties().GetAttribute(0x334) as ShadowFormat;
		Element2 effects = new Element2();
		effects.Add(ShapeLayout2.ScaleBorder(shadow, fontRun, false));
		effects.Add(ShapeLayout2.ScaleStroke(expression, fontRun, false));
		effects.Add(ShapeLayout2.ScaleRunFormat(shadowFormat, fontRun, false));
		DropCapEffect.ApplyStrokeAndFill(frame, context, line, fillFormat);
		return LayoutPipeline.ApplyEffects(effects, frame, context.GetRenderContext(), false);
	}

	private static void ApplyStrokeAndFill(GroupShape4 frame, LayoutContext7 context, ShapeLineFormat line, FillFormat2 fillFormat)
	{
		// The bounds come from the frame's computed extent, passed through the drawing transform.
		// The stroke and fill are then created against those bounds.
		IBoundsSource bounds = new IBoundsSource(new GroupShape2(CellState2.None), context.GetRenderContext(), new OverlayOptions());
		BoundsCalculator calculator = new BoundsCalculator();
		bounds.SetBounds(calculator.Calculate(frame));
		bounds.SetBounds(DrawingShape.ApplyTransform(bounds.GetBounds()));
		// Whether a line or fill was present is recorded before the cloning calls. The visitor
		// then overrides only the properties the run actually set.
		bool hasLine = line != null;
		bool hasFill = fillFormat != null;
		line = ShapeLayout2.CloneStyle(line, false);
		fillFormat = ShapeLayout2.CloneOutline(fillFormat);
		StrokeStyle lineStyle = (hasLine ? line.CreateStroke(bounds, true) : null);
		AnchorResult fillStyle = (hasFill ? fillFormat.GetDefaultValue(bounds) : null);
		DropCapEffect effect = new DropCapEffect(lineStyle, fillStyle, hasLine, hasFill);
		frame.Visit(effect);
	}

	public override void ApplyToState(DrawingShape shape)
	{
		shape.SetStroke(this.overrideFill ? this.fillStyle : shape.GetStroke());
		shape.SetFill(this.overrideLine ? this.lineStyle : shape.GetFill());
	}

	private readonly StrokeStyle lineStyle;

	private readonly AnchorResult fillStyle;

	private readonly bool overrideLine;

	private readonly bool overrideFill;
}

internal sealed class ConnectorGeometry{

	internal ConnectorGeometry(PropertyBag2 startPoint, PropertyBag2 endPoint, double length, bool closed)
	{
		this.startPoint = startPoint;
		this.endPoint = endPoint;
		this.length = length;
		this.closed = closed;
	}

	internal PropertyBag2 GetEndPoint()
	{
		return this.endPoint;
	}

	internal PropertyBag2 GetStartPoint()
	{
		return this.startPoint;
	}

	internal double GetLength()
	{
		return this.length;
	}

	internal bool IsClosed()
	{
		return this.closed;
	}

	private readonly PropertyBag2 endPoint;

	private readonly PropertyBag2 startPoint;

	private readonly double length;

	private readonly bool closed;
}

internal sealed class UnitConverter{

	public UnitConverter()
	{
	}

	/// <summary>
	/// Converts a value in the given unit to points. World, Display and Point are returned
	/// unchanged. Pixel uses dpiX. Document divides by 300 to get inches, so 600 becomes
	/// InchToPoint(2.0). Any other unit throws ArgumentOutOfRangeException.
	/// </summary>
	public double ConvertFromUnits(double value, FontScaleMode unit)
	{
		switch (unit)
		{
		case FontScaleMode.World:
			return value;
		case FontScaleMode.Display:
			return value;
		case FontScaleMode.Pixel:
			return UnitConverter4.PixelToPoint(value, this.dpiX);
		case FontScaleMode.Point:
			return value;
		case FontScaleMode.Inch:
			return UnitConverter4.InchToPoint(value);
		case FontScaleMode.Document:
			return UnitConverter4.InchToPoint(value / 300.0);
		case FontScaleMode.Millimeter:
			return UnitConverter4.MillimeterToPoint(value);
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247098017));
		}
	}

	/// <summary>
	/// Converts a value in the given unit to pixels at dpiX. World, Display and Pixel are returned
	/// unchanged. Document is again treated as inches divided by 300, so 300 becomes
	/// InchToPixel(1.0, dpiX).
	/// </summary>
	public double ConvertToUnits(double value, FontScaleMode unit)
	{
		switch (unit)
		{
		case FontScaleMode.World:
			return value;
		case FontScaleMode.Display:
			return value;
		case FontScaleMode.Pixel:
			return value;
		case FontScaleMode.Point:
			return UnitConverter4.PointToPixel(value, this.dpiX);
		case FontScaleMode.Inch:
			return UnitConverter4.InchToPixel(value, this.dpiX);
		case FontScaleMode.Document:
			return UnitConverter4.InchToPixel(value / 300.0, this.dpiX);
		case FontScaleMode.Millimeter:
			return UnitConverter4.MillimeterToPixel(value, this.dpiX);
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247098014));
		}
	}

	public RectangleF ConvertRectangleFromUnits(RectangleF rect, FontScaleMode unit)
	{
		// Each edge is converted on its own and the rectangle is rebuilt from left, top, right and
		// bottom. Width and height therefore scale along with the position.
		return RectangleF.FromLTRB(
			(float)this.ConvertFromUnits(rect.Left, unit),
			(float)this.ConvertFromUnits(rect.Top, unit),
			(float)this.ConvertFromUnits(rect.Right, unit),
			(float)this.ConvertFromUnits(rect.Bottom, unit)
		);
	}

	public double GetDpiX()
	{
		return this.dpiX;
	}

	public void SetDpiX(double value)
	{
		this.dpiX = value;
	}

	public double GetDpiY()
	{
		return this.dpiY;
	}

	public void SetDpiY(double value)
	{
		this.dpiY = value;
	}

	/// <summary>
	/// Both resolutions default to 96 until a setter changes them.
	/// </summary>
	private double dpiX = 96.0;

	private double dpiY = 96.0;
}

internal sealed class MergeFieldImageInserter : FieldResult2{

	internal MergeFieldImageInserter(Field field, Stream imageStream, MergeFieldImageDimension imageWidth, MergeFieldImageDimension imageHeight) : base(field)
	{
		this.imageStream = imageStream;
		this.imageWidth = imageWidth;
		this.imageHeight = imageHeight;
	}

	/// <summary>
	/// Change tracking is suspended while the image is inserted. The builder is placed at the field
	/// end, so the picture lands after the field. A null stream inserts nothing.
	/// </summary>
	internal override void UpdateFieldContent()
	{
		using (this.GetField().GetDocumentState().SuspendTracking())
		{
			DocumentBuilder documentBuilder = new DocumentBuilder(this.GetDocument());
			documentBuilder.MoveTo(this.GetField().End);
			if (this.imageStream != null)
			{
				Shape shape;
				try
				{
					shape = documentBuilder.InsertImage(this.imageStream);
				}
				finally
				{
					this.imageStream.Close();
				}
				// The image is resized only when at least one dimension is specified. Each
				// dimension is converted to points with the image's natural size in points as its
				// reference.
				if (MergeFieldImageDimension.IsSpecified(this.imageWidth) || MergeFieldImageDimension.IsSpecified(this.imageHeight))
				{
					ImageSize imageSize = shape.ImageData.ImageSize;
					double width = MergeFieldImageDimension.ToPoints(this.imageWidth, imageSize.WidthPoints);
					double height = MergeFieldImageDimension.ToPoints(this.imageHeight, imageSize.HeightPoints);
					shape.SetSize(width, height);
				}
			}
		}
	}

	private readonly Stream imageStream;

	private readonly MergeFieldImageDimension imageWidth;

	private readonly MergeFieldImageDimension imageHeight;
}

internal sealed partial class DocumentSignature : StyleNameProvider{

	public DocumentSignature(byte[] data) : this(TrailingItem.FromObject(data))
	{
	}

	/// <summary>
	/// Any failure while reading the signer parameters or the flags entry is rethrown as a
	/// SignatureException that carries the full text of the original exception. source is assigned
	/// first because HasTimestampFlag reads it during construction.
	/// </summary>
	public DocumentSignature(TrailingItem source)
	{
		this.source = source;
		try
		{
			DocumentHandleBase parameters = source.GetSigner().GetParameters();
			this.keyBytes = ((parameters != null) ? parameters.ToByteArray(StringTable.Get(1246006018)) : null);
			this.hasTimestampFlag = this.HasTimestampFlag();
		}
		catch (Exception ex)
		{
			string message = StringTable.Get(1246202409) + ex.ToString();
			throw new SignatureException(message);
		}
	}

	public TrailingItem GetSource()
	{
		return this.source;
	}

	protected override Annotation2 GetStyleSheet()
	{
		// Returns null for an item whose version is below 2. Otherwise it returns the signed
		// attributes.
		if (this.source.GetVersion() < 2)
		{
			return null;
		}
		return this.source.GetSignedContent().GetAttributes();
	}

	public bool VerifyAgainstSubject(AsymmetricKey key)
	{
		return this.VerifyChain(new KeyChunkHolder(this.source.GetSigner(), key));
	}

	public bool VerifyWithSigner(IResolver resolver)
	{
		return this.VerifyChain(resolver.Resolve(this.source.GetSigner()));
	}

	/// <summary>
	/// Rebuilds the sequence that was signed from the data handle and checks it against the
	/// signature value in the attributes. It drops the last element and appends the encoded
	/// attributes as explicit tag 0. With five values and an integer at index 0, the items are
	/// values[0], values[2] and values[3], then the tag. Without that integer, they are values[1]
	/// to values[3], then the tag.
	/// </summary>
	public bool VerifyCore(IResolver resolver)
	{
		SignedContent content = this.source.GetSignedContent();
		Annotation2 attributes = content.GetAttributes();
		SignerLookup lookup = SignerLookup.FromAttributes(attributes);
		BinaryHolder holder = BinaryHolder.FromSource(attributes);
		IChunkHolder chunk = resolver.Resolve(lookup.GetSignerId());
		ValueList2 values = ValueList2.FromObject(content.GetDataHandle());
		ItemList items = new ItemList();
		int start = 1;
		IntegerValue version = values[0] as IntegerValue;
		if (version != null)
		{
			items.Add(version);
			start++;
		}
		int i;
		for (i = start; i < values.Count - 1; i++)
		{
			items.Add(values[i]);
		}
		items.Add(new ExplicitTag(true, 0, attributes.GetEncodedValue()));
		return LookupHelpers.VerifySignature(chunk, new ItemList2(items), holder.GetValue());
	}

	/// <summary>
	/// The Check, Require and Ensure methods run the same checks as their Verify counterparts. They
	/// throw DocumentException3 instead of returning false.
	/// </summary>
	public void CheckAgainstSubject(AsymmetricKey key)
	{
		this.EnsureVerified(new KeyChunkHolder(this.source.GetSigner(), key));
	}

	public void RequireSigner(IResolver resolver)
	{
		this.EnsureVerified(resolver.Resolve(this.source.GetSigner()));
	}

	public void EnsureVerifiedWith(IResolver resolver)
	{
		if (!this.VerifyCore(resolver))
		{
			throw new DocumentException3(StringTable.Get(1246202388));
		}
	}

	protected void EnsureVerified(IChunkHolder chunk)
	{
		if (!this.VerifyChain(chunk))
		{
			throw new DocumentException3(StringTable.Get(1246202306));
		}
	}

	/// <summary>
	/// A mismatch between the signer's algorithm and the content's digest algorithm throws a
	/// SignatureException rather than returning false. Only the content check itself produces the
	/// boolean result.
	/// </summary>
	protected bool VerifyChain(IChunkHolder chunk)
	{
		SignedContent content = this.source.GetSignedContent();
		if (!LookupHelpers.AreEquivalent(this.source.GetSigner(), content.GetDigestAlgorithmId()))
		{
			throw new SignatureException(StringTable.Get(1246202262));
		}
		return LookupHelpers.VerifyContent(chunk, content, this.source.GetDigestAlgorithm());
	}

	public int GetPartCount()
	{
		return this.source.GetVersion();
	}

	public ExpressionNode GetRootCertificate()
	{
		return this.source.GetRootNode();
	}

	public DateTime GetSignedAt()
	{
		return this.source.GetSigningTime().ToDateTime();
	}

	public DateTime? GetTimestamp()
	{
		DateTime? result;
		if (this.source.GetTimestampTime() != null)
		{
			result = new DateTime?(this.source.GetTimestampTime().ToDateTime());
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Walks the certificates in order, starting from the root node as the issuer. Each certificate
	/// becomes the issuer passed to the next one. Duplicates, as judged by SignerCertificate
	/// equality, are kept once.
	/// </summary>
	private ISet<SignerCertificate> CollectSignatures()
	{
		HashSet<SignerCertificate> hashSet = new HashSet<SignerCertificate>();
		IEnumerable<ResourceHandle> handles = this.source.GetCertificates();
		ExpressionNode issuer = this.GetRootCertificate();
		foreach (ResourceHandle handle in handles)
		{
			SignerCertificate certificate = new SignerCertificate(handle, this.hasTimestampFlag, issuer);
			hashSet.Add(certificate);
			issuer = certificate.GetIssuerNode();
		}
		return hashSet;
	}

	/// <summary>
	/// Uses the same issuer chaining as CollectSignatures and returns the first certificate whose
	/// serial number matches. Returns null when none matches.
	/// </summary>
	public SignerCertificate FindSignatureBy(BigNumber2 serialNumber)
	{
		IEnumerable<ResourceHandle> handles = this.source.GetCertificates();
		ExpressionNode issuer = this.GetRootCertificate();
		foreach (ResourceHandle handle in handles)
		{
			SignerCertificate certificate = new SignerCertificate(handle, this.hasTimestampFlag, issuer);
			if (serialNumber.Equals(handle.GetLineInfo().GetSerialNumber()))
			{
				return certificate;
			}
			issuer = certificate.GetIssuerNode();
		}
		return null;
	}

	/// <summary>
	/// Returns null instead of an empty set, so callers must check for null, as ToString does.
	/// </summary>
	public ISet<SignerCertificate> GetSignatures()
	{
		ISet<SignerCertificate> set = this.CollectSignatures();
		if (set.Count > 0)
		{
			return set;
		}
		return null;
	}

	public byte[] GetSignedData()
	{
		byte[] result;
		try
		{
			result = this.source.GetSignedContent().TryToByteArray();
		}
		catch (Exception ex)
		{
			throw new SignatureException(ex.ToString());
		}
		return result;
	}

	public byte[] GetHeader()
	{
		return this.source.GetHeaderBytes();
	}

	public string GetSubjectName()
	{
		return this.source.GetSigner().GetAlgorithmId().DottedValue();
	}

	public byte[] GetKeyBytes()
	{
		// Returns a copy, so callers cannot change the stored bytes.
		return ByteUtil.Clone(this.keyBytes);
	}

	public Binding GetCertificateInfo()
	{
		return this.source.GetSigner();
	}

	public byte[] GetPublicKey()
	{
		return ByteUtil.Clone(this.GetDigestInfo().GetDigest());
	}

	/// <summary>
	/// A mismatch in hashes that were already cached returns false early. Otherwise, differing
	/// digest algorithms return false. The final answer compares the encoded digest info byte by
	/// byte, and it is false if either encoding is null.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		DocumentSignature other = obj as DocumentSignature;
		if (other == null)
		{
			return false;
		}
		if (this.hashComputed && other.hashComputed)
		{
			if (this.hashCode != other.hashCode)
			{
				return false;
			}
		}
		else if (this.loadResult == null || other.loadResult == null)
		{
			CategoryFilter algorithm = this.source.GetDigestAlgorithm();
			if (algorithm != null && !algorithm.IsSameAs(other.source.GetDigestAlgorithm()))
			{
				return false;
			}
		}
		byte[] array = this.GetDigestInfo().GetEncoded();
		byte[] array2 = other.GetDigestInfo().GetEncoded();
		return array != null && array2 != null && ByteUtil.AreEqual(array, array2);
	}

	public override int GetHashCode()
	{
		// The hash of the encoded digest info is computed on first use and cached in the two
		// volatile fields.
		if (!this.hashComputed)
		{
			byte[] array = this.GetDigestInfo().GetEncoded();
			this.hashCode = ByteUtil.ComputeHash(array);
			this.hashComputed = true;
		}
		return this.hashCode;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(StringTable.Get(1246202189));
		stringBuilder.Append(this.GetPartCount()).AppendLine();
		stringBuilder.Append(StringTable.Get(1246205078)).Append(this.GetRootCertificate()).AppendLine();
		stringBuilder.Append(StringTable.Get(1246202159)).Append(this.GetSignedAt()).AppendLine();
		stringBuilder.Append(StringTable.Get(1246202121)).Append(this.GetTimestamp()).AppendLine();
		stringBuilder.Append(StringTable.Get(1246202872)).Append(this.GetDigestAlgorithmName()).AppendLine();
		byte[] array = this.GetHeader();
		// The header is printed as hex in rows of 20 bytes. For 45 bytes the rows cover 0 to 19,
		// 20 to 39, and a last row of 5 bytes starting at 40.
		stringBuilder.Append(StringTable.Get(1246202842));
		stringBuilder.AppendLine(HexCodec.ToHexSegment(array, 0, 20));
		for (int i = 20; i < array.Length; i += 20)
		{
			int count = Math.Min(20, array.Length - i);
			stringBuilder.Append(StringTable.Get(1246202820));
			stringBuilder.AppendLine(HexCodec.ToHexSegment(array, i, count));
		}
		Annotation2 attributes = this.source.GetSignedContent().GetAttributes();
		if (attributes != null)
		{
			IEnumerator<ItemKey2> enumerator = attributes.GetKeys().GetEnumerator();
			// The attribute heading is written only when there is at least one key. An entry with
			// no target adds only an empty line.
			if (enumerator.MoveNext())
			{
				stringBuilder.AppendLine(StringTable.Get(1246202091));
				do
				{
					ItemKey2 key = enumerator.Current;
					CacheKey entry = attributes.GetEntry(key);
					if (entry.GetTarget() != null)
					{
						Asn1Object value = CertificateEncoder.Decode(entry.GetTarget());
						stringBuilder.Append(StringTable.Get(1246202765)).Append(entry.IsInverted()).Append(StringTable.Get(1247419626));
						try
						{
							// Sequence number, version, flags, issuer and subject attributes are
							// printed in their own forms. Any other key is dumped as raw ASN.1
							// after its dotted identifier. If formatting fails, a fixed
							// placeholder is printed instead of throwing.
							if (key.IsSameAs(Annotation2.SequenceNumberId))
							{
								stringBuilder.Append(new ReferenceWrapper(IntegerValue.FromObject(value).GetValue())).AppendLine();
							}
							else if (key.IsSameAs(Annotation2.VersionId))
							{
								stringBuilder.Append(StringTable.Get(1246202070) + new ReferenceWrapper(IntegerValue.FromObject(value).GetValue()).ToString()).AppendLine();
							}
							else if (key.IsSameAs(Annotation2.FlagsId))
							{
								stringBuilder.Append(FlagsValue.FromObject((ValueList2)value)).AppendLine();
							}
							else if (key.IsSameAs(Annotation2.IssuerId))
							{
								stringBuilder.Append(AttributeCollection.FromObject((ValueList2)value)).AppendLine();
							}
							else if (key.IsSameAs(Annotation2.SubjectId))
							{
								stringBuilder.Append(AttributeCollection.FromObject((ValueList2)value)).AppendLine();
							}
							else
							{
								stringBuilder.Append(key.DottedValue());
								stringBuilder.Append(StringTable.Get(1246202726)).Append(Asn1Dumper.Dump(value)).AppendLine();
							}
						}
						catch (Exception)
						{
							stringBuilder.Append(key.DottedValue());
							stringBuilder.Append(StringTable.Get(1246202726)).Append(StringTable.Get(1246202710)).AppendLine();
						}
					}
					else
					{
						stringBuilder.AppendLine();
					}
				}
				while (enumerator.MoveNext());
			}
		}
		ISet<SignerCertificate> set = this.GetSignatures();
		if (set != null)
		{
			foreach (SignerCertificate certificate in set)
			{
				stringBuilder.Append(certificate);
				stringBuilder.AppendLine();
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Scans every certificate for one whose serial number matches the given signature's. A null
	/// certificate array gives false.
	/// </summary>
	public bool ContainsSignerKey(DigitalSignature2 signature)
	{
		ResourceHandle[] array = this.source.GetCertificateArray();
		if (array != null)
		{
			BigNumber2 serialNumber = signature.GetCertificateInfo();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].GetLineInfo().Matches(serialNumber))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A missing flags entry means false. A flags entry that is present but cannot be decoded
	/// throws a SignatureException.
	/// </summary>
	protected bool HasTimestampFlag()
	{
		Asn1Factory entry = this.FindEntry(Annotation2.FlagsId);
		bool flag = false;
		try
		{
			if (entry != null)
			{
				flag = FlagsValue.FromObject(CertificateEncoder.Decode(entry)).IsSet();
			}
		}
		catch (Exception ex)
		{
			string message = StringTable.Get(1246202053) + ex.ToString();
			throw new SignatureException(message);
		}
		return flag;
	}

	internal byte[] GetRawDigest()
	{
		return this.GetDigestInfo().GetDigest();
	}

	/// <summary>
	/// An IOException is kept inside the result rather than thrown, and data stays null. Any other
	/// exception propagates.
	/// </summary>
	private static DocumentSignature.SignatureLoadResult CreateLoadResult(TrailingItem source)
	{
		byte[] data = null;
		SignatureException error = null;
		try
		{
			data = source.ToByteArray(StringTable.Get(1246006018));
		}
		catch (IOException ex)
		{
			error = new SignatureException(StringTable.Get(1246202004), ex);
		}
		return new DocumentSignature.SignatureLoadResult(data, error);
	}

	private readonly TrailingItem source;

	private readonly byte[] keyBytes;

	private readonly bool hasTimestampFlag;

	private string cachedText;

	private DocumentSignature.SignatureLoadResult loadResult;

	private volatile bool hashComputed;

	private volatile int hashCode;

	private sealed class SignatureLoadResult{

		internal SignatureLoadResult(byte[] data, SignatureException error)
		{
			this.data = data;
			this.error = error;
		}

		private readonly byte[] data;

		private readonly SignatureException error;
	}
}

internal sealed class AlphaLevel{

	public AlphaLevel(float value)
	{
		// Both ends are allowed, so 0 and 1 are valid and anything outside them throws.
		if (value < 0f || value > 1f)
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1246909933), string.Format(StringTable.Get(1246909914), value));
		}
		this.value = value;
		// Exactly 0 and exactly 1 both encode to byte 0, so the encoded form cannot tell them
		// apart; GetValue still can. Any other value goes through ToScaledByte with 15.
		bool flag = value == 0f || value == 1f;
		this.encoded = (flag ? (byte)0 : DecimalHelper.ToScaledByte((decimal)value, 15));
	}

	/// <summary>
	/// Shared preset instances. Zero is a public field, while the others are reached through their
	/// getters.
	/// </summary>
	public static readonly AlphaLevel Zero = new AlphaLevel(0.0f);

	private static readonly AlphaLevel one = new AlphaLevel(1.0f);

	private static readonly AlphaLevel almostOpaque = new AlphaLevel(0.99f);

	private static readonly AlphaLevel ninety = new AlphaLevel(0.9f);

	private static readonly AlphaLevel eighty = new AlphaLevel(0.8f);

	private static readonly AlphaLevel ten = new AlphaLevel(0.1f);

	public static AlphaLevel GetOne()
	{
		return AlphaLevel.one;
	}

	public static AlphaLevel GetAlmostOpaque()
	{
		return AlphaLevel.almostOpaque;
	}

	public static AlphaLevel GetNinety()
	{
		return AlphaLevel.ninety;
	}

	public static AlphaLevel GetEighty()
	{
		return AlphaLevel.eighty;
	}

	public static AlphaLevel GetTen()
	{
		return AlphaLevel.ten;
	}

	public float GetValue()
	{
		return this.value;
	}

	public byte GetEncoded()
	{
		return this.encoded;
	}

	private readonly float value;

	private readonly byte encoded;
}
