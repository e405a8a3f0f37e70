internal sealed partial class DrawingConverter
{
	public static Aspose.PSD.PointF ToAsposePointF(System.Drawing.PointF point)
	{
		return new Aspose.PSD.PointF(point.X, point.Y);
	}
	public static Aspose.PSD.Point ToAsposePoint(System.Drawing.Point point)
	{
		return new Aspose.PSD.Point(point.X, point.Y);
	}
	public static Aspose.PSD.RectangleF ToAsposeRectangleF(System.Drawing.RectangleF rectangle)
	{
		return new Aspose.PSD.RectangleF(ToAsposePointF(rectangle.Location), new Aspose.PSD.SizeF(rectangle.Size.Width, rectangle.Size.Height));
	}
	public static Aspose.PSD.Rectangle ToAsposeRectangle(System.Drawing.Rectangle rectangle)
	{
		return new Aspose.PSD.Rectangle(ToAsposePoint(rectangle.Location), new Aspose.PSD.Size(rectangle.Size.Width, rectangle.Size.Height));
	}
	/// <summary>
	/// A null array yields an empty array rather than null.
	/// </summary>
	public static Aspose.PSD.PointF[] ToAsposePointFArray(System.Drawing.PointF[] points)
	{
		System.Collections.Generic.List<Aspose.PSD.PointF> result = new System.Collections.Generic.List<Aspose.PSD.PointF>();
		if (points != null)
		{
			foreach (System.Drawing.PointF point in points)
			{
				result.Add(new Aspose.PSD.PointF(point.X, point.Y));
			}
		}
		return result.ToArray();
	}
	public static Aspose.PSD.SizeF ToNorneToizeF(System.Drawing.SizeF size)
	{
		return new Aspose.PSD.SizeF(size.Width, size.Height);
	}
	public static Aspose.PSD.Size ToNorneToize(System.Drawing.Size size)
	{
		return new Aspose.PSD.Size(size.Width, size.Height);
	}
	public static Aspose.PSD.Matrix ToAsposeMatrix(AffineMatrix2 matrix)
	{
		return new Aspose.PSD.Matrix(matrix.avdu(), matrix.avdx(), matrix.avdz(), matrix.avea(), matrix.aveb(), matrix.avec());
	}
	/// <summary>
	/// Builds the AffineMatrix2 from the six Elements values in index order 0 to 5.
	/// </summary>
	public static AffineMatrix2 ToDrawingMatrix(Aspose.PSD.Matrix matrix)
	{
		float[] elements = matrix.Elements;
		return new AffineMatrix2(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
	}
	/// <summary>
	/// Returns Color.Empty when aufh() is true; otherwise builds the color from the packed ARGB
	/// value returned by ahfz().
	/// </summary>
	public static Aspose.PSD.Color ToSolvoRixolor(RgbColor color)
	{
		if (!color.aufh())
		{
			return Aspose.PSD.Color.FromArgb(color.ahfz());
		}
		return Aspose.PSD.Color.Empty;
	}
	public static RgbColor ToArgbColor(Aspose.PSD.Color color)
	{
		return new RgbColor(color.ToArgb());
	}
	/// <summary>
	/// Enum properties are copied by numeric cast, so each stroke value maps to the Aspose member
	/// with the same underlying number.
	/// </summary>
	public static Aspose.PSD.Pen ToAsposePen(StrokeStyle stroke)
	{
		Aspose.PSD.Pen pen = new Aspose.PSD.Pen(BrushFactory.CreateBrush(stroke.Brush()));
		pen.Width = stroke.Width();
		pen.StartCap = (Aspose.PSD.LineCap)stroke.StartCap();
		pen.EndCap = (Aspose.PSD.LineCap)stroke.EndCap();
		pen.LineJoin = (Aspose.PSD.LineJoin)stroke.LineJoin();
		pen.MiterLimit = stroke.MiterLimit();
		pen.DashOffset = stroke.DashOffset();
		pen.DashCap = (Aspose.PSD.DashCap)stroke.CapStyle();
		pen.Alignment = (Aspose.PSD.PenAlignment)stroke.Alignment();
		pen.DashStyle = (Aspose.PSD.DashStyle)stroke.DashStyle();
		// The dash pattern is copied only for the Custom style.
		if (stroke.DashStyle() == System.Drawing.Drawing2D.DashStyle.Custom)
		{
			pen.DashPattern = stroke.DashPattern();
		}
		// Compound stripes are set only when the pattern is non-empty and the pen alignment is not
		// Inset.
		if (stroke.CompoundPattern().Length > 0 && pen.Alignment != Aspose.PSD.PenAlignment.Inset)
		{
			pen.CompoundArray = stroke.CompoundPattern();
		}
		return pen;
	}
	/// <summary>
	/// Unscaled version of ToAsposeFontScaled, in points.
	/// </summary>
	public static Aspose.PSD.Font ToAsposeFont(TextFontMetrics metrics, TempFontLoader loader)
	{
		return ToAsposeFontScaled(metrics, loader, 1f, Aspose.PSD.GraphicsUnit.Point);
	}
	/// <summary>
	/// Resolves a GDI+ font through FontResolver2 and rebuilds it with its size multiplied by
	/// scale, e.g. 12 at scale 2 gives 24 in the given unit; style and GDI charset are cast
	/// numerically.
	/// </summary>
	public static Aspose.PSD.Font ToAsposeFontScaled(TextFontMetrics metrics, TempFontLoader loader, float scale, Aspose.PSD.GraphicsUnit unit)
	{
		System.Drawing.Font font = FontResolver2.CreateFont(metrics, loader);
		return new Aspose.PSD.Font(font.FontFamily.Name, font.Size * scale, (Aspose.PSD.FontStyle)font.Style, unit, (Aspose.PSD.CharacterSet)(int)font.GdiCharSet);
	}
	/// <summary>
	/// A space is measured with MeasureString and placed at 0,0. Any other character uses the
	/// bounds of a one-character measurable range, so its X and Y offsets are kept. Both paths add
	/// CustomCharIdent to the width and use font size plus CustomCharIdent.Y as the height.
	/// </summary>
	private static Aspose.PSD.RectangleF MeasureChar(char character, System.Drawing.Font font, float maxWidth, float maxHeight, System.Drawing.Graphics graphics, Aspose.PSD.StringFormat format)
	{
		if (character == ' ')
		{
			System.Drawing.SizeF size = graphics.MeasureString(character.ToString(), font, new System.Drawing.SizeF(maxWidth, maxHeight), Aspose.PSD.Extensions.StringFormatExtensions.ToGdiStringFormat(format));
			return new Aspose.PSD.RectangleF(0f, 0f, size.Width + format.CustomCharIdent.X, font.Size + format.CustomCharIdent.Y);
		}
		System.Drawing.RectangleF bounds;
		using (System.Drawing.StringFormat measureFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip))
		{
			System.Drawing.CharacterRange[] ranges = new System.Drawing.CharacterRange[1];
			ranges[0] = new System.Drawing.CharacterRange(0, 1);
			measureFormat.SetMeasurableCharacterRanges(ranges);
			System.Drawing.Region[] regions = graphics.MeasureCharacterRanges(character.ToString(), font, new System.Drawing.RectangleF(0f, 0f, maxWidth, maxHeight), measureFormat);
			bounds = regions[0].GetBounds(graphics);
			// Every returned region is disposed once its bounds have been read.
			foreach (System.Drawing.Region region in regions)
			{
				region.Dispose();
			}
		}
		return new Aspose.PSD.RectangleF(bounds.X, bounds.Y, bounds.Width + format.CustomCharIdent.X, font.Size + format.CustomCharIdent.Y);
	}
	/// <summary>
	/// Breaks text into lines one character at a time. A character is appended while the running
	/// width fits; a newline, or a character that would overflow a non-empty line, first flushes
	/// the current line through state.FlushLine. Returns the result of the last flush, including an
	/// early one when the next line would pass the layout height.
	/// </summary>
	public static Aspose.PSD.SizeF LayoutText(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, Aspose.PSD.PointF origin, Aspose.PSD.SizeF layoutSize, Aspose.PSD.StringFormat format, System.Drawing.Brush brush)
	{
		DrawingConverter.TextLayoutState state = new DrawingConverter.TextLayoutState();
		state.Canvas = graphics;
		state.TextFont = font;
		state.Origin = origin;
		state.LayoutSize = layoutSize;
		state.Format = format;
		state.Brush = brush;
		state.IgnoreGlyphOffset = RuntimeInfo.ahwj();
		state.IsVertical = (state.Format.FormatFlags & Aspose.PSD.StringFormatFlags.DirectionVertical) != 0;
		state.CharOffsets = new System.Collections.Generic.List<float>();
		state.LineWidth = 0f;
		state.LineTop = state.Origin.Y;
		state.LineLimit = state.Origin.Y + state.LayoutSize.Height;
		state.LineStartX = 0f;
		state.LineText = string.Empty;
		state.Result = new Aspose.PSD.SizeF(state.Origin.X, state.Origin.Y);
		state.GlyphBounds = default(Aspose.PSD.RectangleF);
		DrawingConverter.FlushLineDelegate flushLine = new DrawingConverter.FlushLineDelegate(state.FlushLine);
		for (int index = 0; index < text.Length; index++)
		{
			char character = text[index];
			state.GlyphBounds = DrawingConverter.MeasureChar(character, state.TextFont, state.LayoutSize.Width, state.LayoutSize.Height, state.Canvas, state.Format);
			float nextWidth = state.LineWidth + state.GlyphBounds.Width;
			// LineStartX takes the first glyph's X offset on each line, or 0 when
			// RuntimeInfo.ahwj() set IgnoreGlyphOffset.
			if (state.LineWidth == 0f)
			{
				state.LineStartX = (state.IgnoreGlyphOffset ? 0f : state.GlyphBounds.X);
			}
			// The LineWidth check lets a glyph wider than the layout still start a line. e.g.
			// width 100, line at 90, glyph 15: 105 exceeds 100, so the line is flushed and the
			// glyph opens the next one.
			if ((nextWidth > state.LayoutSize.Width && state.LineWidth != 0f) || character == '\n')
			{
				state.Result = flushLine();
				state.LineText = string.Empty;
				state.CharOffsets.Clear();
				state.LineWidth = 0f;
				// Lines advance by the current glyph's height. e.g. top 0, height 12, limit 20:
				// top becomes 12, next bottom 24 exceeds 20, so layout stops and the remaining
				// characters are dropped.
				state.LineTop += state.GlyphBounds.Height;
				float nextBottom = state.LineTop + state.GlyphBounds.Height;
				if (nextBottom > state.LineLimit)
				{
					return state.Result;
				}
				// The newline is consumed and never added to the next line's text.
				if (character == '\n')
				{
					continue;
				}
			}
			state.LineText = state.LineText + character;
			// Records each character's x offset from the line start, parallel to LineText.
			state.CharOffsets.Add(state.LineWidth);
			state.LineWidth += state.GlyphBounds.Width;
		}
		return flushLine();
	}
	/// <summary>
	/// Draws each character on its own at origin X plus its stored offset, so offsets needs an
	/// entry for every character; a null brush or empty text draws nothing.
	/// </summary>
	private static void DrawChars(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, Aspose.PSD.PointF origin, System.Collections.Generic.List<float> offsets, Aspose.PSD.StringFormat format, System.Drawing.Brush brush)
	{
		if (brush != null && text.Length > 0)
		{
			int offsetIndex = 0;
			for (int index = 0; index < text.Length; index++)
			{
				char character = text[index];
				graphics.DrawString(character.ToString(), font, brush, origin.X + offsets[offsetIndex++], origin.Y);
			}
		}
	}
	/// <summary>
	/// Runs LayoutText with a null brush, which DrawChars treats as nothing to draw.
	/// </summary>
	public static Aspose.PSD.SizeF LayoutTextNoBrush(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, Aspose.PSD.PointF origin, Aspose.PSD.SizeF layoutSize, Aspose.PSD.StringFormat format)
	{
		return DrawingConverter.LayoutText(graphics, text, font, origin, layoutSize, format, null);
	}
	private delegate Aspose.PSD.SizeF FlushLineDelegate();
	private sealed partial class TextLayoutState
	{
		public bool IgnoreGlyphOffset;
		public bool IsVertical;
		/// <summary>
		/// Shared by LayoutText's loop and FlushLine; CharOffsets, LineText and LineWidth are reset
		/// together after every flush.
		/// </summary>
		public System.Collections.Generic.List<float> CharOffsets;
		public float LineWidth;
		public float LineTop;
		/// <summary>
		/// Origin Y plus layout height; no line whose bottom would pass it is started.
		/// </summary>
		public float LineLimit;
		public float LineStartX;
		public string LineText;
		public Aspose.PSD.SizeF Result;
		public Aspose.PSD.RectangleF GlyphBounds;
		public System.Drawing.Graphics Canvas;
		public System.Drawing.Font TextFont;
		public Aspose.PSD.PointF Origin;
		public Aspose.PSD.SizeF LayoutSize;
		public Aspose.PSD.StringFormat Format;
		public System.Drawing.Brush Brush;
	}
}
