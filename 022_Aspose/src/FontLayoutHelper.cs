/*
 * Gathers text-layout calculations that mostly work independently. Transform scale, content
 * bounds, slant scale and alignment mapping are stateless static helpers. NormalizeLineBreaks and
 * SplitByFontCaps share the static line-break characters. SplitByFontCaps is an instance method
 * because it reads the small-caps scale, the only instance setting any method here reads.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class FontLayoutHelper
{
	public static float GetMatrixScaleFactor(double[] matrix)
	{
		// A null matrix yields 1; otherwise the result is the Y scale from GetScale.
		if (matrix == null)
		{
			return 1;
		}
		return GetScale(matrix).Y;
	}

	private static PointF GetScale(double[] matrix)
	{
		double m11 = matrix[0];
		double m12 = matrix[1];
		double m21 = matrix[2];
		double m22 = matrix[3];
		// X is the length of the first row and Y is the determinant divided by it. For example,
		// (2,0,0,3) gives X = 2 and Y = 6/2 = 3, and a 90° rotation (0,1,-1,0) gives X = 1 and Y =
		// 1.
		double determinant = m11 * m22 - m12 * m21;
		PointF result = default(PointF);
		if (System.Math.Abs(m11) > 0.0001 || System.Math.Abs(m12) > 0.0001)
		{
			double rowLength = System.Math.Sqrt(m11 * m11 + m12 * m12);
			result.X = (float)rowLength;
			result.Y = (float)(determinant / rowLength);
		}
		else if (System.Math.Abs(m21) > 0.0001 || System.Math.Abs(m22) > 0.0001)
		{
			double columnLength = System.Math.Sqrt(m21 * m21 + m22 * m22);
			result.X = (float)(determinant / columnLength);
			result.Y = (float)columnLength;
		}
		// Absolute values drop the negative sign a mirroring transform gives the determinant.
		return new PointF(System.Math.Abs(result.X), System.Math.Abs(result.Y));
	}

	public static Rectangle GetContentBounds(RasterImage image)
	{
		DualChannelProcessor processor = new DualChannelProcessor(image, 0);
		PixelPipeline.Process(image.Bounds, processor, null);
		int x = 0;
		int y = 0;
		int width;
		int height;
		// x and width come from the processor's Y getters, and y and height from its X getters, as
		// the processor reports them.
		if (processor.Advance())
		{
			x = processor.GetPrimaryY();
			y = processor.GetPrimaryX();
			width = processor.GetSecondaryY() - processor.GetPrimaryY();
			height = processor.GetSecondaryX() - processor.GetPrimaryX();
		}
		else
		{
			Rectangle bounds = image.Bounds;
			width = bounds.Width - 1;
			height = bounds.Height - 1;
		}
		// Edges are inclusive, so 1 is added to each size. When Advance fails, the whole image
		// comes back; for example, a 100x50 image gives (0,0,100,50).
		return new Rectangle(x, y, width + 1, height + 1);
	}

	public static float GetSlantScale(Font font)
	{
		float scale = 1f;
		// Italic gives 1.3 and italic bold gives 1.3*1.05 = 1.365. Bold alone or regular stays 1.
		if (font.Italic)
		{
			scale *= 1.3f;
			if (font.Bold)
			{
				scale *= 1.05f;
			}
		}
		return scale;
	}

	public static StringAlignment ToStringAlignment(JustificationMode justification, ParagraphMode paragraphMode)
	{
		JustificationMode justificationMode = justification;

		StringAlignment result;
		// Right maps to Far in left-to-right paragraphs and to Near otherwise. Every mode except
		// Center maps the opposite way, so alignment mirrors for other paragraph directions.
		switch (justificationMode)
		{
			case JustificationMode.Right:
				result = (paragraphMode == ParagraphMode.LeftToRight ? StringAlignment.Far : StringAlignment.Near);
				break;
			case JustificationMode.Center:
				result = StringAlignment.Center;
				break;
			default:
				result = (paragraphMode == ParagraphMode.LeftToRight ? StringAlignment.Near : StringAlignment.Far);
				break;
		}
		return result;
	}

	public static string NormalizeLineBreaks(string text, bool trimEnd)
	{
		if (trimEnd)
		{
			return text.Replace(GetLineBreakCharacters()[1], GetLineBreakCharacters()[0]).TrimEnd(GetLineBreakCharacters());
		}
		return text.Replace(GetLineBreakCharacters()[1], GetLineBreakCharacters()[0]);
	}

	public Pair<Font, string>[] SplitByFontCaps(FontCaps caps, Font font, string text)
	{
		List<Pair<Font, string>> list = new List<Pair<Font, string>>();
		// Text that is empty or made only of line-break characters is returned unchanged as one
		// run.
		if (caps == FontCaps.None || string.IsNullOrEmpty(text.Trim(GetLineBreakCharacters())))
		{
			list.Add(new Pair<Font, string>(font, text));
		}
		else if (caps == FontCaps.AllCaps)
		{
			list.Add(new Pair<Font, string>(font, text.ToUpperInvariant()));
		}
		else if (caps == FontCaps.SmallCaps)
		{
			// The small font is the size scaled by smallCapsScale and rounded to a whole number;
			// for example, 12 * 0.7 = 8.4 rounds to 8.
			float size = (float)Math.Round(font.Size * GetSmallCapsScale(), 0);
			Font smallFont = new Font(font.Name, size, font.Style, font.Unit, font.CharacterSet);
			string part = string.Empty;
			// Groups consecutive characters of the same case. Lowercase runs are upper-cased in
			// the small font, and all other runs, including spaces and digits, keep the original
			// font. For example, "Hello" gives ("H", font) then ("ELLO", smallFont).
			bool partIsLower = char.IsLower(text[0]);
			for (int i = 0; i < text.Length; i++)
			{
				string character = text[i].ToString();
				bool isLower = char.IsLower(character, 0);
				if (isLower && partIsLower)
				{
					part += character;
				}
				else if (!isLower && !partIsLower)
				{
					part += character;
				}
				else if (isLower)
				{
					list.Add(new Pair<Font, string>(font, part));
					part = character;
					partIsLower = true;
				}
				else
				{
					list.Add(new Pair<Font, string>(smallFont, part.ToUpperInvariant()));
					part = character;
					partIsLower = false;
				}
			}
			if (partIsLower)
			{
				list.Add(new Pair<Font, string>(smallFont, part.ToUpperInvariant()));
			}
			else
			{
				list.Add(new Pair<Font, string>(font, part));
			}
		}
		return list.ToArray();
	}

	public FontLayoutHelper()
	{
	}

	public static char[] GetLineBreakCharacters()
	{
		return lineBreakCharacters;
	}

	public float GetHorizontalScaleLow()
	{
		return horizontalScaleLow;
	}

	public void SetHorizontalScaleLow(float value)
	{
		horizontalScaleLow = value;
	}

	public float GetVerticalScaleLow()
	{
		return verticalScaleLow;
	}

	public void SetVerticalScaleLow(float value)
	{
		verticalScaleLow = value;
	}

	public float GetHorizontalScaleHigh()
	{
		return horizontalScaleHigh;
	}

	public void SetHorizontalScaleHigh(float value)
	{
		horizontalScaleHigh = value;
	}

	public float GetVerticalScaleHigh()
	{
		return verticalScaleHigh;
	}

	public void SetVerticalScaleHigh(float value)
	{
		verticalScaleHigh = value;
	}

	public float GetSmallCapsScale()
	{
		return smallCapsScale;
	}

	public void SetSmallCapsScale(float value)
	{
		smallCapsScale = value;
	}

	/// <summary>
	/// Default instance scale settings. Only smallCapsScale is read by a method here.
	/// </summary>
	private float horizontalScaleLow = 0.583f;

	private float verticalScaleLow = 0.333f;

	private float horizontalScaleHigh = 0.583f;

	private float verticalScaleHigh = 0.333f;

	private float smallCapsScale = 0.7f;

	/// <summary>
	/// Index 0 is the break NormalizeLineBreaks keeps and index 1 the one it replaces.
	/// GetLineBreakCharacters returns this same array, not a copy.
	/// </summary>
	private static char[] lineBreakCharacters = new char[]
	{
		'\r',
		'\u0003'
	};
}
