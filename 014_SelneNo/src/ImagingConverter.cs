/*
 * The converters copy fields one to one between the two type families. MeasureWrappedText measures
 * text one character at a time and breaks a line when the next character would exceed the layout
 * width, or at a newline. It stops once another line would pass the layout bottom. A
 * WrappedTextState instance holds the running line. Its Layout method places each finished line
 * for the alignment, mirrors offsets for right-to-left text, draws the characters when a brush is
 * given, and widens the running extent. MeasureString is the same call with no brush, so it only
 * measures.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

/// <summary>
/// Static converters from System.Drawing types to SelneNo types and back. Also measures, and
/// optionally draws, text wrapped one character at a time.
/// </summary>
internal sealed class ImagingConverter
{
	public static SelneNo.PointF ToImagingPointF(System.Drawing.PointF point)
	{
		return new SelneNo.PointF(point.X, point.Y);
	}
	public static SelneNo.Point ToImagingPoint(System.Drawing.Point point)
	{
		return new SelneNo.Point(point.X, point.Y);
	}
	public static SelneNo.RectangleF ToImagingRectangleF(System.Drawing.RectangleF rect)
	{
		System.Drawing.SizeF size = new System.Drawing.SizeF();
		SelneNo.RectangleF rectangleF = new SelneNo.RectangleF(ToImagingPointF(rect.Location), new SelneNo.SizeF(((size = rect.Size)).Width, size.Height));
		return rectangleF;
	}
	public static SelneNo.Rectangle ToImagingRectangle(System.Drawing.Rectangle rect)
	{
		System.Drawing.Size size = new System.Drawing.Size();
		SelneNo.Rectangle rectangle = new SelneNo.Rectangle(ToImagingPoint(rect.Location), new SelneNo.Size(((size = rect.Size)).Width, size.Height));
		return rectangle;
	}
	public static SelneNo.PointF[] ToImagingPointFArray(System.Drawing.PointF[] points)
	{
		List<SelneNo.PointF> list = new List<SelneNo.PointF>();
		// A null array yields an empty array, not null.
		if (points != null)
		{
			System.Drawing.PointF[] array = points;
			foreach (System.Drawing.PointF pointF in array)
			{
				list.Add(new SelneNo.PointF(pointF.X, pointF.Y));
			}
		}
		return list.ToArray();
	}
	public static SelneNo.SizeF ToImagingSizeF(System.Drawing.SizeF size)
	{
		return new SelneNo.SizeF(size.Width, size.Height);
	}
	public static SelneNo.Size ToImagingSize(System.Drawing.Size size)
	{
		return new SelneNo.Size(size.Width, size.Height);
	}
	public static SelneNo.Matrix ToImagingMatrix(TransformMatrix transform)
	{
		SelneNo.Matrix matrix = new SelneNo.Matrix(transform.M11, transform.M12, transform.M21, transform.M22, transform.M31, transform.M32);
		return matrix;
	}
	public static TransformMatrix ToSystemMatrix(SelneNo.Matrix matrix)
	{
		// Elements must hold at least six values, or indexing throws IndexOutOfRangeException.
		float[] elements = matrix.Elements;
		return new TransformMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
	}
	public static SelneNo.Color ToImagingColor(ArgbColor color)
	{
		// An empty color maps to Color.Empty rather than to FromArgb of its ARGB value, so
		// emptiness survives the conversion.
		if (color.IsEmpty())
		{
			return SelneNo.Color.Empty;
		}
		SelneNo.Color result = SelneNo.Color.FromArgb(color.ToArgb());
		return result;
	}
	public static ArgbColor ToSystemColor(SelneNo.Color color)
	{
		return new ArgbColor(color.ToArgb());
	}
	public static SelneNo.Pen ToImagingPen(StrokeStyle stroke)
	{
		SelneNo.Pen pen = new SelneNo.Pen(BrushConverter3.ToGdiBrush(stroke.GetBrush()))
		{
			Width = stroke.GetWidth(),
			StartCap = stroke.GetStartCap(),
			EndCap = stroke.GetEndCap(),
			LineJoin = stroke.GetLineJoin(),
			MiterLimit = stroke.GetMiterLimit(),
			DashOffset = stroke.GetDashOffset(),
			DashCap = stroke.GetDashCap(),
			Alignment = (SelneNo.PenAlignment)stroke.GetAlignment(),
			DashStyle = stroke.GetDashStyle()
		};
		if (stroke.GetTransform() != null)
		{
			pen.Transform = ToImagingMatrix(stroke.GetTransform());
		}
		// The dash pattern is copied only for the Custom dash style, and the compound array only
		// when it is non-empty and the alignment is not Inset.
		if (stroke.GetDashStyle() == System.Drawing.Drawing2D.DashStyle.Custom)
		{
			pen.DashPattern = stroke.GetDashPattern();
		}
		if (stroke.GetCompoundArray().Length != 0 && pen.Alignment != SelneNo.PenAlignment.Inset)
		{
			pen.CompoundArray = stroke.GetCompoundArray();
		}
		return pen;
	}
	public static StrokeStyle ToSystemPen(SelneNo.Pen pen)
	{
		StrokeStyle val = new StrokeStyle(BrushConverter3.ToBrushDefinition(pen.Brush));
		val.SetWidth(pen.Width);
		val.SetStartCap(pen.StartCap);
		val.SetEndCap(pen.EndCap);
		val.SetLineJoin(pen.LineJoin);
		val.SetMiterLimit(pen.MiterLimit);
		val.SetDashOffset(pen.DashOffset);
		val.SetDashCap(pen.DashCap);
		// The cast between the two enum types keeps the numeric value, so it relies on both enums
		// numbering their members the same way.
		val.SetAlignment((AnchorPosition)pen.Alignment);
		val.SetDashStyle(pen.DashStyle);
		StrokeStyle strokeStyle = val;
		if (pen.Transform != null)
		{
			strokeStyle.SetTransform(ToSystemMatrix(pen.Transform));
		}
		if (pen.DashStyle == SelneNo.DashStyle.Custom)
		{
			strokeStyle.SetDashPattern(pen.DashPattern);
		}
		// This reverse direction also tolerates a null CompoundArray.
		if (pen.CompoundArray != null && pen.CompoundArray.Length != 0 && strokeStyle.GetAlignment() != AnchorPosition.Inset)
		{
			strokeStyle.SetCompoundArray(pen.CompoundArray);
		}
		return strokeStyle;
	}
	public static SelneNo.Font CreateImagingFont(FontSpec spec, PrivateFontLoader loader)
	{
		// A scale of 1 in points keeps the resolved font's own size.
		SelneNo.Font font = CreateImagingFontWithSize(spec, loader, 1f, SelneNo.GraphicsUnit.Point);
		return font;
	}
	public static SelneNo.Font CreateImagingFontWithSize(FontSpec spec, PrivateFontLoader loader, float scale, SelneNo.GraphicsUnit unit)
	{
		System.Drawing.Font font = FontResolver.GetFont(spec, loader);
		// The size is multiplied by scale, so 12 with a scale of 2 gives 24 in the given unit.
		// Style and character set are cast numerically.
		return new SelneNo.Font(font.FontFamily.Name, font.Size * scale, (SelneNo.FontStyle)font.Style, unit, (SelneNo.CharacterSet)(int)font.GdiCharSet);
	}
	public static SelneNo.SizeF MeasureString(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, SelneNo.PointF origin, SelneNo.SizeF layoutSize, SelneNo.StringFormat format)
	{
		SelneNo.SizeF result = MeasureWrappedText(graphics, text, font, origin, layoutSize, format, null);
		return result;
	}
	public static SelneNo.SizeF MeasureWrappedText(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, SelneNo.PointF origin, SelneNo.SizeF layoutSize, SelneNo.StringFormat format, System.Drawing.Brush brush)
	{
		ImagingConverter.WrappedTextState state = new ImagingConverter.WrappedTextState();
		state.format = format;
		state.origin = origin;
		state.layoutSize = layoutSize;
		state.graphics = graphics;
		state.font = font;
		state.brush = brush;
		// When set, the line's left bearing is not subtracted, and vertical layout takes the
		// character height divided by 0.75.
		state.ignoreLeadingOffset = RuntimePlatform.IsNeverEnabled();
		state.isVertical = (state.format.FormatFlags & SelneNo.StringFormatFlags.DirectionVertical) != 0;
		state.charOffsets = new List<float>();
		state.lineWidth = 0f;
		state.lineTop = state.origin.Y;
		state.bottom = state.origin.Y + state.layoutSize.Height;
		state.offsetX = 0f;
		state.lineText = string.Empty;
		// The extent starts at the origin, and Layout compares absolute corners, so the result is
		// the far corner of the text rather than a size measured from the origin.
		state.extent = new SelneNo.SizeF(state.origin.X, state.origin.Y);
		ImagingConverter.LayoutDelegate layout = new ImagingConverter.LayoutDelegate(state.Layout);
		string chars = text;
		for (int i = 0; i < chars.Length; i++)
		{
			char ch = chars[i];
			state.charBounds = MeasureCharacter(ch, state.font, state.layoutSize.Width, state.layoutSize.Height, state.graphics, state.format);
			float nextWidth = state.lineWidth + state.charBounds.Width;
			// The first character of each line sets offsetX from its measured X, which Layout
			// subtracts to shift the line.
			if (state.lineWidth == 0f)
			{
				state.offsetX = (state.ignoreLeadingOffset ? 0f : state.charBounds.X);
			}
			// A line breaks when the character would overflow a non-empty line, or on a newline. A
			// single over-wide character on an empty line is still placed. For example, with a
			// width of 100, a line at 95 and a character of 10, 105 > 100, so the line is laid out
			// and the character starts the next line.
			if ((nextWidth > state.layoutSize.Width && state.lineWidth != 0f) || ch == '\n')
			{
				state.extent = layout();
				state.lineText = string.Empty;
				state.charOffsets.Clear();
				state.lineWidth = 0f;
				// The next line moves down by the height of the character that caused the break.
				state.lineTop += state.charBounds.Height;
				// If another line would not fit, layout stops and returns the extent so far,
				// dropping the breaking character and the rest of the text.
				if (state.lineTop + state.charBounds.Height > state.bottom)
				{
					return state.extent;
				}
				// A newline is never added to a line's text or offsets.
				if (ch == '\n')
				{
					continue;
				}
			}
			state.lineText += ch;
			state.charOffsets.Add(state.lineWidth);
			state.lineWidth += state.charBounds.Width;
		}
		// The last line is laid out even when empty, so empty text returns the origin extended by
		// one Layout call.
		return layout();
	}
	private static SelneNo.RectangleF MeasureCharacter(char ch, System.Drawing.Font font, float maxWidth, float maxHeight, System.Drawing.Graphics graphics, SelneNo.StringFormat format)
	{
		SelneNo.PointF customCharIdent = default(SelneNo.PointF);
		// Spaces are measured with MeasureString under the caller's format and report X and Y as
		// 0. Other characters go through MeasureCharacterRanges.
		if (ch == ' ')
		{
			System.Drawing.SizeF sizeF = graphics.MeasureString(ch.ToString(), font, new System.Drawing.SizeF(maxWidth, maxHeight), SelneNo.Extensions.StringFormatExtensions.ToGdiStringFormat(format));
			float x = 0f;
			float y = 0f;
			float width = sizeF.Width;
			customCharIdent = format.CustomCharIdent;
			float spaceWidth = width + customCharIdent.X;
			float size = font.Size;
			customCharIdent = format.CustomCharIdent;
			// The height is the font size plus CustomCharIdent.Y, not a measured height, and the
			// width adds CustomCharIdent.X. The non-space path below follows the same rule.
			SelneNo.RectangleF result = new SelneNo.RectangleF(x, y, spaceWidth, size + customCharIdent.Y);
			return result;
		}
		System.Drawing.RectangleF bounds;
		// A NoClip format measures the single-character range. Every returned Region is disposed
		// once its bounds have been read.
		using (System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip))
		{
			stringFormat.SetMeasurableCharacterRanges(new System.Drawing.CharacterRange[1]
			{
				new System.Drawing.CharacterRange(0, 1)
			});
			System.Drawing.Region[] regions = graphics.MeasureCharacterRanges(ch.ToString(), font, new System.Drawing.RectangleF(0f, 0f, maxWidth, maxHeight), stringFormat);
			bounds = regions[0].GetBounds(graphics);
			foreach (System.Drawing.Region region in regions)
			{
				region.Dispose();
			}
		}
		float left = bounds.X;
		float top = bounds.Y;
		float charWidth = bounds.Width;
		customCharIdent = format.CustomCharIdent;
		float fullWidth = charWidth + customCharIdent.X;
		float fontSize = font.Size;
		customCharIdent = format.CustomCharIdent;
		return new SelneNo.RectangleF(left, top, fullWidth, fontSize + customCharIdent.Y);
	}
	private static void DrawCharacters(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, SelneNo.PointF origin, List<float> offsets, SelneNo.StringFormat format, System.Drawing.Brush brush)
	{
		if (brush != null && text.Length > 0)
		{
			int index = 0;
			string chars = text;
			for (int i = 0; i < chars.Length; i++)
			{
				char ch = chars[i];
				// Each character is drawn on its own at origin.X plus its offset, all at the same
				// Y. The offsets list needs at least as many entries as the text has characters.
				graphics.DrawString(ch.ToString(), font, brush, origin.X + offsets[index++], origin.Y);
			}
		}
	}
	/// <summary>
	/// Mutable state shared by MeasureWrappedText's loop and Layout. The delegate binds Layout to
	/// this instance, so each call sees the current fields.
	/// </summary>
	private sealed class WrappedTextState
	{
		public float lineTop;
		public float offsetX;
		public SelneNo.StringFormat format;
		public SelneNo.PointF origin;
		public SelneNo.SizeF layoutSize;
		public float lineWidth;
		public List<float> charOffsets;
		public bool isVertical;
		public float bottom;
		public bool ignoreLeadingOffset;
		public SelneNo.RectangleF charBounds;
		public System.Drawing.Graphics graphics;
		public string lineText;
		public System.Drawing.Font font;
		public System.Drawing.Brush brush;
		public SelneNo.SizeF extent;
		internal SelneNo.SizeF Layout()
		{
			float x = 0f;
			int i;
			// The vertical position subtracts offsetX as well.
			float lineY = lineTop - offsetX;
			switch (format.Alignment)
			{
			default:
				break;
			case SelneNo.StringAlignment.Near:
				x = origin.X - offsetX;
				break;
			case SelneNo.StringAlignment.Center:
				x = origin.X - offsetX + (layoutSize.Width / 2f - lineWidth / 2f);
				break;
			case SelneNo.StringAlignment.Far:
				x = origin.X - offsetX + layoutSize.Width - lineWidth;
				break;
			}
			// Mirrors the offsets: each character takes lineWidth minus the next character's
			// offset plus gap, and the last takes tailOffset. For example, offsets 0, 10, 20 with
			// a width of 30, Near alignment and offsetX 0 become 20, 10, 0.
			if ((format.FormatFlags & SelneNo.StringFormatFlags.DirectionRightToLeft) != 0 && charOffsets.Count > 0)
			{
				float gap = (format.Alignment != SelneNo.StringAlignment.Near) ? format.CustomCharIdent.X : offsetX;
				float tailOffset = format.Alignment == SelneNo.StringAlignment.Near ? offsetX : 0f;
				for (i = 0; i < charOffsets.Count - 1; i++)
				{
					charOffsets[i] = lineWidth - charOffsets[i + 1] + gap;
				}
				charOffsets[charOffsets.Count - 1] = tailOffset;
			}
			// Vertical text counts lines upward from the layout bottom. Horizontal text uses
			// lineY.
			float y = isVertical ? (bottom - (lineTop - origin.Y) - (ignoreLeadingOffset ? (charBounds.Height / 0.75f) : charBounds.Height) - offsetX) : lineY;
			ImagingConverter.DrawCharacters(graphics, lineText, font, new SelneNo.PointF(x, y), charOffsets, format, brush);
			// The line's far corner is merged into extent by keeping the larger value on each
			// axis.
			SelneNo.SizeF sizeF = new SelneNo.SizeF(x + lineWidth + offsetX, lineY + charBounds.Height + offsetX);
			return new SelneNo.SizeF((sizeF.Width > extent.Width) ? sizeF.Width : extent.Width, (sizeF.Height > extent.Height) ? sizeF.Height : extent.Height);
		}
	}
	private delegate SelneNo.SizeF LayoutDelegate();
}
