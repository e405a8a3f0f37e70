/*
 * Converts SelneNo fonts into GDI+ fonts and uses the converted font to measure its line height
 * and ascent height, creating a temporary GDI+ font for each measurement and disposing it
 * afterwards.
 */
using System;

namespace SelneNo.Extensions;

/// <summary>
/// Extension methods for <see cref="Font"/>
/// </summary>
public static class FontExtensions
{
	#region Methods

	/// <summary>
	/// Convert <see cref="Font"/> into <see cref="System.Drawing.Font"/>
	/// </summary>
	/// <param name="font">The font.</param>
	/// <returns>.Net font object</returns>
	public static System.Drawing.Font ToGdiFont(this Font font)
	{
		System.Drawing.Font gdiFont = null;
		if (font != null)
		{
			// Uses the font's own Unit as the GDI+ unit.
			gdiFont = font.ToGdiFont(font.Unit);
		}

		return gdiFont;
	}

	public static System.Drawing.Font ToGdiFont(this Font font, GraphicsUnit fontUnit)
	{
		System.Drawing.Font gdiFont = null;
		if (font != null)
		{
			try
			{
				// Style, unit and character set are cast straight across, so their numeric values
				// must line up with the GDI+ enums, and the character set must fit in a byte.
				gdiFont = new System.Drawing.Font(font.Name, font.Size, (System.Drawing.FontStyle)font.Style, (System.Drawing.GraphicsUnit)fontUnit, (byte)font.CharacterSet);
			}
			catch (ArgumentException)
			{
				// When GDI+ rejects the arguments with ArgumentException, the system default font
				// is returned instead of passing the exception on.
				return System.Drawing.SystemFonts.DefaultFont;
			}
		}

		return gdiFont;
	}

    internal static float GetAscentHeight(this Font font)
    {
        float ascentHeight;
        using (System.Drawing.Font gdiFont = font.ToGdiFont())
        {
            System.Drawing.FontFamily fontFamily = gdiFont.FontFamily;
            // Scales the line height by the ascent's share of the line spacing: a height of 24
            // with a cell ascent of 1500 and a line spacing of 2000 gives 24 × 1500 / 2000 = 18.
            ascentHeight = gdiFont.GetHeight() * fontFamily.GetCellAscent(gdiFont.Style) / (float)fontFamily.GetLineSpacing(gdiFont.Style);
        }
        return ascentHeight;
    }

    internal static float GetFontHeight(this Font font)
    {
        float height;
        using (System.Drawing.Font gdiFont = font.ToGdiFont())
        {
            height = gdiFont.GetHeight();
        }
        return height;
    }

    #endregion
}
