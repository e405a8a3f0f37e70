/*
 * Stores text style settings as named entries in the OptionsContainer's value store, mostly
 * through setters that call SetValue under a fixed key. Every property except FontName and
 * IsStandardVerticalRomanAlignmentEnabled is write-only. Constructing from a dictionary, or with
 * isEmpty false, writes defaults through InitNewTextStyle, while isEmpty true writes none. Only
 * FontName lives in a plain field. Apply and IsEqual delegate copying and comparison to
 * TextStyleHelper.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed class TextStyle : OptionsContainer, ITextStyleEditor, ITextStyle
{
	string fontName;
	public TextStyle(Dictionary<string, object> source) : base(source) { InitNewTextStyle(); }
	public TextStyle(bool isEmpty)
	{
		if (isEmpty) return;
		InitNewTextStyle();
	}
	private void InitNewTextStyle()
	{
		// Writes directly into GetExtraValues(), not through SetValue: size 50, both scales 1.0,
		// and key Font set to 14.
		GetExtraValues()["Size"] = 50.0;
		GetExtraValues()["FontCaps"] = 1;
		GetExtraValues()["AutoKerning"] = true;
		GetExtraValues()["Kerning"] = 0;
		GetExtraValues()["Font"] = 14;
		GetExtraValues()["HindiNumbers"] = false;
		GetExtraValues()["AutoLeading"] = true;
		GetExtraValues()["StandardLigatures"] = true;
		GetExtraValues()["VerticalScale"] = 1.0;
		GetExtraValues()["HorizontalScale"] = 1.0;
		GetExtraValues()["StandardVerticalRomanAlignment"] = 1;
	}
	public double FontSize { set { SetValue("Size", value); } }
	/// <summary>
	/// Writes key FontCaps; the FontCaps property uses key FontCaps1 instead.
	/// </summary>
	public void SetFontIndex(int value) { SetValue("FontCaps", value); }
	public string FontName { get { return fontName; } set { fontName = value; } }
	public bool AutoLeading { set { SetValue("AutoLeading", value); } }
	/// <summary>
	/// Stored boxed as a nullable double.
	/// </summary>
	public double Leading { set { SetValue("Leading", (double?)value); } }
	public int Tracking { set { SetValue("Tracking", value); } }
	/// <summary>
	/// Only AutoKerning.Manual stores false; every other value stores true.
	/// </summary>
	public AutoKerning AutoKerning { set { SetValue("AutoKerning", value != AutoKerning.Manual); } }
	public int Kerning { set { SetValue("Kerning", value); } }
	/// <summary>
	/// Colours are stored as a dictionary from ToDictionary, not as a Color.
	/// </summary>
	public Color FillColor { set { SetValue("FillColor", ToDictionary(value)); } }
	public Color StrokeColor { set { SetValue("StrokeColor", ToDictionary(value)); } }
	public void SetLanguageId(int value) { SetValue("Font", value); }
	public bool HindiNumbers { set { SetValue("HindiNumbers", value); } }
	public bool FauxBold { set { SetValue("FauxBold", value); } }
	public bool FauxItalic { set { SetValue("FauxItalic", value); } }
	public bool Underline { set { SetValue("Underline", value); } }
	public bool Strikethrough { set { SetValue("Strikethrough", value); } }
	/// <summary>
	/// Enums are stored as their int values.
	/// </summary>
	public FontBaseline FontBaseline { set { SetValue("FontBaseline", (int)value); } }
	public double BaselineShift { set { SetValue("BaselineShift", value); } }
	public FontCaps FontCaps { set { SetValue("FontCaps1", (int)value); } }
	public bool StandardLigatures { set { SetValue("StandardLigatures", value); } }
	public bool DiscretionaryLigatures { set { SetValue("DiscretionaryLigatures", value); } }
	public bool Fractions { set { SetValue("Fractions", value); } }
	public bool NoBreak { set { SetValue("NoBreak", value); } }
	public bool ContextualAlternates { set { SetValue("ContextualAlternates", value); } }
	public double VerticalScale { set { SetValue("VerticalScale", value); } }
	public double HorizontalScale { set { SetValue("HorizontalScale", value); } }
	public void SetWritingDirection(int value) { SetValue("StandardVerticalRomanAlignment", value); }
	public bool IsStandardVerticalRomanAlignmentEnabled
	{
		// Reads true only when the writing direction is 1; the setter writes 1 for true and 2 for
		// false.
		get { return GetWritingDirection() == 1; }
		set { SetWritingDirection(value ? 1 : 2); }
	}
	public void Apply(ITextStyle style) { TextStyleHelper.CopyStyle(this, (ITextStyleEditor)style); }
	public bool IsEqual(ITextStyle style) { return TextStyleHelper.StylesEqual(this, style); }

	/// <summary>
	/// Stores the value under FontCaps via SetFontIndex, not under Kerning.
	/// </summary>
	public void SetKerning(int value)
	{
		SetFontIndex(value);
	}

	/// <summary>
	/// Stores the value under Font via SetLanguageId.
	/// </summary>
	public void SetLeading(int value)
	{
		SetLanguageId(value);
	}

	private static Color ToColor(Dictionary<string, object> dictionary)
	{
		if (!dictionary.ContainsKey("Type")) return Color.Black;
		int type = (int)dictionary["Type"];
		List<object> values = (List<object>)dictionary["Values"];
		return PathAccessor.ColorFromValues(type, values);
	}
	private static Dictionary<string, object> ToDictionary(Color color)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		// Channels are stored in A, R, G, B order scaled to 0..1, so R=255 becomes 1.0 and 51
		// becomes 0.2.
		List<object> values = new List<object>
		{
			color.A / 255.0,
			color.R / 255.0,
			color.G / 255.0,
			color.B / 255.0
		};
		result.Add("Type", 1);
		result.Add("Values", values);
		return result;
	}
}
