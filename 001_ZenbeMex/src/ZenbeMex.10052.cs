/*
 * Imports one rectangle shape from a token stream, lays out text and shape effects (fills,
 * outlines, glow, shadows, reflection, perspective shadow), and reads signature records from bytes
 * or streams, alongside several small wrappers and metric helpers. ShapeInserter reads attributes,
 * then content, then applies the attributes to the shape before appending it to its parent.
 * ShapeLayout2 is built once per font run by Create and then turns each text run or drawing shape
 * into a node tree of effect layers. Its ResolveBrush temporarily changes a shared bounds source
 * and restores it afterwards. RecordReader2 keeps per-stream state, so records held back from one
 * call are returned by the next call on the same stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal static class ShapeInserter
{
	/// <summary>
	/// Border properties go onto the shape before anything is read, the default type key 4155 is
	/// set to Rectangle before attributes may override it, and the parsed attributes are applied
	/// only after the content loop. The paired czjo(true) and czjo(false) calls bracket the whole
	/// import.
	/// </summary>
	internal static void InsertShape(DocumentContext3 context, CompositeNode parent, PropertyBag4 properties)
	{
		context.czjo(true);
		Shape shape = new Shape(context.GetDocument());
		if (properties != null)
		{
			properties.eeky((BorderStyleTarget)shape.feup());
		}
		ShapeAttributes attributes = new ShapeAttributes();
		attributes.eekw(4155, ShapeType.Rectangle);
		ShapeInserter.ReadAttributes(context, attributes);
		ShapeImporter.ApplyBorderStyle(context, shape.fevz());
		ShapeInserter.ReadContent(context, StringTable.cgza(1247208258), shape, attributes);
		attributes.eeky((BorderStyleTarget)shape.fevz());
		parent.AppendChild<Shape>(shape);
		context.czjo(false);
	}

	/// <summary>
	/// Each token in the element is offered in turn to the shape handlers and the attribute
	/// handler. A data-loss warning is recorded only when none of them consumes it and the reader
	/// reports a header name. The loop ends when aaux reports the end of the element.
	/// </summary>
	private static void ReadContent(DocumentContext3 context, string elementName, Shape shape, ShapeAttributes attributes)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aaux(elementName, ho.All))
		{
			if (!DocumentContext3.czir(context, shape) && !context.czir(attributes) && !DocumentContext3.czis(context, shape) && DocumentContext3.IsHeaderName(reader.aavj()))
			{
				context.czir(WarningType.DataLoss, true, elementName);
			}
		}
		ShapeInserter.RemoveEmptyParagraph(shape);
	}

	/// <summary>
	/// Clears the children only when there is exactly one and it is a Paragraph with no children of
	/// its own. A shape holding one empty paragraph ends up empty, while two empty paragraphs, or
	/// one paragraph with a run, are left as they are.
	/// </summary>
	private static void RemoveEmptyParagraph(Shape shape)
	{
		NodeCollection nodeCollection = shape.GetChildNodes(NodeType.Any, false);
		if (nodeCollection.Count == 1)
		{
			Paragraph paragraph = nodeCollection[0] as Paragraph;
			if (paragraph != null && !paragraph.HasChildNodes)
			{
				shape.GetChildNodes(NodeType.Any, false).Clear();
			}
		}
	}

	/// <summary>
	/// Pending text is cleared before reading. Attributes that cziv does not handle are split into
	/// two groups: the three listed names raise a major-formatting-loss warning, and any other name
	/// is passed to czir together with the element name.
	/// </summary>
	private static void ReadAttributes(DocumentContext3 context, ShapeAttributes attributes)
	{
		context.SetPendingText(null);
		TokenReader4 reader = context.GetCurrentToken();
		context.czir(reader, attributes, StringTable.cgza(1247208258));
		while (reader.aavb())
		{
			if (!context.cziv(context, attributes, StringTable.cgza(1247208258)))
			{
				string text = reader.aavj();
				if (text == StringTable.cgza(1247750838) || text == StringTable.cgza(1247747267) || text == StringTable.cgza(1247747258))
				{
					context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247208258));
				}
				else
				{
					context.czir(StringTable.cgza(1247208258), reader.aavj());
				}
			}
		}
	}
}

/// <summary>
/// Forwards MoveNext, Reset and Current to the wrapped enumerator without adding state, so its
/// behaviour is exactly that of the enumerator passed in.
/// </summary>
internal sealed class EnumeratorWrapper
{
	private readonly IEnumerator inner;

	public EnumeratorWrapper(IEnumerator enumerator)
	{
		this.inner = enumerator;
	}

	/// <summary>Returns a Boolean value indicating the result of the iteration.</summary>
	public bool MoveNext()
	{
		return this.inner.MoveNext();
	}

	/// <summary>Resets the iteration.</summary>
	public void Reset()
	{
		this.inner.Reset();
	}

	/// <summary>Returns the element at the current index.</summary>
	public object Current()
	{
		return this.inner.Current;
	}

	protected IEnumerator GetInnerEnumerator()
	{
		return this.inner;
	}
}

/// <summary>
/// Holds six values fixed at construction. GetRecord builds a new record from them, with a false
/// flag, on every call, and GetRecordCount returns the stored count unchanged.
/// </summary>
internal sealed class ResultLayoutOptions : IRecordSource
{
	private readonly int count;

	private readonly uint firstValue;

	private readonly uint secondValue;

	private readonly int thirdValue;

	private readonly int fourthValue;

	private readonly uint fifthValue;

	internal ResultLayoutOptions(int count, uint firstValue, uint secondValue, int thirdValue, int fourthValue, uint fifthValue)
	{
		this.count = count;
		this.firstValue = firstValue;
		this.secondValue = secondValue;
		this.thirdValue = thirdValue;
		this.fourthValue = fourthValue;
		this.fifthValue = fifthValue;
	}

	public int GetRecordCount()
	{
		return this.count;
	}

	public CryptoContext GetRecord()
	{
		return new CryptoContext.fmf(false, this.count, this.firstValue, this.secondValue, this.thirdValue, this.fourthValue, this.fifthValue);
	}
}

/// <summary>
/// Applies a fixed set of text effects, taken from one set of criteria and one font run, to text
/// runs and drawing shapes. The line and fill formats are private clones, so changes made during
/// layout do not reach the caller's criteria.
/// </summary>
internal sealed class ShapeLayout2
{
	private BoundsCalculator boundsCalculator;

	private readonly ShapeLineFormat lineFormat;

	private readonly FillFormat2 fillFormat;

	private readonly Element2 effects;

	private readonly IPageContext pageContext;

	private readonly IBoundsSource boundsSource;

	private readonly FontRun fontRun;

	private readonly bool skipLayout;

	private readonly SeriesGroup seriesGroup;

	/// <summary>
	/// NaN marks the cached offset as not yet computed, and CalculateOffsets fills it on first use.
	/// </summary>
	private double topOffset = double.NaN;

	private double bottomOffset = double.NaN;

	private ShapeLayout2(FontRun fontRun, ShapeLineFormat lineFormat, FillFormat2 fillFormat, Element2 effects, SeriesGroup seriesGroup, IPageContext pageContext, IBoundsSource boundsSource, bool skipLayout)
	{
		this.fontRun = fontRun;
		this.lineFormat = lineFormat;
		this.fillFormat = fillFormat;
		this.effects = effects;
		this.pageContext = pageContext;
		this.boundsSource = boundsSource;
		this.seriesGroup = seriesGroup;
		this.skipLayout = skipLayout;
	}

	/// <summary>
	/// An effect is added only when its criteria value is present and not default or empty, so an
	/// absent effect leaves its slot in the effects list null. All later brush resolution shares
	/// the same bounds source, which is built here over an empty group.
	/// </summary>
	public static ShapeLayout2 Create(FontRun fontRun, IPageContext pageContext, FilterCriteria criteria)
	{
		Element2 effects = new Element2();
		ShapeLineFormat lineFormat = ShapeLayout2.CloneStyle(criteria.GetScope(), true);
		FillFormat2 fillFormat = ShapeLayout2.CloneOutline(criteria.GetRange());
		if (criteria.GetMode() != null && !criteria.GetMode().IsDefault())
		{
			effects.ctov(ShapeLayout2.ScaleBorder(criteria.GetMode(), fontRun, true));
		}
		if (criteria.GetSource() != null && !criteria.GetSource().adul())
		{
			effects.ctov((ItemBase2)ShapeLayout2.ScaleStroke(criteria.GetSource(), fontRun, true));
		}
		if (criteria.GetTarget() != null && !criteria.GetTarget().IsEmpty())
		{
			effects.ctov((ItemBase2)ShapeLayout2.ScaleRunFormat(criteria.GetTarget(), fontRun, true));
		}
		IBoundsSource boundsSource = new IBoundsSource(new GroupShape2(CellState2.None), pageContext, new OverlayOptions());
		return new ShapeLayout2(fontRun, lineFormat, fillFormat, effects, criteria.GetStyle(), pageContext, boundsSource, criteria.GetEnabled());
	}

	/// <summary>
	/// Returns null for a null or empty format. When scaling, the converted spread is multiplied by
	/// 0.06 and the font size, so a converted spread of 10 at size 12 becomes 7.2. Opacity rises by
	/// descent divided by line height, for example 3/15 = 0.2.
	/// </summary>
	internal static ShadowFormat ScaleRunFormat(ShadowFormat format, FontRun fontRun, bool scale)
	{
		if (format == null || format.IsEmpty())
		{
			return null;
		}
		ShadowFormat result = (ShadowFormat)format.Clone();
		if (!scale)
		{
			return result;
		}
		result.dlvl(true);
		result.Spread(UnitConverter4.dosr(result.Spread()) * 0.06 * fontRun.GetSize());
		result.Offset(UnitConverter4.dosr(result.Offset()));
		result.Opacity(result.Opacity() + fontRun.GetDescent() / fontRun.GetLineHeight());
		return result;
	}

	/// <summary>
	/// The converted size is divided by 24 and multiplied by the line height raised to 0.7. A
	/// converted value of 24 with a line height of 1 stays 24/24 × 1 = 1.
	/// </summary>
	internal static ExpressionSource ScaleStroke(ExpressionSource source, FontRun fontRun, bool scale)
	{
		if (source == null || source.adul())
		{
			return null;
		}
		ExpressionSource result = (ExpressionSource)source.aduj();
		result.dlvl(scale);
		result.aduk(ShapeLayout2.CloneParagraphs(result.adun()));
		float lineHeight = TextRenderer2.GetLineHeight(fontRun.GetSize());
		if (scale)
		{
			result.efzq(UnitConverter4.dosr(result.efzq()) / 24.0 * Math.Pow((double)lineHeight, 0.7));
		}
		return result;
	}

	/// <summary>
	/// Blur scales with the font size to the power 0.7 and distance with the line height to the
	/// power 0.7, both after dividing the converted value by 20. When HasValidScale holds, only
	/// BottomRight alignment yields a FormulaElement, with half the scaled blur; any other
	/// alignment returns null. Without a valid scale, a clone of the effect gets the scaled values.
	/// </summary>
	internal static ItemBase2 ScaleBorder(ShadowEffect effect, FontRun fontRun, bool scale)
	{
		if (effect == null || effect.IsDefault())
		{
			return null;
		}
		ColorSource color = ShapeLayout2.CloneParagraphs(effect.ColorFormat());
		double blur = UnitConverter4.dosr(effect.Blur()) / 20.0 * Math.Pow((double)fontRun.GetSize(), 0.7);
		float lineHeight = TextRenderer2.GetLineHeight(fontRun.GetSize());
		double distance = UnitConverter4.dosr(effect.Distance()) / 20.0 * Math.Pow((double)lineHeight, 0.7);
		if (effect.HasValidScale())
		{
			if (effect.Alignment() == AlignmentCode.BottomRight)
			{
				FormulaElement element = new FormulaElement();
				element.dlvl(scale);
				element.aduk(color);
				element.eyag(scale ? blur / 2.0 : effect.Blur());
				element.eyae(effect.Angle());
				element.eyae(scale ? distance : effect.Distance());
				return element;
			}
			return null;
		}
		ShadowEffect result = (ShadowEffect)effect.Clone();
		result.dlvl(scale);
		result.ColorFormat(color);
		result.Blur(scale ? blur : effect.Blur());
		result.Distance(scale ? distance : effect.Distance());
		return result;
	}

	/// <summary>
	/// Returns null for null input. Only the raw width is converted when scaling, and the nested
	/// fill format is always cloned through CloneOutline.
	/// </summary>
	internal static ShapeLineFormat CloneStyle(ShapeLineFormat format, bool scale)
	{
		ShapeLineFormat result = null;
		if (format != null)
		{
			result = format.Clone();
			if (scale)
			{
				result.RawWidth(UnitConverter4.dosr(result.RawWidth()));
			}
			result.Format(ShapeLayout2.CloneOutline(result.Format()));
		}
		return result;
	}

	/// <summary>
	/// Non-solid fills come back as a plain copy. Solid fills also get the source's resolve context
	/// applied and their colour source cloned.
	/// </summary>
	internal static FillFormat2 CloneOutline(FillFormat2 format)
	{
		if (format == null)
		{
			return null;
		}
		FillFormat2 result = format.Copy();
		if (result.FillKind() != TextRunKind.Solid)
		{
			return result;
		}
		if (format.ResolveContext() != null)
		{
			result.ApplyContext(format.ResolveContext());
		}
		((FormulaNode)result).eryl(ShapeLayout2.CloneParagraphs(((FormulaNode)result).eryl()));
		return result;
	}

	/// <summary>
	/// A null source maps to ColorSource.caji rather than null. The copy has Release called on each
	/// held item that is an IDisposableMarker.
	/// </summary>
	internal static ColorSource CloneParagraphs(ColorSource source)
	{
		if (source == null)
		{
			return ColorSource.caji;
		}
		ColorSource result = source.aemr();
		foreach (IPathHolder holder in result.cajn())
		{
			IDisposableMarker marker = holder as IDisposableMarker;
			if (marker != null)
			{
				marker.Release();
			}
		}
		return result;
	}

	/// <summary>
	/// Both values are NaN, so ResolveTextBrush uses a left offset of 0 and the run's own width.
	/// </summary>
	public LayoutNode2 LayoutShape(ClusterRun run)
	{
		return this.LayoutShapeAt(run, float.NaN, float.NaN);
	}

	/// <summary>
	/// When layout is skipped, the input shape is returned as is. Otherwise the resolved brush goes
	/// to SetStroke and the outline to SetFill, the same pairing BuildGlyphShapes uses, and either
	/// is applied only when it resolved to something where cezx is false. The copy is then wrapped
	/// in a group and passed through the layout pipeline with all collected effects.
	/// </summary>
	public LayoutNode2 LayoutRun(DrawingShape shape)
	{
		if (this.skipLayout)
		{
			return shape;
		}
		DrawingShape copy = new DrawingShape(LineIntersector.eozy(shape.GetPath(), shape.GetFill()));
		if (shape.GetFill() != null && shape.GetFill().eiam() != null)
		{
			copy.SetStroke(shape.GetFill().eiam());
		}
		AnchorResult brush = this.ResolveShapeBrush(copy, this.fillFormat, ConfigurationSource.Point);
		StrokeStyle stroke = this.CreateShapeOutline(copy, ConfigurationSource.Point);
		if (brush != null && !brush.cezx())
		{
			copy.SetStroke(brush);
		}
		if (stroke != null && stroke.eiam() != null && !stroke.eiam().cezx())
		{
			copy.SetFill(stroke);
		}
		GroupShape4 group = new GroupShape4(null);
		group.AppendChild(copy);
		return (GroupShape4)LayoutPipeline.dmmg(this.effects, group, this.pageContext, ConfigurationSource.Emu, (LayoutDecoration)null, TextRunKind.Text, false, false);
	}

	public LayoutNode2 LayoutShapeAt(ClusterRun run, float offset, float width)
	{
		if (!this.ShouldLayout(run))
		{
			return run;
		}
		AnchorResult brush = this.ResolveTextBrush(run, this.fillFormat, offset, width);
		StrokeStyle stroke = this.CreateTextOutline(run, offset, width);
		// A brush for which cezx holds, with no outline, needs no effect layers: aifl is called on
		// the run and the run itself is returned.
		if (brush != null && brush.cezx() && stroke == null)
		{
			run.aifl();
			return run;
		}
		ColorValue color = ShapeLayout2.ResolveTextColor(run, brush);
		if (brush == null)
		{
			brush = new ShadingEffect(run.aiev());
		}
		// Glyph outlines have to be drawn when the brush kind is non-zero, when there is an
		// outline, or when a perspective shadow needs glyph paths.
		bool drawGlyphs = brush.dfzd() != 0 || stroke != null || this.effects[EffectKindEnum.PerspectiveShadow] != null;
		ClusterRun textRun = run;
		// The recoloured copy is made only for the plain-text path. When glyphs are drawn, the
		// text run is replaced below instead.
		if (!drawGlyphs && color != run.aiev())
		{
			textRun = ShapeLayout2.CopyWithColor(run, color, ColorValue.azgt);
		}
		// Nothing to draw and no effects means the possibly recoloured run stands alone, without a
		// container.
		if (!drawGlyphs && this.effects.ctoy() == 0)
		{
			return textRun;
		}
		// Children are added in this order: glow, shadow, glyph shapes, perspective shadow, then
		// the text run. The reflection is inserted at index 0, ahead of all of them.
		CompositeNode6 container = new CompositeNode6(NodeFlags.TextEffect);
		this.AddGlow(run, container);
		this.AddShadow(run, container);
		if (drawGlyphs)
		{
			GroupShape4 glyphs = ShapeLayout2.BuildGlyphShapes(run, stroke, brush, this.Warnings(), true);
			if (glyphs.ChildCount() > 0)
			{
				container.AppendChild(glyphs);
				// Once glyph shapes carry the visible text, the run is copied with colour azgt for
				// both fore and back colours. If no glyph could be built, the run keeps its colour
				// and a warning is logged.
				textRun = ShapeLayout2.CopyWithColor(run, ColorValue.azgt);
			}
			else
			{
				this.Warnings().Log(LogLevel.Warning, DiagnosticCode.TextEffects, StringTable.cgza(1247150697));
			}
		}
		this.AddReflection(textRun, container);
		this.AddPerspectiveShadow(run, container);
		container.AppendChild(textRun);
		return container;
	}

	/// <summary>
	/// Layout is refused when it is switched off, when dwlf rejects the trimmed text, when the
	/// drawing is in Simplified measure mode, or when axsu matches the series group.
	/// </summary>
	private bool ShouldLayout(ClusterRun run)
	{
		if (this.skipLayout)
		{
			return false;
		}
		if (!StringHelper.dwlf(run.aiey().Trim()))
		{
			return false;
		}
		if (this.pageContext.GetDrawing().byrg() == MeasureMode.Simplified)
		{
			return false;
		}
		if (ShapeTypeChecker.axsu(this.seriesGroup, null))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// For a brush of kind 0, the shading colour is also written back onto the run as a side
	/// effect. A non-zero kind gives azgt, and no brush keeps the run's own colour.
	/// </summary>
	private static ColorValue ResolveTextColor(ClusterRun run, AnchorResult brush)
	{
		ColorValue color;
		if (brush == null)
		{
			color = run.aiev();
		}
		else if (brush.dfzd() == 0)
		{
			color = ((ShadingEffect)brush).cezw();
			run.aiet(color);
		}
		else
		{
			color = ColorValue.azgt;
		}
		return color;
	}

	/// <summary>
	/// The reflection is rendered from a group holding the container built so far plus a fresh copy
	/// of the run. Bounds are measured on that last child only. The image is shifted by minus twice
	/// the descent, for example descent 3 gives −6, and is inserted at index 0.
	/// </summary>
	private void AddReflection(ClusterRun run, CompositeNode4 container)
	{
		ShadowFormat reflection = (ShadowFormat)this.effects[EffectKindEnum.Reflection];
		if (reflection == null)
		{
			return;
		}
		GroupShape4 source = new GroupShape4(null);
		source.AppendChild(container);
		source.AppendChild(new ClusterRun(run.aieu(), run.aiev(), run.aiew(), run.aiex(), run.aiey(), run.aifk()));
		RectangleF bounds = this.Bounds().ejfk(source[source.ChildCount() - 1]);
		RenderContext2 context = new RenderContext2(this.pageContext, bounds, ConfigurationSource.Emu, null, TextRunKind.Text, false, false);
		ImageRenderer renderer = new ImageRenderer(reflection, context);
		float shift = -run.aieu().GetDescent() * 2f;
		GroupShape4 image = renderer.Layout(source);
		if (image == null)
		{
			return;
		}
		if (image.aifb() == null)
		{
			image.aifb(new AffineMatrix());
		}
		image.aifb().Translate(0f, shift, MatrixOrder.Append);
		container.InsertChild(0, image);
	}

	private void AddGlow(ClusterRun run, CompositeNode4 container)
	{
		ExpressionSource glow = (ExpressionSource)this.effects[EffectKindEnum.Glow];
		if (glow == null)
		{
			return;
		}
		GroupShape4 group = this.Renderer().Render(run, glow, this.Settings());
		container.AppendChild(group);
	}

	private void AddShadow(ClusterRun run, CompositeNode4 container)
	{
		ShadowEffect shadow = (ShadowEffect)this.effects[EffectKindEnum.Shadow];
		if (shadow == null)
		{
			return;
		}
		GroupShape4 group = this.Renderer().Render(run, shadow, this.Settings());
		container.AppendChild(group);
	}

	/// <summary>
	/// Shadow images and glyph paths are paired by index. The glyphs are built without the run
	/// transform, and each group takes the glyph's path, or null when the entry is not a
	/// DrawingShape. Each image is moved by the first x and y offsets, and the run transform is
	/// applied per group.
	/// </summary>
	private void AddPerspectiveShadow(ClusterRun run, CompositeNode4 container)
	{
		FormulaElement shadow = (FormulaElement)this.effects[EffectKindEnum.PerspectiveShadow];
		if (shadow == null)
		{
			return;
		}
		tpx offsets = new tpx(shadow, this.Settings());
		GroupShape4 images = this.Renderer().Render(run, shadow, this.Settings());
		GroupShape4 glyphs = ShapeLayout2.BuildGlyphShapes(run, null, new ShadingEffect(ColorValue.azbo), this.Warnings(), false);
		if (glyphs.ChildCount() == 0)
		{
			this.Warnings().Log(LogLevel.Warning, DiagnosticCode.TextEffects, StringTable.cgza(1247150638));
			return;
		}
		GroupShape4 result = new GroupShape4(null);
		for (int i = 0; i < images.ChildCount(); i++)
		{
			GroupShape4 group = new GroupShape4(null);
			DrawingShape glyph = glyphs[i] as DrawingShape;
			group.aifc(glyph != null ? glyph.GetPath() : null);
			ImageNode2 image = (ImageNode2)images[i];
			image.zwa(new PointF(image.zwc().X + (float)offsets.bypg(0), image.zwc().Y + (float)offsets.byph(0)));
			group.AppendChild(image);
			if (run.aifb() != null)
			{
				group.aifb(run.aifb());
			}
			result.AppendChild(group);
		}
		container.AppendChild(result);
	}

	/// <summary>
	/// The outline's brush comes from the line format's own fill, resolved over the same text box
	/// as the main fill.
	/// </summary>
	private StrokeStyle CreateTextOutline(ClusterRun run, float offset, float width)
	{
		StrokeStyle stroke = this.CreateOutlineStroke();
		if (stroke == null)
		{
			return null;
		}
		stroke.eiae(this.ResolveTextBrush(run, this.lineFormat.Format(), offset, width));
		return stroke;
	}

	private StrokeStyle CreateShapeOutline(DrawingShape shape, ConfigurationSource unit)
	{
		StrokeStyle stroke = this.CreateOutlineStroke();
		if (stroke == null)
		{
			return null;
		}
		stroke.eiae(this.ResolveShapeBrush(shape, this.lineFormat.Format(), unit));
		return stroke;
	}

	/// <summary>
	/// Returns null for an empty segment, or when adyp holds for the raw width. The line format's
	/// fill is swapped for a solid azfq fill only while the stroke is created, then put back.
	/// Callers replace the stroke's brush afterwards anyway.
	/// </summary>
	private StrokeStyle CreateOutlineStroke()
	{
		if (ChartRenderHelper.IsEmptySegment(this.lineFormat) || MathUtil.adyp(this.lineFormat.RawWidth()))
		{
			return null;
		}
		FillFormat2 format = this.lineFormat.Format();
		this.lineFormat.Format(new FormulaNode(ColorSource.cajk(ColorValue.azfq)));
		StrokeStyle stroke = this.lineFormat.CreateStroke(this.boundsSource, true);
		this.lineFormat.Format(format);
		return stroke;
	}

	/// <summary>
	/// The box starts at the run origin minus the offset and one ascent above it, and it is one
	/// line high. For origin (100, 50), no offset, ascent 10, run width 40 and line height 14, the
	/// box is (100, 40, 40, 14).
	/// </summary>
	private AnchorResult ResolveTextBrush(ClusterRun run, FillFormat2 format, float offset, float width)
	{
		if (format == null)
		{
			return null;
		}
		float left = float.IsNaN(offset) ? 0f : offset;
		float boxWidth = float.IsNaN(width) ? run.aife().Width : width;
		PointF origin = run.aiex();
		RectangleF bounds = new RectangleF(origin.X - left, origin.Y - run.aieu().GetAscent(), boxWidth, run.aieu().GetLineHeight());
		return this.ResolveBrush(format, bounds);
	}

	/// <summary>
	/// The shape bounds are scaled by 12700 divided by the unit's integer value before the brush is
	/// resolved.
	/// </summary>
	private AnchorResult ResolveShapeBrush(DrawingShape shape, FillFormat2 format, ConfigurationSource unit)
	{
		if (format == null)
		{
			return null;
		}
		float scale = 12700f / (int)unit;
		AffineMatrix matrix = new AffineMatrix();
		matrix.Scale(scale, scale, MatrixOrder.Append);
		RectangleF bounds = this.Bounds().ejfk(shape);
		bounds = matrix.TransformRectangle(bounds);
		return this.ResolveBrush(format, bounds);
	}

	/// <summary>
	/// The shared bounds source is pointed at the given box only for the duration of the call, and
	/// the previous shape and bounds are restored in finally. Because of this, nested or later
	/// resolutions see the state they expect.
	/// </summary>
	private AnchorResult ResolveBrush(FillFormat2 format, RectangleF bounds)
	{
		IBoundsSource source = this.boundsSource;
		DrawingShape shape = DrawingShape.ciot(bounds);
		DrawingShape previousShape = source.fbbp();
		RectangleF previousBounds = source.fbbk();
		try
		{
			source.fbbh(shape);
			source.fbbh(bounds);
			return format.GetDefaultValue(source);
		}
		finally
		{
			source.fbbh(previousShape);
			source.fbbh(previousBounds);
		}
	}

	private static ClusterRun CopyWithColor(ClusterRun run, ColorValue color)
	{
		return ShapeLayout2.CopyWithColor(run, color, color);
	}

	/// <summary>
	/// The copy keeps the run's font, origin, text and other data and its transform, and only the
	/// two colours change.
	/// </summary>
	private static ClusterRun CopyWithColor(ClusterRun run, ColorValue foreColor, ColorValue backColor)
	{
		ClusterRun result = new ClusterRun(run.aieu(), foreColor, backColor, run.aiex(), run.aiey(), run.aife(), run.aifk(), run.aifa());
		result.aifb(run.aifb());
		return result;
	}

	/// <summary>
	/// The x position advances by every code point's width, including skipped whitespace and code
	/// points that have no path. A glyph at x = 10 with width 6 therefore puts the next one at 16.
	/// Glyphs are placed on the run's baseline y.
	/// </summary>
	private static GroupShape4 BuildGlyphShapes(ClusterRun run, StrokeStyle stroke, AnchorResult brush, IWarningSink warnings, bool applyTransform)
	{
		GroupShape4 result = new GroupShape4(null);
		GlyphMapper mapper = new GlyphMapper(run.aieu(), run.aiey(), false, false);
		float x = run.aiex().X;
		foreach (int codePoint in new CodePointEnumerable(run.aiey()))
		{
			float advance = run.aieu().GetCharWidth(codePoint);
			if (advance > 0f && !char.IsWhiteSpace((char)codePoint))
			{
				Brush4 path = mapper.akly(codePoint);
				if (path != null)
				{
					DrawingShape glyph = new DrawingShape(path);
					ShapeLayout2.PlaceGlyph(glyph, x, run.aiex().Y);
					glyph.SetFill(stroke);
					glyph.SetStroke(brush);
					ShapeLayout2.ApplyFontStyle(result, glyph, run, stroke, brush, applyTransform);
					if (applyTransform && run.aifb() != null)
					{
						glyph.ApplyTransform(run.aifb());
					}
					result.AppendChild(glyph);
				}
			}
			x += advance;
		}
		return result;
	}

	private static void PlaceGlyph(DrawingShape glyph, float x, float y)
	{
		AffineMatrix matrix = new AffineMatrix();
		matrix.Translate(x, y, MatrixOrder.Append);
		glyph.ApplyTransform(matrix);
	}

	/// <summary>
	/// Italic applies the skew from aiet. Bold is simulated only when a brush exists and cezx is
	/// false: the extra width is 2% of the font size, so size 20 gives 0.4. With an outline of
	/// width 1, the glyph is shrunk, its stroke narrows to 0.6, and a cloned outline of width 1.4
	/// is added to the group before the glyph.
	/// </summary>
	private static void ApplyFontStyle(GroupShape4 group, DrawingShape glyph, ClusterRun run, StrokeStyle stroke, AnchorResult brush, bool applyTransform)
	{
		if (run.aieu().IsItalic())
		{
			AffineMatrix skew = run.aiet();
			glyph.ApplyTransform(skew);
		}
		if (run.aieu().IsBold() && brush != null && !brush.cezx())
		{
			float boldWidth = run.aieu().GetSize() * 0.02f;
			if (stroke != null)
			{
				float strokeWidth = stroke.eiai();
				ShapeLayout2.ShrinkGlyph(glyph);
				DrawingShape outline = glyph.CloneShape();
				if (strokeWidth > boldWidth)
				{
					glyph.SetFill(stroke.eiae());
					glyph.GetFill().eiae(strokeWidth - boldWidth);
				}
				else
				{
					glyph.SetFill(new StrokeStyle(brush, boldWidth - strokeWidth));
				}
				outline.SetFill(stroke.eiae());
				outline.GetFill().eiae(strokeWidth + boldWidth);
				if (applyTransform && run.aifb() != null)
				{
					outline.ApplyTransform(run.aifb());
				}
				group.AppendChild(outline);
				return;
			}
			glyph.SetFill(new StrokeStyle(brush, boldWidth));
		}
	}

	/// <summary>
	/// Scales the glyph by 0.98 about the centre of its path bounds, widened by half the current
	/// stroke width, so the glyph stays centred.
	/// </summary>
	private static void ShrinkGlyph(DrawingShape glyph)
	{
		float halfWidth = glyph.GetFill().eiai() / 2f;
		RectangleF bounds = BrushBounds.dwxl(glyph.GetPath(), halfWidth);
		float centerX = bounds.X + bounds.Width / 2f;
		float centerY = bounds.Y + bounds.Height / 2f;
		AffineMatrix matrix = new AffineMatrix();
		matrix.Translate(-centerX, -centerY, MatrixOrder.Append);
		matrix.Multiply(new AffineMatrix(0.98f, 0f, 0f, 0.98f, 0f, 0f), MatrixOrder.Append);
		matrix.Translate(centerX, centerY, MatrixOrder.Append);
		glyph.ApplyTransform(matrix);
	}

	public double TopOffset()
	{
		if (double.IsNaN(this.topOffset))
		{
			this.CalculateOffsets();
		}
		return this.topOffset;
	}

	public double BottomOffset()
	{
		if (double.IsNaN(this.bottomOffset))
		{
			this.CalculateOffsets();
		}
		return this.bottomOffset;
	}

	public bool IsVisibleOutline()
	{
		return this.fillFormat != null && this.fillFormat.FillKind() == TextRunKind.Outline;
	}

	/// <summary>
	/// A sample run at the origin is laid out with every effect. The amount by which the effect
	/// node extends above and below the plain run is then expressed in line heights. For example,
	/// node top −3, run top 0 and line height 12 give 0.25, and values at or below zero become 0.
	/// </summary>
	private void CalculateOffsets()
	{
		ClusterRun run = new ClusterRun(this.fontRun, new ShadingEffect(ColorValue.azbo), PointF.Empty, StringTable.cgza(1247084107), 0f);
		LayoutNode2 node = this.LayoutShape(run);
		RectangleF runBounds = this.Bounds().ejfk(run);
		RectangleF nodeBounds = this.Bounds().ejfk(node);
		double top = runBounds.Top - nodeBounds.Top;
		double bottom = nodeBounds.Bottom - runBounds.Bottom;
		this.topOffset = top > 0.0 ? top / this.fontRun.GetLineHeight() : 0.0;
		this.bottomOffset = bottom > 0.0 ? bottom / this.fontRun.GetLineHeight() : 0.0;
	}

	/// <summary>
	/// Created on first use and reused for all later bounds measurements.
	/// </summary>
	private BoundsCalculator Bounds()
	{
		if (this.boundsCalculator == null)
		{
			this.boundsCalculator = new BoundsCalculator();
		}
		return this.boundsCalculator;
	}

	private ColorContext Settings()
	{
		return this.pageContext.GetSettings();
	}

	private TextRenderer2 Renderer()
	{
		return this.pageContext.GetFootnotes();
	}

	private IWarningSink Warnings()
	{
		return this.pageContext.GetFrame();
	}
}

/// <summary>
/// A named format built from one fixed name, a true flag, TextSymbol027 as its main value, and an
/// array of TextSymbol027 and TextSymbol028.
/// </summary>
internal sealed class FallbackRuleSet : NamedFormat
{
	internal FallbackRuleSet() : base(StringTable.cgza(1247615809), true, Value2.TextSymbol027, ArrayBuilder.alaj(new Value2[]
	{
		Value2.TextSymbol027,
		Value2.TextSymbol028
	}))
	{
	}
}

/// <summary>
/// Each instance holds exactly one of the two handles, because each constructor sets one and
/// rejects null.
/// </summary>
internal sealed class DelegatingWrapper : DocumentHandleBase, IEncodableValue
{
	private readonly syj shape;

	private readonly jfp group;

	public DelegatingWrapper(syj shape)
	{
		this.shape = shape ?? throw new ArgumentNullException(StringTable.cgza(1245997976));
	}

	public DelegatingWrapper(jfp group)
	{
		this.group = group ?? throw new ArgumentNullException(StringTable.cgza(1245997973));
	}

	/// <summary>
	/// An existing wrapper is returned as is. Otherwise the shape conversion is tried first, then a
	/// value source for which bqro(0) holds, which becomes a group. Null is returned when neither
	/// applies.
	/// </summary>
	public static DelegatingWrapper Wrap(DocumentHandleBase handle)
	{
		if (handle == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245997954));
		}
		DelegatingWrapper wrapper = handle as DelegatingWrapper;
		if (wrapper != null)
		{
			return wrapper;
		}
		syj shape = syj.eclt(handle);
		if (shape != null)
		{
			return new DelegatingWrapper(shape);
		}
		ValueSource2 source = ValueSource2.bqrl(handle);
		if (source != null && source.bqro(0))
		{
			return new DelegatingWrapper(jfp.cfhu(source, false));
		}
		return null;
	}

	public syj GetShape()
	{
		return this.shape;
	}

	public jfp GetGroup()
	{
		return this.group;
	}

	/// <summary>
	/// A shape delegates to its own data handle. A group is wrapped in an explicit tag 0 with the
	/// false flag.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		if (this.shape != null)
		{
			return this.shape.GetDataHandle();
		}
		return new ExplicitTag(false, 0, (DocumentHandleBase)this.group);
	}
}

internal sealed class WidthMetrics : IMeasureCalculator
{
	private readonly double factor;

	public WidthMetrics(double factor)
	{
		this.factor = factor;
	}

	/// <summary>
	/// Scales the line's total width by the factor, so a width of 100 at factor 1.2 gives 120.
	/// </summary>
	public double MeasureWidth(mer line)
	{
		return WidthMetrics.GetTotalWidth(line) * this.factor;
	}

	/// <summary>
	/// Spreads the added width over the characters: width 100, factor 1.2 and 40 characters give
	/// 100 × 0.2 / 40 = 0.5. A line with no characters gives 0.
	/// </summary>
	public double MeasureHeight(mer line)
	{
		int count = WidthMetrics.CountCharacters(line);
		double width = WidthMetrics.GetTotalWidth(line);
		if (count == 0)
		{
			return 0.0;
		}
		return width * (this.factor - 1.0) / (double)count;
	}

	private static int CountCharacters(mer line)
	{
		int count = 0;
		foreach (TextRun2 run in line.ctoo().aiyr())
		{
			count += run.byqq().Length;
		}
		return count;
	}

	private static double GetTotalWidth(mer line)
	{
		return line.ctoo().aiys();
	}
}

internal sealed class BoldTextFieldUpdater : FieldResult2
{
	private readonly string text;

	internal BoldTextFieldUpdater(Field field, string text) : base(field)
	{
		this.text = text;
	}

	/// <summary>
	/// The text is written in bold at the end of the field's range, inside the using scope opened
	/// on the field.
	/// </summary>
	internal override void UpdateContent()
	{
		using (base.ecmv().ffdn().cgvk())
		{
			DocumentBuilder documentBuilder = new DocumentBuilder(base.ecmu());
			documentBuilder.MoveTo(base.ecmv().End);
			documentBuilder.Bold = true;
			documentBuilder.Write(this.text);
		}
	}
}

/// <summary>
/// Keeps state between calls: the stream last read, plus a list of held-back items and an index
/// into it.
/// </summary>
internal sealed class RecordReader2
{
	private static readonly ObjectDeserializer deserializer = new ObjectDeserializer(StringTable.cgza(1246133816));

	private AlgorithmParameters pendingItems;

	private int pendingIndex;

	private Stream currentStream;

	public RecordReader2()
	{
	}

	/// <summary>
	/// When the first element of a list with more than one element equals the cbys key, the second
	/// element's seed items become the pending list, and the first record in it is returned. Any
	/// other list is a single record.
	/// </summary>
	private DigitalSignature2 ReadFromAsn1(Asn1Reader reader)
	{
		ValueList2 list = (ValueList2)reader.dlyo();
		if (list.Count > 1 && list[0] is ItemKey2 && list[0].Equals(StyleKeys.cbys))
		{
			this.pendingItems = DomainParameters.FromObject(ValueList2.brye((ValueSource2)list[1], true)).GetSeed();
			return this.ReadPending();
		}
		return new DigitalSignature2(ConfigEnvelope.daii((object)list));
	}

	private DigitalSignature2 ReadDecoded(Stream stream)
	{
		ValueList2 list = RecordReader2.deserializer.azny(stream);
		if (list != null)
		{
			return new DigitalSignature2(ConfigEnvelope.daii((object)list));
		}
		return null;
	}

	/// <summary>
	/// Items that are not ValueList2 are skipped. The index advances past each item read, so the
	/// next call resumes after the last record returned, and null means the list is exhausted.
	/// </summary>
	private DigitalSignature2 ReadPending()
	{
		if (this.pendingItems != null)
		{
			while (this.pendingIndex < this.pendingItems.Count)
			{
				object item = this.pendingItems[this.pendingIndex++];
				if (item is ValueList2)
				{
					return new DigitalSignature2(ConfigEnvelope.daii(item));
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The byte array is read through a new stream, so any items pending from an earlier stream are
	/// dropped.
	/// </summary>
	public DigitalSignature2 ReadFirst(byte[] b)
	{
		MemoryStream memoryStream = new MemoryStream(b, false);
		DigitalSignature2 result;
		try
		{
			result = this.ReadNext(memoryStream);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	public IList<DigitalSignature2> ReadAllFromBytes(byte[] b)
	{
		MemoryStream memoryStream = new MemoryStream(b, false);
		IList<DigitalSignature2> result;
		try
		{
			result = this.ReadAllFromStream(memoryStream);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	/// <summary>
	/// Passing a different stream than before resets the pending state. While items are pending
	/// they are returned first. When they run out, one null is returned and state is cleared, so a
	/// following call reads the stream again.
	/// </summary>
	public DigitalSignature2 ReadNext(Stream s)
	{
		if (s == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246202464));
		}
		if (!s.CanRead)
		{
			throw new ArgumentException(StringTable.cgza(1246205468), StringTable.cgza(1246202461));
		}
		if (this.currentStream == null)
		{
			this.currentStream = s;
			this.pendingItems = null;
			this.pendingIndex = 0;
		}
		else if (!object.ReferenceEquals(this.currentStream, s))
		{
			this.currentStream = s;
			this.pendingItems = null;
			this.pendingIndex = 0;
		}
		try
		{
			if (this.pendingItems != null)
			{
				if (this.pendingIndex != this.pendingItems.Count)
				{
					return this.ReadPending();
				}
				this.pendingItems = null;
				this.pendingIndex = 0;
				return null;
			}
			// The first byte is only peeked. A seekable stream steps back one byte. Otherwise s is
			// wrapped in a RewindableStream handed that byte, and later reads use the wrapper.
			int firstByte = s.ReadByte();
			if (firstByte < 0)
			{
				return null;
			}
			if (s.CanSeek)
			{
				s.Seek(-1L, SeekOrigin.Current);
			}
			else
			{
				RewindableStream rewindableStream = new RewindableStream(s);
				rewindableStream.ennv(firstByte);
				s = rewindableStream;
			}
			// A first byte of 48 routes to the ASN.1 reader, and any other value goes to the
			// deserializer.
			if (firstByte != 48)
			{
				return this.ReadDecoded(s);
			}
			Asn1Reader reader = new Asn1Reader(s, int.MaxValue, true);
			try
			{
				return this.ReadFromAsn1(reader);
			}
			finally
			{
				((IDisposable)reader).Dispose();
			}
		}
		catch (DocumentException2)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new DocumentException2(StringTable.cgza(1246202442), ex);
		}
	}

	public IList<DigitalSignature2> ReadAllFromStream(Stream s)
	{
		return new List<DigitalSignature2>(this.EnumerateRecords(s));
	}

	/// <summary>
	/// Records are read lazily and the sequence stops at the first null, so a held-back list that
	/// runs out ends the enumeration.
	/// </summary>
	public IEnumerable<DigitalSignature2> EnumerateRecords(Stream s)
	{
		DigitalSignature2 record;
		while ((record = this.ReadNext(s)) != null)
		{
			yield return record;
		}
	}
}
