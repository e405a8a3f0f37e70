/*
 * Turns a font's formatting into a property bag and merges it into a target bag.
 * BuildFontProperties reads the font's names, size, weight, style, caps, decorations, spacing,
 * position, color, background, border and the parent paragraph's baseline and line spacing.
 * AddDefaults then fills every key still missing from a static default bag. ApplyFlagOverrides
 * runs last, so the requested clears win over both the font's values and the defaults. Only then
 * is the result merged into the target.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;

internal static class FontPropertyBuilder
{
	/// <summary>
	/// Fallback values keyed the same way as the built properties; filled once in the static
	/// constructor and only read afterwards.
	/// </summary>
	private static readonly PropertyBag7 defaults;
	static FontPropertyBuilder()
	{
		defaults = new PropertyBag7();
		defaults.fbpi(StringTable.cgza(1247139333), ColorValue.azbo);
		defaults.fbpi(StringTable.cgza(1247615198), StringTable.cgza(1247183858));
		defaults.fbpi(new string[]
		{
			StringTable.cgza(1247023730)
		});
		defaults.fbpi(StringTable.cgza(1247103544), 10.0, LengthUnit.Point);
		defaults.fbpi(StringTable.cgza(1247207573), StringTable.cgza(1247208837));
		defaults.fbpi(StringTable.cgza(1247613012), StringTable.cgza(1247208837));
		defaults.fbpi(StringTable.cgza(1247207591), StringTable.cgza(1247208837));
		defaults.fbpi(StringTable.cgza(1247102994), StringTable.cgza(1247208837));
		defaults.fbpi(StringTable.cgza(1247612050), StringTable.cgza(1247103498));
		defaults.fbpi(StringTable.cgza(1247612037), StringTable.cgza(1246913992));
		defaults.fbpi(new DecorationSet(new Value2[]
		{
			Value2.TextSymbol002
		}));
		defaults.fbpi(Value2.TextSymbol002, Value2.TextSymbol117, Value2.TextSymbol001);
		defaults.fbpi(StringTable.cgza(1247104974), StringTable.cgza(1247207928));
	}

	internal static void ApplyFontProperties(PropertyBag7 target, ZenbeMex.Font font, ScriptClass script, ApplyFlags flags, FontNameResolver resolver, ColorStack colors, bool option)
	{
		var properties = FontPropertyBuilder.BuildFontProperties(font, script, resolver, colors, option);
		// Defaults must come before the flag overrides, or a cleared entry could be refilled.
		FontPropertyBuilder.AddDefaults(properties);
		FontPropertyBuilder.ApplyFlagOverrides(properties, flags);
		target.fbpi(properties);
	}

	private static PropertyBag7 BuildFontProperties(ZenbeMex.Font font, ScriptClass script, FontNameResolver resolver, ColorStack colors, bool option)
	{
		var properties = new PropertyBag7();
		properties.fbpi(resolver.GetFontNames(font, script));
		// Bidi or complex-script fonts take their size, bold and italic from the Bi variants.
		bool flag = font.Bidi || font.ComplexScript;
		double num = flag ? font.SizeBi : font.Size;
		if (font.ffwz() != 0)
		{
			// A nonzero ffwz() shrinks the size to two thirds: 12 pt becomes 8 pt.
			num *= 0.6666666666666666;
		}
		properties.fbpi(StringTable.cgza(1247103544), num, LengthUnit.Point);
		// Outline, emboss and engrave also set the same weight value as bold.
		if ((flag ? font.BoldBi : font.Bold) || font.Outline || font.Emboss || font.Engrave)
		{
			properties.fbpi(StringTable.cgza(1247207591), StringTable.cgza(1247208816));
		}
		if (flag ? font.ItalicBi : font.Italic)
		{
			properties.fbpi(StringTable.cgza(1247207573), StringTable.cgza(1247208813));
		}
		if (font.SmallCaps)
		{
			properties.fbpi(StringTable.cgza(1247613012), StringTable.cgza(1247610566));
		}
		if (font.AllCaps)
		{
			properties.fbpi(StringTable.cgza(1247612050), StringTable.cgza(1247229595));
		}
		var decorations = new DecorationSet();
		if (font.StrikeThrough || font.DoubleStrikeThrough)
		{
			decorations.dkzk(Value2.TextSymbol017);
		}
		if (font.Underline != ZenbeMex.Underline.None)
		{
			decorations.dkzk(Value2.TextSymbol015);
		}
		// With neither strike nor underline, the set holds TextSymbol002, the same value the
		// defaults use.
		if (decorations.dkzk() == 0)
		{
			decorations.dkzk(Value2.TextSymbol002);
		}
		properties.fbpi(decorations);
		if (font.Spacing != 0.0)
		{
			properties.fbpi(StringTable.cgza(1247102994), font.Spacing, LengthUnit.Point);
		}
		// An explicit Position takes precedence; subscript and superscript are used only when
		// Position is 0.
		if (font.Position != 0.0)
		{
			properties.fbpi(StringTable.cgza(1247612037), font.Position, LengthUnit.Point);
		}
		else if (font.Subscript)
		{
			properties.fbpi(StringTable.cgza(1247612037), StringTable.cgza(1247571635));
		}
		else if (font.Superscript)
		{
			properties.fbpi(StringTable.cgza(1247612037), StringTable.cgza(1247571655));
		}
		// Without a color stack no color is set here, so the default fills it later.
		if (colors != null)
		{
			var color = colors.ecjs(font.ffwt());
			properties.fbpi(StringTable.cgza(1247139333), color);
		}
		if (font.Hidden)
		{
			properties.fbpi(StringTable.cgza(1247615198), StringTable.cgza(1247103498));
		}
		// ffwx() is used for the background key when its azhc() check fails; otherwise the font's
		// Shading is applied.
		if (!font.ffwx().azhc())
		{
			properties.fbpi(StringTable.cgza(1247104974), font.ffwx());
		}
		else
		{
			ShadingHelper2.fajy(font.Shading, properties);
		}
		BorderApplier.bntl(properties, font.Border, resolver);
		var inline = font.ffxe() as ZenbeMex.Inline;
		ZenbeMex.ParagraphFormat paragraphFormat = (inline != null && inline.ParentParagraph != null) ? inline.ParentParagraph.ParagraphFormat : null;
		// Baseline alignments other than Auto and Baseline write an entry under the same key that
		// Position uses.
		if (paragraphFormat != null && paragraphFormat.BaselineAlignment != ZenbeMex.BaselineAlignment.Auto && paragraphFormat.BaselineAlignment != ZenbeMex.BaselineAlignment.Baseline)
		{
			properties.fbpi(new RuleEntry(StringTable.cgza(1247612037), BorderHelper2.ToBaselineKind(paragraphFormat.BaselineAlignment)));
		}
		if (paragraphFormat != null && paragraphFormat.LineSpacingRule == ZenbeMex.LineSpacingRule.Multiple)
		{
			// The multiple is stored as a rounded percentage: 1.5 becomes 150. A value of exactly
			// 100 is not written.
			double num2 = System.Math.Round(paragraphFormat.fhnm() * 100.0);
			if (num2 != 100.0)
			{
				properties.fbpj(StringTable.cgza(1247103116), num2);
			}
		}
		return properties;
	}

	private static void AddDefaults(PropertyBag7 properties)
	{
		foreach (PropertyValue current in FontPropertyBuilder.defaults)
		{
			// A default is added only when its key has no value yet, so values from the font are
			// never overwritten.
			if (properties[current.bmls()] == null)
			{
				properties.fbpi(current);
			}
		}
	}

	private static void ApplyFlagOverrides(PropertyBag7 properties, ApplyFlags flags)
	{
		if ((flags & ApplyFlags.ClearDecoration) != 0)
		{
			properties.fbpi(new DecorationSet(new Value2[]
			{
				Value2.TextSymbol002
			}));
		}
		if ((flags & ApplyFlags.ClearSymbols) != 0)
		{
			properties.fbpi(Value2.TextSymbol002, Value2.TextSymbol117, Value2.TextSymbol001);
		}
		if ((flags & ApplyFlags.ClearBackground) != 0)
		{
			// The existing background is removed before the replacement value is written.
			properties.fbpj(StringTable.cgza(1247104974));
			properties.fbpi(StringTable.cgza(1247104974), StringTable.cgza(1247207928));
		}
	}
}
