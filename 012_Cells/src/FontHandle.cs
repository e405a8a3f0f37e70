/*
 * Describes a font by family name, size and style. A TextMeasurer4 from the FontCatalog2.awxp()
 * catalog supplies its metrics and text widths. Height, ascent and descent are fixed when the
 * object is built. The GDI+ Font is created on the first GetFont or CreateFont call and then
 * cached. The static helpers measure text through the measurer or create handles through the
 * catalog.
 */
using System.Drawing;
using System.Drawing.Text;

internal sealed class FontHandle
{
	private float fontSize;

	private static readonly StringFormat typographicFormat;

	private FontStyle fontStyle;

	private Font font;

	private string familyName = string.Empty;

	private TextMeasurer4 measurer;

	private readonly float height;

	private readonly float ascent;

	private readonly float descent;

	public FontHandle(string name, float size, FontStyle style)
	{
		fontStyle = style;
		fontSize = size;
		measurer = FontCatalog2.awxp().GetFontByName(name, style, false);
		familyName = name;
		// If the scaled pixel height is effectively zero, ascent and descent fall back to 80% and
		// 20% of the height; a height of 10 gives 8 and 2.
		if (measurer.ConvertUnits(measurer.CurrentPixelHeight(), size) < float.Epsilon)
		{
			height = measurer.ApplyTracking(size);
			ascent = height * 0.8f;
			descent = height * 0.2f;
		}
		else
		{
			height = measurer.ApplyTracking(size);
			ascent = measurer.ConvertUnits(measurer.Ascender(), size);
			descent = measurer.ConvertUnits(measurer.Descender(), size);
		}
	}

	static FontHandle()
	{
		typographicFormat = new StringFormat(StringFormat.GenericTypographic);
		// Without this flag, GenericTypographic leaves trailing spaces out of measured widths.
		typographicFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
	}

	public string GetText()
	{
		return familyName;
	}

	public float GetSize()
	{
		return fontSize;
	}

	public FontStyle GetStyle()
	{
		return fontStyle;
	}

	public void SetStyle(FontStyle style)
	{
		fontStyle = style;
	}

	/// <summary>
	/// True only when bold is requested and the measurer's own style lacks Bold, that is, when the
	/// resolved face is not itself bold.
	/// </summary>
	public bool NeedsSyntheticBold()
	{
		if ((fontStyle & FontStyle.Bold) == 0)
		{
			return false;
		}
		return (measurer.Style() & FontStyle.Bold) == FontStyle.Regular;
	}

	public bool IsBold()
	{
		return (GetStyle() & FontStyle.Bold) != 0;
	}

	public bool IsItalic()
	{
		return (GetStyle() & FontStyle.Italic) != 0;
	}

	public bool IsStrikeout()
	{
		return (GetStyle() & FontStyle.Strikeout) != 0;
	}

	public bool IsUnderline()
	{
		return (GetStyle() & FontStyle.Underline) != 0;
	}

	public float GetHeight()
	{
		return height;
	}

	public float GetAscent()
	{
		return ascent;
	}

	public float GetDescent()
	{
		return descent;
	}

	public TextMeasurer4 GetFamily()
	{
		return measurer;
	}

	public Font GetFont()
	{
		return CreateFont(false);
	}

	internal Font CreateFont(bool keepUnderline)
	{
		FontStyle style = GetStyle();
		if (!keepUnderline)
		{
			style = GetStyle() & (FontStyle.Bold | FontStyle.Italic | FontStyle.Strikeout);
		}
		// The font is cached on its first creation. keepUnderline and the style only matter on
		// that first call, and later SetStyle calls do not change the returned font.
		if (font == null)
		{
			try
			{
				// Each failed attempt is swallowed. The next attempt tries Regular, then Bold,
				// then Italic at the same size.
				font = new Font(GetText(), fontSize, style, GraphicsUnit.Point, 128, true);
			}
			catch
			{
			}
			if (font == null)
			{
				try
				{
					font = new Font(GetText(), fontSize, FontStyle.Regular);
				}
				catch
				{
				}
			}
			if (font == null)
			{
				try
				{
					font = new Font(GetText(), fontSize, FontStyle.Bold);
				}
				catch
				{
				}
			}
			if (font == null)
			{
				try
				{
					font = new Font(GetText(), fontSize, FontStyle.Italic);
				}
				catch
				{
				}
			}
			string resolvedName = FontCatalog2.awxp().ResolveFamilyName(GetText());
			// When the measurer's file passes vds(), and the created font resolves to another
			// family than the requested name, the font is rebuilt from that file's private
			// collection. The first family whose resolved name matches is used; otherwise the
			// first family. The old font is disposed.
			if (font != null && measurer != null && measurer.ActiveFile().vds() && !FontCatalog2.awxp().ResolveFamilyName(font.Name).Equals(resolvedName) && measurer.FamilyName().Equals(resolvedName))
			{
				try
				{
					PrivateFontCollection collection = FontCatalog2.awxp().GetPrivateFontCollection(measurer.ActiveFile());
					bool found = false;
					if (collection.Families.Length > 1)
					{
						FontFamily[] families = collection.Families;
						foreach (FontFamily fontFamily in families)
						{
							if (FontCatalog2.awxp().ResolveFamilyName(fontFamily.Name).Equals(resolvedName))
							{
								found = true;
								Font replacement = new Font(fontFamily, fontSize, style, GraphicsUnit.Point, 128, true);
								font.Dispose();
								font = replacement;
								break;
							}
						}
					}
					if (!found && collection.Families.Length != 0)
					{
						Font replacement = new Font(collection.Families[0], fontSize, style, GraphicsUnit.Point, 128, true);
						font.Dispose();
						font = replacement;
					}
				}
				catch
				{
				}
			}
			if (font == null)
			{
				// This last attempt uses a StringPool family name with the full style. It runs
				// outside any try, so a failure here throws.
				font = new Font(StringPool.Lookup(-187699756), fontSize, GetStyle());
			}
		}
		return font;
	}

	public static SizeF MeasureText(string text, FontHandle handle)
	{
		// The height is the scaled pixel height, not the stored height field. The two measuring
		// methods differ only in their width call.
		float lineHeight = handle.GetFamily().ConvertUnits(handle.GetFamily().CurrentPixelHeight(), handle.fontSize);
		return new SizeF(handle.GetFamily().GetTextWidth(text, handle.fontSize), lineHeight);
	}

	public static SizeF MeasureTextWidth(string text, FontHandle handle)
	{
		float lineHeight = handle.GetFamily().ConvertUnits(handle.GetFamily().CurrentPixelHeight(), handle.fontSize);
		return new SizeF(handle.GetFamily().MeasureTextWidth(text, handle.fontSize), lineHeight);
	}

	public static FontHandle CreateWithStyle(string name, float size, FontStyle style)
	{
		return FontCatalog2.awxp().GetFontWithSize(name, size, style);
	}

	public static FontHandle CreateWithFlags(string name, float size, bool bold, bool italic)
	{
		FontStyle fontStyle = FontStyle.Regular;
		if (bold)
		{
			fontStyle |= FontStyle.Bold;
		}
		if (italic)
		{
			fontStyle |= FontStyle.Italic;
		}
		return CreateWithStyle(name, size, fontStyle);
	}

	public static StringFormat GetDefaultFormat()
	{
		return typographicFormat;
	}
}
