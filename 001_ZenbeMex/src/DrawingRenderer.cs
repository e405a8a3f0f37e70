/*
 * Walks a layout tree as a visitor and writes each visited node as elements and attributes through
 * the base class writer, asking the renderer for font names, image sizes and options. Groups open
 * an element in Enter and close it in the matching Leave, while paths, images and object records
 * are written as self-closed elements. Consecutive plain text runs share one lazily opened wrapper
 * element tracked by isDefaultStyleOpen; the group, path, image and object visitors close it
 * first, and Leave() closes it and flushes the writer. The export mode chooses glyph-by-glyph or
 * text output for runs and also decides whether the wrapper may close at all.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DrawingRenderer : ElementWriterBase
{
	/// <summary>
	/// True while the shared wrapper opened by OpenDefaultStyle is still open; only
	/// CloseDefaultStyle resets it.
	/// </summary>
	private bool isDefaultStyleOpen;
	private SizeF canvasSize;
	private readonly ImageRenderer2 renderer;
	private readonly PathDataWriter pathWriter = new PathDataWriter(true);

	internal DrawingRenderer(ImageRenderer2 dbrenderer) : base(dbrenderer)
	{
		renderer = dbrenderer;
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(LayoutItem2 parentshape)
	{
		// Only records the size for GetCanvasSize; nothing is written for the layout root itself.
		canvasSize = parentshape.bowq();
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Leave()
	{
		// Closes a wrapper left open by a trailing text run before flushing, so the output does
		// not end inside an unclosed element; in DualOnly mode the wrapper is never opened.
		CloseDefaultStyle();
		GetWriter().Flush();
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(GroupShape4 shape)
	{
		// A group must not end up inside the shared text wrapper, so any open wrapper is closed
		// before the node starts.
		CloseDefaultStyle();
		WriteNodeStart(shape.etjh(), true);
		// The extra element is written only when all three checks pass and a transform exists; its
		// x and y come from the transform offsets and its width and height from the node's eyss()
		// size.
		if (ElementWriterBase.HasText(shape) && ElementWriterBase.IsEmptyContainer(shape) && shape.GetFirst() != null)
		{
			GetWriter().WriteStartElement(StringTable.cgza(1247208258));

			GetWriter().WriteAttribute(StringTable.cgza(1247031777), AttributeFormatter.FormatSingle(shape.GetFirst().GetOffsetX(), true));
			GetWriter().WriteAttribute(StringTable.cgza(1247022065), AttributeFormatter.FormatSingle(shape.GetFirst().GetOffsetY(), true));

			GetWriter().WriteAttribute(StringTable.cgza(1247139337), AttributeFormatter.FormatSingle(shape.etjh().eyss().Width, true));
			GetWriter().WriteAttribute(StringTable.cgza(1247139313), AttributeFormatter.FormatSingle(shape.etjh().eyss().Height, true));

			GetWriter().WriteAttribute(StringTable.cgza(1247210091), StringTable.cgza(1247207928));
			GetWriter().EndElement();
		}

		// This element stays open for the group's children and is closed by Leave(GroupShape4).
		GetWriter().WriteStartElement(StringTable.cgza(1247080718));
		if (shape.GetFirst() != null && !shape.GetFirst().IsIdentity())
		{
			GetWriter().WriteAttribute(StringTable.cgza(1247080756), AttributeFormatter.FormatRoundedBounds(shape.GetFirst()));
		}
		// The string from GetFontName is wrapped with a format string and written only when
		// StringHelper.dwlf accepts it; the same pattern recurs for paths and text runs.
		string imageUri = renderer.GetFontName(shape.GetSecond());
		if (StringHelper.dwlf(imageUri))
		{
			GetWriter().WriteAttribute(StringTable.cgza(1247208319), string.Format(StringTable.cgza(1247211009), imageUri));
		}
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Leave(GroupShape4 shape)
	{
		// Closing the wrapper first keeps nesting balanced: a wrapper opened by a text child
		// inside the group must end before the group element does.
		CloseDefaultStyle();
		GetWriter().EndElement();
		WriteNodeEnd(shape.etjh());
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(DrawingShape shape)
	{
		CloseDefaultStyle();

		// Both colors are resolved up front; without a GetFill object the fill color falls back to
		// a fixed string.
		String strokeColor = renderer.GetWriterText(shape.GetStroke());
		String fillColor = shape.GetFill() != null ? renderer.GetWriterText(shape.GetFill().eiam()) : StringTable.cgza(1247103498);

		GetWriter().WriteStartElement(StringTable.cgza(1247105220));
		GetWriter().WriteAttribute(StringTable.cgza(1247024257), pathWriter.ConvertPath(shape.GetPath()));
		if (shape.GetFirst() != null && !shape.GetFirst().IsIdentity())
		{
			GetWriter().WriteAttribute(StringTable.cgza(1247080756), AttributeFormatter.FormatRoundedBounds(shape.GetFirst()));
		}

		string imageUri = renderer.GetFontName(shape.GetSecond());
		if (StringHelper.dwlf(imageUri))
		{
			GetWriter().WriteAttribute(StringTable.cgza(1247208319), string.Format(StringTable.cgza(1247211009), imageUri));
		}
		StrokeStyle lineInfo;
		// GetFill returns a StrokeStyle, and only when it exists are the width, cap, join, eian
		// and dash attributes written, all read from the style AdjustPen returns.
		if (shape.GetFill() != null)
		{
			lineInfo = AdjustPen(shape.GetFill());
			if (!MathUtil.adyg(shape.GetFill().eiai()))
				GetWriter().WriteAttribute(StringTable.cgza(1247207918), AttributeFormatter.FormatSingle(lineInfo.eiai(), true));
			GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207891), StyleFormatter.FormatLineCap(lineInfo.eiaj()), StringTable.cgza(1247207878));
			GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207859), StyleFormatter.FormatLineJoin(lineInfo.eial()), StringTable.cgza(1247207845));
			GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207825), AttributeFormatter.FormatSingle(lineInfo.eian(), true), StringTable.cgza(1247088225));
			// This color attribute uses fillColor, which came from this same style's eiam, and its
			// alpha comes from UnitConverter3.cwcz.
			if (lineInfo.eiam() != null)
			{
				GetWriter().WriteAttribute(StringTable.cgza(1247209888), fillColor);
				float k = UnitConverter3.cwcz(lineInfo.eiam());
				GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207801), AttributeFormatter.FormatSingle(k, false), StringTable.cgza(1247029289));
			}

			// Dash output needs a nonzero eiaq and a non-empty array; the offset and the array are
			// both scaled by the width eiai, so offset 2 with width 3 writes 6.
			if (lineInfo.eiaq() != 0 && lineInfo.eias() != null && lineInfo.eias().Length > 0)
			{
				GetWriter().WriteAttribute(StringTable.cgza(1247207788), AttributeFormatter.FormatSingle(lineInfo.eiao() * lineInfo.eiai(), true));
				GetWriter().WriteAttribute(StringTable.cgza(1247207764), AttributeFormatter.FormatArray(lineInfo.eias(), lineInfo.eiai()));
			}
		}

		// The stroke color and its alpha are written for every path, with or without a style
		// object.
		GetWriter().WriteAttribute(StringTable.cgza(1247210091), strokeColor);
		float alpha = UnitConverter3.cwcz(shape.GetStroke());
		GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207741), AttributeFormatter.FormatSingle(alpha, false), StringTable.cgza(1247029289));

		// The last attribute's value depends only on whether cmcu() of the path is zero.
		String lineAlignment = shape.GetPath().cmcu() == 0 ? StringTable.cgza(1247207708) : StringTable.cgza(1247207714);
		GetWriter().WriteAttribute(StringTable.cgza(1247207694), lineAlignment);
		GetWriter().EndElement();
	}

	/// <summary>
	/// Works on the object returned by pen.eiae() but reads the dash array from pen; the array is
	/// cloned before it is changed, so pen's own array keeps its values.
	/// </summary>
	private static StrokeStyle AdjustPen(StrokeStyle pen)
	{
		StrokeStyle newPen = pen.eiae();
		float[] dashPattern = pen.eias();

		// Applies to round line and dash caps, or to a flat dash cap with a square line cap:
		// entries where MathUtil.adye(i) holds grow by 1 and the others shrink by 1, so if adye
		// holds for index 0 but not for 1, [3, 2] becomes [4, 1]. A flat dash cap also lowers eiao
		// by 0.5 through eiag.
		if (pen.eiaj() == LineCap.Round && pen.eiap() == DashCap.Round
			|| pen.eiap() == DashCap.Flat && pen.eiaj() == LineCap.Square)
		{
			dashPattern = dashPattern != null ? (float[])dashPattern.Clone() : null;
			for (int i = 0; dashPattern != null && i < dashPattern.Length; i++)
			{
				if (MathUtil.adye(i))
					dashPattern[i] = dashPattern[i] + 1;
				else
					dashPattern[i] = dashPattern[i] - 1;
			}

			if (pen.eiap() == DashCap.Flat)
				newPen.eiag(pen.eiao() - 0.5f);
		}

		// Every result, adjusted or not, passes through CollapseDashPattern before it is set on
		// the returned style.
		newPen.eiae(CollapseDashPattern(dashPattern));
		return newPen;
	}

	/// <summary>
	/// Halves a pattern whose two halves match, when its length is above 1 and fails MathUtil.adye.
	/// With a qualifying length of 4, [4, 2, 4, 2] compares index 0 with 2 and 1 with 3 and becomes
	/// [4, 2]; [4, 2, 3, 2] comes back unchanged at the first mismatch. Null and single-entry
	/// arrays are returned as given.
	/// </summary>
	private static float[] CollapseDashPattern(float[] dashPattern)
	{
		if (dashPattern != null && dashPattern.Length > 1 && !MathUtil.adye(dashPattern.Length))
		{
			int halfLength = dashPattern.Length / 2;
			float[] halfPattern = new float[halfLength];
			for (int i = 0; i < halfLength; i++)
			{
				if (dashPattern[i] != dashPattern[i + halfLength])
				{
					return dashPattern;
				}

				halfPattern[i] = dashPattern[i];
			}

			dashPattern = halfPattern;
		}

		return dashPattern;
	}

	/// <summary>
	/// Visitor implementation.
	///图像的游览。
	/// </summary>
	internal override void Enter(ImageNode2 shape)
	{
		CloseDefaultStyle();
		GetWriter().WriteStartElement(StringTable.cgza(1247210890));

		// The transform maps the bitmap size from ComputeImageSize onto zwd() and then translates
		// by zwc(). For example, a zwd width of 200 over a bitmap width of 100 passes 2 to
		// UnitConverter4.dorp for the x factor.
		Size bmpSize = renderer.ComputeImageSize(shape.zwf(), shape.zwh());
		AffineMatrix imageTransform = new AffineMatrix();
		imageTransform.Scale(
			(float)UnitConverter4.dorp(shape.zwd().Width / bmpSize.Width),
			(float)UnitConverter4.dorp(shape.zwd().Height / bmpSize.Height), MatrixOrder.Append);
		imageTransform.Translate(shape.zwc().X, shape.zwc().Y, MatrixOrder.Append);

		// The reference value is a fixed prefix plus what cevm().enly returns for the same inputs
		// and the computed size.
		GetWriter().WriteAttribute(StringTable.cgza(1247210880), StringTable.cgza(1247086518) + cevm().enly(shape.zwf(), shape.zwh(), bmpSize));

		GetWriter().WriteAttribute(StringTable.cgza(1247139337), AttributeFormatter.FormatSingle(bmpSize.Width, false));
		GetWriter().WriteAttribute(StringTable.cgza(1247139313), AttributeFormatter.FormatSingle(bmpSize.Height, false));

		// An identity transform is omitted, as elsewhere in this class.
		if (!imageTransform.IsIdentity())
			GetWriter().WriteAttribute(StringTable.cgza(1247080756), AttributeFormatter.FormatRoundedBounds(imageTransform));

		GetWriter().EndElement();
	}

	/// <summary>
	/// Visitor implementation.
	///文本行。
	/// </summary>
	internal override void Enter(ClusterRun shape)
	{
		// WriteNodeStart and WriteNodeEnd bracket the run whichever output style the export mode
		// selects.
		WriteNodeStart(shape.aifj(), true);

		String text = renderer.GetFontName(shape.GetSecond());
		// DualOnly mode writes each code point as a separate glyph reference; every other mode
		// writes the run as one text element.
		if (renderer.GetOptions().cxmr() == ExportMode2.DualOnly)
			WriteGlyphRun(shape, text);
		else
			WriteTextRun(shape, text);

		WriteNodeEnd(shape.aifj());
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(ObjectRecord shape)
	{
		CloseDefaultStyle();
		GetWriter().WriteStartElement(StringTable.cgza(1247080718));
		// The element's only attribute is ApplyPrefix of dgqv().
		GetWriter().WriteAttribute(StringTable.cgza(1247139446), ApplyPrefix(shape.dgqv()));
		GetWriter().EndElement();
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(ChartOptions shape)
	{
	}

	/// <summary>
	/// Visitor implementation.
	/// </summary>
	internal override void Enter(ikl shape)
	{
	}

	/// <summary>
	/// Returns the size captured by the last Enter(LayoutItem2), or the default SizeF before any
	/// call.
	/// </summary>
	internal SizeF GetCanvasSize()
	{
		return canvasSize;
	}

	private void WriteTextRun(ClusterRun shape, string text)
	{
		// cevm().aphr receives the text, the font, the aifa flag and aifo before any output, on
		// both the text and glyph paths.
		cevm().aphr(shape.aiey(), shape.aieu(), shape.aifa(), shape.aifo());

		var isHinted = shape.GetFirst() != null;
		var isUrlSet = StringHelper.dwlf(text);

		// A run with the aifa flag, a transform or a link gets its own wrapper, so any shared
		// wrapper is closed before it and again after it. Plain runs leave the wrapper open so
		// that consecutive plain runs share one.
		if (shape.aifa() | isHinted | isUrlSet)
			CloseDefaultStyle();

		OpenDefaultStyle();
		if (shape.GetFirst() != null && !shape.GetFirst().IsIdentity())
			GetWriter().WriteAttribute(StringTable.cgza(1247080756), AttributeFormatter.FormatRoundedBounds(shape.GetFirst()));

		if (isUrlSet)
			GetWriter().WriteAttribute(StringTable.cgza(1247208319), string.Format(StringTable.cgza(1247211009), text));

		// penInfo gathers key-value pairs from the font style and the checks below, and is written
		// at the end as one attribute through WriteAttributeIfChanged with string.Empty.
		var penInfo = new KeyValueBuilder();
		GetWriter().WriteStartElement(StringTable.cgza(1247207678));

		GetWriter().WriteAttribute(StringTable.cgza(1247031777), AttributeFormatter.FormatSingle(shape.aiex().X, true));
		GetWriter().WriteAttribute(StringTable.cgza(1247022065), AttributeFormatter.FormatSingle(shape.aiex().Y, true));

		WriteFontStyle(shape.aieu(), penInfo);
		GetWriter().WriteAttribute(StringTable.cgza(1247103544), AttributeFormatter.FormatSingle(shape.aieu().GetSize(), true));
		if (!MathUtil.adyg(shape.aifk()))
			GetWriter().WriteAttribute(StringTable.cgza(1247102994), AttributeFormatter.FormatSingle(shape.aifk(), true));
		GetWriter().WriteAttribute(StringTable.cgza(1247210091), StyleFormatter.FormatColor(shape.aiev()));

		// The color's azgy byte becomes an opacity from 0 to 1, so 128 / 255 gives about 0.502; a
		// value of 255 gives 1 and writes nothing.
		float alpha = shape.aiev().azgy() / 255.0f;
		if (alpha < 1.0f)
			GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247207741), AttributeFormatter.FormatSingle(alpha, false), StringTable.cgza(1247029289));

		if (shape.aiew() != ColorValue.azgt)
			GetWriter().WriteAttribute(StringTable.cgza(1247209888), StyleFormatter.FormatColor(shape.aiew()));

		// The pair is added only for text of two or more characters that starts with a fixed
		// prefix, compared ordinally.
		if (shape.aiey().Length > 1 && shape.aiey().StartsWith(StringTable.cgza(1247032340), StringComparison.Ordinal))
			penInfo.AddPair(StringTable.cgza(1247103586), StringTable.cgza(1247103568));

		// Runs with aifa set write text passed through CharAppender.bncl and add three fixed
		// pairs.
		String link = shape.aifa() ? CharAppender.bncl(shape.aiey()) : shape.aiey();
		if (shape.aifa())
		{
			penInfo.AddPair(StringTable.cgza(1247103195), StringTable.cgza(1247079184));
			penInfo.AddPair(StringTable.cgza(1247207658), StringTable.cgza(1247105901));
			penInfo.AddPair(StringTable.cgza(1247207640), StringTable.cgza(1247207629));
		}

		GetWriter().WriteAttributeIfChanged(StringTable.cgza(1247103895), penInfo.ToString(), string.Empty);
		// Seek receives the run's text string after all attributes and before the element is
		// closed.
		GetWriter().Seek(link);

		GetWriter().EndElement();

		if (shape.aifa() | isHinted | isUrlSet)
			CloseDefaultStyle();
	}

	private void WriteFontStyle(FontRun strokeInfo, KeyValueBuilder penInfo)
	{
		// A font with a non-null clcx() is described through CreateTextStyle with the cxmy option;
		// otherwise the descriptor is built from the run's font name and style.
		FontDescriptor fontDescriptor = strokeInfo.GetFont().clcx() != null
			? StyleFormatter.CreateTextStyle(strokeInfo.GetFont(), renderer.GetOptions().cxmy())
			: StyleFormatter.CreateFontDescriptor(strokeInfo.GetFontName(), strokeInfo.GetStyle());

		AttributeFormatter.WriteProperties(GetWriter(), fontDescriptor, penInfo);
	}

	/// <summary>
	/// Opens the wrapper only once, and later calls while it is open do nothing; that is how
	/// consecutive plain runs end up inside one wrapper.
	/// </summary>
	private void OpenDefaultStyle()
	{
		if (isDefaultStyleOpen == false)
		{
			GetWriter().WriteStartElement(StringTable.cgza(1247207609));
			isDefaultStyleOpen = true;
		}
	}

	private void CloseDefaultStyle()
	{
		// In DualOnly mode ShouldCloseDefaultStyle is false, so the element stays open and the
		// flag is left unchanged.
		if (isDefaultStyleOpen && ShouldCloseDefaultStyle())
		{
			GetWriter().EndElement();
			isDefaultStyleOpen = false;
		}
	}

	/// <summary>
	/// Exports text line of involved glyphs.
	/// </summary>
	private void WriteGlyphRun(ClusterRun shape, string text)
	{
		// Glyph coordinates are scaled by the font size over 20480, so a size of 10240 gives 0.5
		// and a size of 20480 gives 1.
		float scale = shape.aieu().GetSize() / 20480.0f;
		cevm().aphr(shape.aiey(), shape.aieu(), shape.aifa(), shape.aifo());
		GetWriter().WriteStartElement(StringTable.cgza(1247080718));

		GetWriter().WriteAttribute(StringTable.cgza(1247210091), StyleFormatter.FormatColor(shape.aiev()));

		if (StringHelper.dwlf(text))
			GetWriter().WriteAttribute(StringTable.cgza(1247208319), string.Format(StringTable.cgza(1247211009), text));

		// The base matrix holds the scale and the run origin aiex(). The shape transform is
		// appended to it, aiet() is prepended for italic fonts, and an identity result is not
		// written.
		AffineMatrix matrix = new AffineMatrix(scale, 0, 0, scale, shape.aiex().X, shape.aiex().Y);
		if (!AffineMatrix.IsNullOrIdentity(shape.GetFirst()))
		{
			matrix.Multiply(shape.GetFirst(), MatrixOrder.Append);
		}

		if (shape.aieu().IsItalic())
		{
			matrix.Multiply(shape.aiet(), MatrixOrder.Prepend);
		}

		if (!matrix.IsIdentity())
			GetWriter().WriteAttribute(StringTable.cgza(1247080756), AttributeFormatter.FormatRoundedBounds(matrix));

		// Bold adds a second color attribute in the run's color plus a fixed width value.
		if (shape.aieu().IsBold())
		{
			GetWriter().WriteAttribute(StringTable.cgza(1247209888), StyleFormatter.FormatColor(shape.aiev()));
			GetWriter().WriteAttribute(StringTable.cgza(1247207918), AttributeFormatter.FormatSingle(819.19995f, true));
		}

		String fontId = cevm().dftk(shape.aieu().GetFont());
		float xOffset = 0;
		// Writes one child element per code point, placed at the running xOffset and referencing
		// fontId and the code point. The offset then grows by the width that WidthCalculator.ejca
		// derives from the font's glyph data.
		foreach (int glyphIndex in new CodePointEnumerable(shape.aiey()))
		{
			GetWriter().WriteStartElement(StringTable.cgza(1247210890));
			GetWriter().WriteAttribute(StringTable.cgza(1247031777), AttributeFormatter.FormatSingle(xOffset, true));
			GetWriter().WriteAttribute(StringTable.cgza(1247210880), string.Format(StringTable.cgza(1247207606), fontId, glyphIndex));
			GetWriter().EndElement();

			xOffset += WidthCalculator.ejca(shape.aieu().GetFont().clav().agvb(glyphIndex).cuiz(), shape.aieu().GetFont());
		}

		GetWriter().EndElement();
	}

	/// <summary>
	/// DualOnly is the only mode that keeps the wrapper from closing; every other value, unknown
	/// ones included, allows it.
	/// </summary>
	private bool ShouldCloseDefaultStyle()
	{
		switch (renderer.GetOptions().cxmr())
		{
			case ExportMode2.DualOnly:
				return false;

			case ExportMode2.EmfPlusOnly:
			case ExportMode2.EmfOnly:
			default:
				return true;
		}
	}
}
