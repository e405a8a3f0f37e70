/*
 * Computes the rounded bounds that a text-output record would cover, without drawing anything.
 * CreateOutput decodes the record's bytes with the selected palette's charset, picks an origin,
 * and passes both to MeasureBounds. MeasureBounds aligns the box using bits of the context's mode
 * value and sizes it with MeasureWidth and a bridge query. ScaleFactor scales both width paths.
 * The bridge's source is saved before the rotation step and restored after it.
 */
using System;

internal sealed class TextRenderer : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ElementInfo element = (ElementInfo)record;
		// Header bit 2 returns the owner's bounds at once, without measuring any text.
		if (((ushort)element.GetHeader() & 2) > 0)
		{
			return new RenderResult2(element.GetOwner().GetBounds());
		}
		// Without a selected palette there is no font to measure with, so the result is empty.
		if (context.GetSelectedPalette() == null)
		{
			return RenderResult2.CreateEmpty();
		}
		float offset = 0f;
		RenderState3 state = new RenderState3();
		if (((ushort)element.GetHeader() & 128) > 0)
		{
			state.SetHandle(state.GetHandle() | TextFlags.DirectionRightToLeft);
		}
		if (((ushort)element.GetHeader() & 2048) > 0)
		{
			state.ReportUnsupported(System.Globalization.CultureInfo.InvariantCulture.LCID, CultureOption.Latin);
		}
		if (((ushort)element.GetHeader() & 1024) > 0)
		{
			state.ReportUnsupported(System.Globalization.CultureInfo.CurrentCulture.LCID, CultureOption.Local);
		}
		float x = element.GetLevel();
		float y = element.GetKind();
		// When bit 1 of the mode value is set, the context's current position replaces the
		// record's own coordinates.
		if ((context.GetPolyFillMode() & 1) == 1)
		{
			IntPoint position = context.GetCurrentPosition();
			x = position.GetX();
			position = context.GetCurrentPosition();
			y = position.GetY();
		}
		Offset2D origin = new Offset2D(x, y);
		System.Text.Encoding encoding = TextRecordRenderer.GetEncodingForCharset(context.GetSelectedPalette().GetCharset());
		// Only the first GetSlot bytes of the data are decoded.
		string text = encoding.GetString(element.GetData(), 0, (int)element.GetSlot());
		TextFont textFont = context.GetSelectedPalette().GetTextFont();
		GlyphFont glyphFont = context.GetSelectedPalette().GetGlyphFont();
		FloatRect clip = default(FloatRect);
		IntHolder2 source = bridge.GetSource();
		if (((ushort)element.GetHeader() & 4) > 0)
		{
			clip = (FloatRect)element.GetOwner().GetBounds();
		}
		FloatRect textBounds = TextRenderer.MeasureBounds(origin, text, glyphFont, textFont, element.GetIndices(), bridge, context);
		offset = 0f;
		// A negative left bearing on the first glyph extends the box to the left, and a positive
		// bearing is clamped to 0. For example, a scaled bearing of -3 moves x by -3 and grows the
		// width by 3.
		if (!string.IsNullOrEmpty(text))
		{
			offset = glyphFont.ScaleMetric(glyphFont.GetCmap().GetGlyph(text[0]).GetLeftBearing(), textFont.GetSize()) * TextRenderer.ScaleFactor(context);
		}
		if (offset > 0f)
		{
			offset = 0f;
		}
		FloatRect bounds = new FloatRect(textBounds.GetX() + offset, textBounds.GetY(), textBounds.GetWidth() - offset, textBounds.GetHeight());
		if (((ushort)element.GetHeader() & 4) > 0)
		{
			bounds = FloatRect.Intersect(bounds, clip);
		}
		// Escapement is given in tenths of a degree, so 900 rotates by -90 about the origin. The
		// rotated box is recomputed through the bridge, whose source is then put back.
		if (context.GetSelectedPalette().GetEscapement() != 0)
		{
			AffineMatrix8 matrix = new AffineMatrix8();
			matrix.Rotate(-context.GetSelectedPalette().GetEscapement() / 10f, origin);
			StoreHandle store = new StoreHandle(bounds);
			store.Apply(matrix);
			bridge.Commit();
			bounds = store.Find(bridge);
			bridge.SetSource(source);
		}
		return new RenderResult2(IntRectangle.CreateRounded(bounds));
	}

	private static FloatRect MeasureBounds(Offset2D origin, string text, GlyphFont glyphFont, TextFont textFont, short[] spacing, RenderBridge bridge, DeviceContext2 context)
	{
		float x = origin.GetX();
		float y = origin.GetY();
		// For vertical alignment, the ascender is subtracted when bits 8 and 16 are both set; with
		// only bit 8 set, the line height is subtracted instead.
		if ((context.GetPolyFillMode() & 24) == 24)
		{
			y -= glyphFont.ScaleMetric(glyphFont.GetAscender(), textFont.GetSize());
		}
		else if ((context.GetPolyFillMode() & 8) == 8)
		{
			y -= glyphFont.ScaleMetric(glyphFont.GetLineHeight(), textFont.GetSize());
		}
		float width = TextRenderer.MeasureWidth(text, spacing, glyphFont, textFont, bridge, context);
		// For horizontal alignment, bits 2 and 4 together centre the box on x; bit 2 alone places
		// x at the right edge.
		if ((context.GetPolyFillMode() & 6) == 6)
		{
			x -= width / 2f;
		}
		else if ((context.GetPolyFillMode() & 2) == 2)
		{
			x -= width;
		}
		// The height comes from a bridge query with an int.MaxValue width limit and the read-only
		// default state.
		float height = bridge.Query(text, textFont, 2147483647, RenderState3.GetReadOnlyDefault()).GetHeight();
		return new FloatRect(x, y, width, height);
	}

	internal static float ScaleFactor(DeviceContext2 context)
	{
		float result = 1f;
		// The factor stays 1 for memory DCs, when no palette is selected, or when the face name is
		// empty. Otherwise it is element 3 divided by element 0 of the base transform; for
		// example, 2 and 1 give 2.
		if (!context.IsMemoryDcFlag() && context.GetSelectedPalette() != null && !string.IsNullOrEmpty(context.GetSelectedPalette().GetFaceName()))
		{
			AffineMatrix8 matrix = context.ComputeBaseTransform();
			result = matrix.ToArray()[3] / matrix.ToArray()[0];
		}
		return result;
	}

	private static float MeasureWidth(string text, short[] spacing, GlyphFont glyphFont, TextFont textFont, RenderBridge bridge, DeviceContext2 context)
	{
		float width = 0f;
		if (spacing != null)
		{
			float start = 0f;
			float maxExtent = 0f;
			float position = 0f;
			int charIndex = 0;
			int spacingIndex = 0;
			// With explicit spacing, each character reaches its position plus the larger of its
			// advance and its measured width, and the widest reach is the result. For example,
			// advances 10 and 10 with widths 8 and 12 give reaches 10 and 22, so the width is 22.
			// A spacing array longer than the text is stepped two entries at a time.
			while (charIndex < text.Length)
			{
				int advance = (int)spacing[spacingIndex];
				float charWidth = glyphFont.MeasureChar(text[charIndex], textFont.GetSize()) * TextRenderer.ScaleFactor(context);
				maxExtent = Math.Max(maxExtent, position + Math.Max((float)advance, charWidth));
				position += (float)(spacing[spacingIndex]);
				spacingIndex += ((spacing.Length > text.Length) ? 2 : 1);
				charIndex++;
			}
			width = maxExtent - start;
		}
		else
		{
			width += glyphFont.MeasureString(text, textFont.GetSize()) * TextRenderer.ScaleFactor(context);
			// A non-zero glyph scale, taken as degrees, adds the font size times its tangent; for
			// example, size 20 at 45 adds 20.
			if (Math.Abs(glyphFont.GetScale()) > 0f)
			{
				width += (float)(textFont.GetSize() * Math.Tan((double)Math.Abs(glyphFont.GetScale()) * 3.141592653589793 / 180.0));
			}
		}
		return width;
	}
}
