/*
 * Computes the device-space bounding rectangle of a text record. CreateOutput measures the
 * record's leading characters with the selected palette's fonts through MeasureTextBounds. It
 * widens the box to the left by any negative left bearing of the first glyph, rotates it by the
 * escapement when nonzero, and returns it rounded to integers. Without a selected palette it
 * returns an empty result.
 */
using System;

internal sealed class TextShapeBuilder : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		PageRecord record = (PageRecord)shape;
		if (context.GetSelectedPalette() == null)
		{
			return RenderResult2.CreateEmpty();
		}
		float x = record.GetFlags12();
		float y = record.GetLevel();
		Offset2D origin = new Offset2D(x, y);
		// Only the first GetIndex characters are measured. Empty text has no left bearing.
		string text = record.GetLabel().Substring(0, (int)record.GetIndex());
		TextFont textFont = context.GetSelectedPalette().GetTextFont(true);
		GlyphFont glyphFont = context.GetSelectedPalette().GetGlyphFont();
		IntHolder2 source = bridge.GetSource();
		FloatRect textBoundingBox = MeasureTextBounds(origin, text, glyphFont, textFont, context);
		// The first glyph's left bearing is scaled to the font size and the device scale.
		float num = (text.Length == 0) ? 0f : (glyphFont.ScaleMetric(glyphFont.GetCmap().FindGlyph(text[0]).GetLeftBearing(), textFont.GetSize()) * TextRenderer.ScaleFactor(context));
		// Only a negative bearing is kept, so the box can grow to the left but never shrink.
		if (num > 0f)
		{
			num = 0f;
		}
		// Moving x by num and subtracting num from the width keeps the right edge fixed. With x
		// 10, width 50 and num -2, the result is x 8 and width 52.
		FloatRect body = new FloatRect(textBoundingBox.GetX() + num, textBoundingBox.GetY(), textBoundingBox.GetWidth() - num, textBoundingBox.GetHeight());
		if (context.GetSelectedPalette().GetEscapement() != 0)
		{
			// The escapement is divided by ten and negated, so 900 rotates the box by -90 degrees
			// about the text origin.
			AffineMatrix8 matrix = new AffineMatrix8();
			matrix.Rotate(-context.GetSelectedPalette().GetEscapement() / 10f, origin);
			StoreHandle handle = new StoreHandle(body);
			handle.Apply(matrix);
			// The bridge is committed before the transformed rectangle is looked up through it.
			bridge.Commit();
			body = handle.Find(bridge);
		}
		// Restores the source saved before measuring, so the bridge's source is unchanged when
		// this returns.
		bridge.SetSource(source);
		return new RenderResult2(IntRectangle.CreateRounded(body));
	}

	/// <summary>
	/// Builds the unrotated box. Bits of the poly-fill mode value decide how far y shifts up (by
	/// the ascent, or by ascent plus descent) and how far x shifts left (by the whole width or half
	/// of it).
	/// </summary>
	internal static FloatRect MeasureTextBounds(Offset2D origin, string text, GlyphFont glyphFont, TextFont textFont, DeviceContext2 context)
	{
		float x = origin.GetX();
		float y = origin.GetY();
		int unitsPerEm = glyphFont.GetUnitsPerEm();
		int descender = glyphFont.GetDescender();
		int ascender = glyphFont.GetAscender();
		int fullHeight = descender + ascender;
		// Converts design units to font size. Size 12 with 2048 units per em gives 12/2048 per
		// unit.
		float scale = (float)textFont.GetSize() / unitsPerEm;
		// The mask 24 is tested before 8 alone because 24 contains 8; likewise, 6 is tested before
		// 2 below.
		if ((context.GetPolyFillMode() & 24) == 24)
		{
			y -= ascender * scale;
		}
		else if ((context.GetPolyFillMode() & 8) == 8)
		{
			y -= fullHeight * scale;
		}
		float width = MeasureWidth(text, glyphFont, textFont, context);
		if ((context.GetPolyFillMode() & 6) == 6)
		{
			x -= width / 2f;
		}
		else if ((context.GetPolyFillMode() & 2) == 2)
		{
			x -= width;
		}
		// Height is the scaled line height, independent of the vertical shift above.
		return new FloatRect(x, y, width, glyphFont.ScaleMetric(glyphFont.GetLineHeight(), textFont.GetSize()));
	}

	/// <summary>
	/// Width is the string advance plus draw level per character, scaled for the device, plus size
	/// times the tangent of the absolute scale angle in degrees. For size 10 at 45 degrees, the
	/// last term adds 10.
	/// </summary>
	private static float MeasureWidth(string text, GlyphFont glyphFont, TextFont textFont, DeviceContext2 context)
	{
		float width = 0f;
		float measured = glyphFont.MeasureString(text, textFont.GetSize());
		// Only a positive draw level adds spacing; zero or a negative value adds nothing.
		if (context.GetDrawLevel() > 0)
		{
			measured += context.GetDrawLevel() * text.Length;
		}
		width += measured * TextRenderer.ScaleFactor(context);
		if (Math.Abs(glyphFont.GetScale()) > 0f)
		{
			width += (float)(textFont.GetSize() * Math.Tan(Math.Abs(glyphFont.GetScale()) * Math.PI / 180d));
		}
		return width;
	}
}
