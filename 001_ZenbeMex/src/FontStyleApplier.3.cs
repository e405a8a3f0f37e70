/*
 * Copies character formatting onto a Font. ApplyStyle reads the property bags from a combined
 * options object. Unless document defaults were already applied, it first merges style-specific
 * defaults into them. It then applies character attributes, border, position and font features,
 * copies the three locale ids, and ends with the subclass's ApplyRunProperties hook.
 * ApplyStyleFormatting builds all of these from one property bag and ends with
 * ApplyStyleTypeProperties instead. Most helpers read one named property and leave the font
 * untouched when it is absent.
 */
using ZenbeMex;

/// <summary>
/// Support class for default style computation.
/// </summary>
internal abstract class FontStyleApplier
{
	/// <summary>
	/// When false, ApplyStyle looks up default style names and replaces the local property bags
	/// before applying anything; when true, it uses the bags exactly as returned by the options.
	/// </summary>
	private readonly bool docDefaultsApplied;

	protected abstract void ApplyRunProperties(Font font, PropertyBag5 formatAscii, ShadingSettings bidi, bool bidiPresent);
	protected abstract void ApplyStyleTypeProperties(Font font, StyleType styleType, PropertyBag5 mapToAscii);

	protected FontStyleApplier(bool docDefaultsApplied)
	{
		this.docDefaultsApplied = docDefaultsApplied;
	}

	internal void ApplyStyle(Font font, ConversionOptions2 combined)
	{
		// Local copies that we change.
		PropertyBag5 formatAscii = combined.euox();
		ShadingSettings formatBidi = combined.euph();

		if (!this.docDefaultsApplied)
		{
			string[] defaultStyles = GetDefaultStyleNames(font.Style, combined);

			formatAscii = formatAscii.fbdz(defaultStyles);

			// Only the hyperlink case returns this name, so only hyperlink runs get their bidi
			// shading replaced through ckru; the Strong and Emphasis cases change just the ASCII
			// bag.
			if (ArrayUtil2.ctkt(defaultStyles, StringTable2.Lookup(-2076432196)))
			{
				formatBidi = formatBidi.ckru();
			}
		}

		ApplyCharacterFormatting(font, formatAscii);
		ApplyBorder(font, combined.eupi());
		ApplyPosition(font, combined.eupk());
		ApplyFontFeatures(font, new FontFeatureSet(combined.eupj().ewmo()));

		// The locale ids are assigned unconditionally, overwriting whatever the font held before.
		font.LocaleId = combined.eupl();
		font.LocaleIdBi = combined.eupm();
		font.LocaleIdFarEast = combined.eupn();

		// A null csbe yields false before source is dereferenced. The result is passed as the
		// hook's fourth argument.
		bool paragraphInList = combined.eupf().csbe != null && combined.eupf().csbe.source.aelj() == StringTable2.Lookup(-2076887490);

		ApplyRunProperties(font, formatAscii, formatBidi, paragraphInList);
	}

	/// <summary>
	/// List of styles whose associated default attributes to apply.
	/// </summary>
	/// <returns>
	/// Array of style names to apply. An empty array is returned if no appropriate default
	/// attributes should be applied.
	/// </returns>
	private static string[] GetDefaultStyleNames(Style style, ConversionOptions2 combined)
	{
		// Each rule needs both the matching name id and the matching style identifier. For
		// example, a Strong style with another name id falls through to the final return.
		string nameId = combined.euoo();

		if (nameId == StringTable2.Lookup(-2076887082) && style.StyleIdentifier == StyleIdentifier.Hyperlink)
			return new string[] { StringTable2.Lookup(-2076904382), StringTable2.Lookup(-2076432196) };

		if (nameId == StringTable2.Lookup(-2076426420) && style.StyleIdentifier == StyleIdentifier.Strong)
			return new string[] { StringTable2.Lookup(-2076939850) };
		if (nameId == StringTable2.Lookup(-2076406570) && style.StyleIdentifier == StyleIdentifier.Emphasis)
			return new string[] { StringTable2.Lookup(-2076939897) };

		return ArrayUtil2.ctkp;
	}

	internal void ApplyStyleFormatting(Font font, StyleType styleType, PropertyBag5 formatAscii)
	{
		// Unlike ApplyStyle, no defaults are merged and the locale ids are left unchanged.
		ApplyCharacterFormatting(font, formatAscii);
		ApplyBorder(font, BorderSpec4.FromDocumentBorders(formatAscii));
		ApplyPosition(font, new ResourceReference(formatAscii));
		ApplyFontFeatures(font, new FontFeatureSet(formatAscii));

		ApplyStyleTypeProperties(font, styleType, formatAscii);
	}

	private static void ApplyCharacterFormatting(Font font, PropertyBag5 formatMapToAscii)
	{
		ApplyCharacterStyle(font, formatMapToAscii);

		// Hidden is set both here and in ApplyHidden, and each can only turn it on. Either
		// property hides the run, and neither clears an earlier true.
		ApplyHiddenMarker(font, formatMapToAscii);

		ApplyItalic(font, formatMapToAscii);

		ApplySmallCaps(font, formatMapToAscii);

		ApplyBold(font, formatMapToAscii);

		ApplySpacing(font, formatMapToAscii);

		ApplyAllCaps(font, formatMapToAscii);

		ApplyHidden(font, formatMapToAscii);
	}

	private static void ApplySpacing(Font font, PropertyBag5 formatMapToAscii)
	{
		PropertyItem2 member = formatMapToAscii[StringTable2.Lookup(-2076940039)];
		if (member == null)
			return;

		ValueKind3 intMember = member.dosx().abbo();
		// A value matching cjdk gives a spacing of 0.0. Any other value goes through bkhp, and the
		// font changes only when efpt returns false for the result.
		double spacing = intMember.cjki(ValueKind3.cjdk) ? 0.0 : FontSizeCalculator.bkhp(intMember);
		if (!MathUtil.efpt(spacing))
			font.Spacing = spacing;
	}

	private static void ApplyBorder(Font font, BorderSpec4 formatMapToAscii)
	{
		// A resolved spec leaves the font's border as it is.
		if (formatMapToAscii.IsResolved())
			return;

		// Apply border formatting to run.
		formatMapToAscii.ApplyTo(font.Border);
	}

	private static void ApplyCharacterStyle(Font font, PropertyBag5 formatMapToAscii)
	{
		ColorValue2 rStyleValue = formatMapToAscii.fbeh(StringTable2.Lookup(-2076904382));
		if (rStyleValue != null)
			font.ffpu(rStyleValue);
	}

	private static void ApplyHiddenMarker(Font font, PropertyBag5 formatMapToAscii)
	{
		PropertyItem2 member = formatMapToAscii[StringTable2.Lookup(-2076440638)];
		if (member == null)
			return;

		if (member.dosx().abbo().cjki(ValueKind3.cjcu))
			font.Hidden = true;
	}

	private static void ApplySmallCaps(Font font, PropertyBag5 formatMapToAscii)
	{
		// SmallCaps
		PropertyItem2 member = formatMapToAscii[StringTable2.Lookup(-2076426632)];
		if (member == null)
			return;

		ValueKind3 intMember = member.dosx().abbo();
		// The flag is assigned whenever the property exists, so a present value that does not
		// match cjdp clears SmallCaps. AllCaps below behaves the same way.
		font.SmallCaps = intMember.cjki(ValueKind3.cjdp);
	}

	private static void ApplyItalic(Font font, PropertyBag5 formatMapToAscii)
	{
		// Italic/ItalicBi
		TriState fontFlag = FontSizeCalculator.bkhp(formatMapToAscii, StringTable2.Lookup(-2076939897));
		// If aqxy rejects the tri-state value, Italic and ItalicBi keep their current values;
		// otherwise both receive the same value.
		if (TriStateConverter.aqxy(fontFlag))
		{
			font.Italic = fontFlag == TriState.True;
			font.ItalicBi = fontFlag == TriState.True;
		}
	}

	private static void ApplyBold(Font font, PropertyBag5 formatMapToAscii)
	{
		// Bold/BoldBi
		TriState fontFlag = FontSizeCalculator.bkhq(formatMapToAscii, StringTable2.Lookup(-2076939850));
		if (TriStateConverter.aqxy(fontFlag))
		{
			font.Bold = fontFlag == TriState.True;
			font.BoldBi = fontFlag == TriState.True;
		}
	}

	private static void ApplyAllCaps(Font font, PropertyBag5 formatMapToAscii)
	{
		PropertyItem2 member = formatMapToAscii[StringTable2.Lookup(-2076432218)];
		if (member == null)
			return;

		ValueKind3 intMember = member.dosx().abbo();
		font.AllCaps = intMember.cjki(ValueKind3.cjdj);
	}

	private static void ApplyPosition(Font font, ResourceReference formatMapToAscii)
	{
		if (formatMapToAscii.GetThemeInfo() == null) return;

		ValueKind3 intMember = formatMapToAscii.GetThemeInfo().abbo();

		// A zero cjkm() means the value is matched against the three keyword kinds, and a zero
		// value matching none of them changes nothing. A nonzero value is converted to a numeric
		// position.
		if (intMember.cjkm() == 0)
		{
			// Check for special values.
			if (intMember.cjki(ValueKind3.cjed))
			{
				font.ffpu(FontEmphasis.Subscript);
				return;
			}
			if (intMember.cjki(ValueKind3.cjee))
			{
				font.ffpu(FontEmphasis.Superscript);
				return;
			}
			if (intMember.cjki(ValueKind3.cjec))
			{
				font.ffpu(FontEmphasis.Baseline);
				return;
			}
		}
		else
		{
			double result = FontSizeCalculator.bkhp(intMember);
			if (!MathUtil.efpt(result))
				font.Position = result;
		}
	}

	private static void ApplyHidden(Font font, PropertyBag5 formatMapToAscii)
	{
		PropertyItem2 member = formatMapToAscii[StringTable2.Lookup(-2076432183)];
		if (member == null)
			return;

		ValueKind3 intMember = member.dosx().abbo();
		// Either of two value kinds marks the run hidden.
		if (intMember.cjki(ValueKind3.cjhm) || intMember.cjki(ValueKind3.cjgf))
			font.Hidden = true;
	}

	private static void ApplyFontFeatures(Font font, FontFeatureSet formatMapToAscii)
	{
		// Features are written into the object returned by font.ffqi(), with no presence check.
		formatMapToAscii.ctpz(font.ffqi());
	}
}
