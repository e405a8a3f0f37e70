using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;

/// <summary>
/// Helper class to work with fonts
/// </summary>
internal static class FontResolver
{
	/// <summary>
	/// Filled once in the static constructor, so fonts installed later are not seen. Hashtable keys
	/// match exact family names, case-sensitively.
	/// </summary>
	static readonly Hashtable FontsTable; // font family name to GDI font family

	static FontResolver()
	{
		FontsTable = new Hashtable();
		using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
		{
			foreach (FontFamily family in installedFontCollection.Families)
			{
				FontsTable[family.Name] = family;
			}
		}
	}

	/// <summary>
	/// Converts a font specification into System.Drawing.Font.
	/// </summary>
	/// <param name="font">The font specification.</param>
	/// <param name="controller">The private font loader.</param>
	/// <returns>
	/// System.Drawing.Font object
	/// </returns>
	public static Font GetFont(FontSpec font, PrivateFontLoader controller)
	{
		FontFamily family = null;
		Font gdiFont;
		float size = font.SizePoints;

		// Fonts whose file lies in a configured font folder skip the private loader and are
		// created by name.
		if (!HasEmbeddedFontFile(font))
		{
			try
			{
				// A null family or any exception from the loader or Font falls through to
				// CreateFont.
				family = controller.GetFontFamily(font);
				if (family != null)
				{
					// The requested style may be swapped for one the family actually has.
					gdiFont = new Font(family, size,
						GetAvailableFontStyle(family, font.Style), GraphicsUnit.Point);
					return gdiFont;
				}
			}
			catch (Exception)
			{// ignore and fallback
			}
		}

		return CreateFont(font.FamilyName, size, font.Style);
	}

	/// <summary>
	/// Creates and verifies font.
	/// </summary>
	/// <param name="fontName">The font name.</param>
	/// <param name="size">The size.</param>
	/// <param name="fontStyle">The font style.</param>
	public static Font CreateFont(string fontName, float size, FontStyle fontStyle)
	{
		Font gdiFont;
		try
		{
			// Any exception here switches to FindFontFamily and a supported style.
			gdiFont = new Font(fontName, size, fontStyle, GraphicsUnit.Point);
			return gdiFont;
		}
		catch (Exception)
		{
			// they prohibited to change fontfamily 
			// let's find some valid font family

			FontFamily fontFamily = FindFontFamily(fontName);
			FontStyle style = GetAvailableFontStyle(fontFamily, fontStyle);
			gdiFont = new Font(fontFamily.Name, size, style, GraphicsUnit.Point);
		}

		return gdiFont;
	}

	/// <summary>
	/// Tries the preferred name, then Times New Roman, then any installed family. It throws only
	/// when none are installed.
	/// </summary>
	private static FontFamily FindFontFamily(string sPreferredName)
	{
		// let's check preferred family name
		FontFamily family = GetFontFamilyByName(sPreferredName);
		if (family == null)
		{
			// let's check some standard font family
			family = GetFontFamilyByName("Times New Roman");
		}
		
		if (family == null)
		{
			// enumerate families to find appropriate font family
			family = GetFirstFontFamily();
		}
		
		if (family == null)
		{
			throw new InvalidOperationException("No font families found.");
		}

		return family;
	}

	/// <summary>
	/// Returns the preferred style if present. Otherwise Bold or Italic falls back to BoldItalic,
	/// and BoldItalic falls back to Italic, then Bold. Every style then tries Regular, Bold, Italic
	/// and BoldItalic in turn, and throws if none exist.
	/// </summary>
	static FontStyle GetAvailableFontStyle(FontFamily fontFamily, FontStyle preferredStyle)
	{
		if (fontFamily.IsStyleAvailable(preferredStyle))
			return preferredStyle;

		// Combinations with other flags, such as Underline, match no case and go straight to the
		// generic order.
		switch (preferredStyle)
		{
			case FontStyle.Bold:
			case FontStyle.Italic:
			{
				if (fontFamily.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
					return FontStyle.Bold | FontStyle.Italic;
			}
			break;
			case FontStyle.Bold | FontStyle.Italic:
			{
				if (fontFamily.IsStyleAvailable(FontStyle.Italic))
					return FontStyle.Italic;

				if (fontFamily.IsStyleAvailable(FontStyle.Bold))
					return FontStyle.Bold;
			}
			break;
		}

		if (fontFamily.IsStyleAvailable(FontStyle.Regular))
			return FontStyle.Regular;

		if (fontFamily.IsStyleAvailable(FontStyle.Bold))
			return FontStyle.Bold;

		if (fontFamily.IsStyleAvailable(FontStyle.Italic))
			return FontStyle.Italic;

		if (fontFamily.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
			return FontStyle.Bold | FontStyle.Italic;

		throw new InvalidOperationException("No fonts found.");
	}

	static FontFamily GetFontFamilyByName(string fontName)
	{
		return FontsTable[fontName] as FontFamily;
	}

	/// <summary>
	/// Returns whichever family Hashtable enumerates first, which is not a defined order, or null
	/// when the table is empty.
	/// </summary>
	static FontFamily GetFirstFontFamily()
	{
		// this method is written to simply return any existing font family
		foreach (FontFamily family in FontsTable.Values)
		{
			return family;
		}

		return null;
	}

	/// <summary>
	/// True only for a FontFile4 whose directory matches an entry from GetFontNames. A null or
	/// empty file name gives false.
	/// </summary>
	static bool HasEmbeddedFontFile(FontSpec font)
	{
		if (font.TrueTypeFont.Data is FontFile4)
		{
			string fileName = ((FontFile4)font.TrueTypeFont.Data).FileName;
			string fileDirectory = DataHelper.HasValue(fileName) ? Path.GetDirectoryName(fileName) : null;
			if (DataHelper.HasValue(fileDirectory))
			{
				foreach (string fontsSettingFolder in FontRegistry2.GetDefaultInstance().GetFontNames())
				{
					if (DataHelper.ApplyPathsEqualityTo(fileDirectory, fontsSettingFolder))
						return true;
				}
			}

			return false;
		}

		return false;
	}
}
