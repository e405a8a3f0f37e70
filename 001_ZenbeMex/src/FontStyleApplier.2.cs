/// <summary>
/// Copies parsed font properties from an ArgumentSet onto a ZenbeMex.Font, for direct formatting
/// through avui and for styles through avuj. Both paths go through Apply, which sets size, names,
/// border, attributes and text decoration in that order. useFamilyNameOnly chooses between writing
/// one family name to the script slots and honouring per-script names plus locale IDs. avui then
/// applies the explicit FontDecoration, so its defined values override anything set from the
/// arguments.
/// </summary>
internal sealed class FontStyleApplier : FontStyleWriterBase {
	private readonly FontLibrary fontLibrary;
	private readonly bool useFamilyNameOnly;

	internal FontStyleApplier(FontLibrary fontLibrary, bool useFamilyNameOnly) : base(false) {
		this.fontLibrary = fontLibrary;
		this.useFamilyNameOnly = useFamilyNameOnly;
	}

	/// <summary>
	/// Direct formatting never marks the ASCII attribute, but it does let ajom() clear existing
	/// decorations.
	/// </summary>
	protected override void avui(ZenbeMex.Font font, ArgumentSet args, FontDecoration decoration, bool keepFarEastName) {
		this.Apply(font, args, keepFarEastName, false, true);
		ApplyDecoration(font, decoration);
	}

	protected override void avuj(ZenbeMex.Font font, ZenbeMex.StyleType styleType, ArgumentSet args) {
		// Decorations are cleared only for character styles, and markAscii follows
		// useFamilyNameOnly.
		bool isCharacterStyle = styleType == ZenbeMex.StyleType.Character;
		this.Apply(font, args, true, useFamilyNameOnly, isCharacterStyle);
	}

	private void Apply(ZenbeMex.Font font, ArgumentSet args, bool keepFarEastName, bool markAscii, bool clearDecorations) {
		ApplySize(font, args);
		if (useFamilyNameOnly) {
			this.ApplyFontFamily(font, args, keepFarEastName, markAscii);
		} else {
			this.ApplyFontNames(font, args, markAscii);
			ApplyLocales(font, args);
		}
		ApplyBorder(font, args);
		ApplyAttributes(font, args);
		ApplyTextDecoration(font, args, clearDecorations);
	}

	private static void ApplyTextDecoration(ZenbeMex.Font font, ArgumentSet args, bool clearDecorations) {
		PropertyEntry entry = args[StringTable.cgza(1247612072)];
		if (entry == null) {
			return;
		}
		SequenceLayout layout = entry.bmlt() as SequenceLayout;
		if (layout == null) {
			return;
		}
		// When ajom() is true, decorations are cleared only if requested. Otherwise strike and
		// underline can only be switched on here, never off.
		if (layout.ajom()) {
			if (clearDecorations) {
				font.StrikeThrough = false;
				font.Underline = ZenbeMex.Underline.None;
				font.DoubleStrikeThrough = false;
				font.TextEffect = ZenbeMex.TextEffect.None;
			}
		} else {
			if (layout.ajop()) {
				font.StrikeThrough = true;
			}
			if (layout.ajon()) {
				font.Underline = ZenbeMex.Underline.Single;
			}
		}
	}

	private static void ApplyDecoration(ZenbeMex.Font font, FontDecoration decoration) {
		// Undefined leaves the font untouched. True and False set Underline to Single or None and
		// StrikeThrough to true or false.
		if (decoration.dzjm() != CheckState.Undefined) {
			font.Underline = decoration.dzjm() == CheckState.True ? ZenbeMex.Underline.Single : ZenbeMex.Underline.None;
		}
		if (decoration.dzjo() != CheckState.Undefined) {
			font.StrikeThrough = decoration.dzjo() == CheckState.True;
		}
	}

	private static void ApplySize(ZenbeMex.Font font, ArgumentSet args) {
		PropertyEntry entry = args[StringTable.cgza(1247103544)];
		if (entry == null) {
			return;
		}
		double size = EnumNames.enxw(entry.bmlt());
		// Sizes for which MathUtil.adyr returns true are ignored. Otherwise Size and SizeBi get
		// the same value.
		if (MathUtil.adyr(size)) {
			return;
		}
		font.Size = size;
		font.SizeBi = size;
	}

	private void ApplyFontFamily(ZenbeMex.Font font, ArgumentSet args, bool keepFarEastName, bool markAscii) {
		// Unless the caller keeps it, the far-east name is overwritten with a fixed name rather
		// than the family name.
		if (!keepFarEastName) {
			font.NameFarEast = StringTable.cgza(1247023730);
		}
		string familyName = args.byxt((ThemeResolver)null, fontLibrary);
		if (TextUtilities.HasContent(familyName)) {
			font.NameAscii = familyName;
			font.NameOther = familyName;
			Font2 fontInfo = fontLibrary.aksj(familyName, System.Drawing.FontStyle.Regular);
			// The bidirectional name is set only if fontLibrary finds a regular face and its
			// clcs().audk() is true.
			if (fontInfo != null && fontInfo.clcs().audk()) {
				font.NameBi = familyName;
			}
			if (markAscii) {
				font.ffxe().cckr(400, ScriptClass.Ascii);
			}
		}
	}

	private void ApplyFontNames(ZenbeMex.Font font, ArgumentSet args, bool markAscii) {
		string asciiName = args.byxv(StringTable.cgza(1247614147));
		if (TextUtilities.HasContent(asciiName)) {
			font.NameAscii = asciiName;
		}
		string farEastName = args.byxv(StringTable.cgza(1247611302));
		if (TextUtilities.HasContent(farEastName)) {
			font.NameFarEast = farEastName;
		}
		string otherName = args.byxv(StringTable.cgza(1247611185));
		if (TextUtilities.HasContent(otherName)) {
			font.NameOther = otherName;
		}
		string biName = args.byxv(StringTable.cgza(1247614100));
		if (TextUtilities.HasContent(biName)) {
			font.NameBi = biName;
		}
		string familyName = args.byxt((ThemeResolver)null, fontLibrary);
		// The family name only fills the ASCII, other and bidirectional slots that no explicit
		// name has set. The far-east slot is never filled from it.
		if (TextUtilities.HasContent(familyName)) {
			if (!TextUtilities.HasContent(asciiName)) {
				font.NameAscii = familyName;
			}
			if (!TextUtilities.HasContent(otherName)) {
				font.NameOther = familyName;
			}
			Font2 fontInfo = fontLibrary.aksj(familyName, System.Drawing.FontStyle.Regular);
			if (fontInfo != null && fontInfo.clcs().audk() && !TextUtilities.HasContent(biName)) {
				font.NameBi = familyName;
			}
			if (markAscii) {
				font.ffxe().cckr(400, ScriptClass.Ascii);
			}
		}
		// Each hint key writes to its own attribute key: 230, 240, 235 and 270.
		ApplyLanguageHint(font, args, StringTable.cgza(1247614127), 230);
		ApplyLanguageHint(font, args, StringTable.cgza(1247611165), 240);
		ApplyLanguageHint(font, args, StringTable.cgza(1247611245), 235);
		ApplyLanguageHint(font, args, StringTable.cgza(1247613963), 270);
	}

	private static void ApplyLanguageHint(ZenbeMex.Font font, ArgumentSet args, string key, int attributeKey) {
		string value = args.byxv(key);
		if (!TextUtilities.HasContent(value)) {
			return;
		}
		LanguageId language = ParseLanguage(value);
		// Unrecognized names parse to 0 and are skipped, so no attribute is written.
		if ((int)language == 0) {
			return;
		}
		font.ffxe().cckr(attributeKey, FlagValue.dfbo(language));
	}

	private static void ApplyBorder(ZenbeMex.Font font, ArgumentSet args) {
		BorderFormat border = BorderFormat.bsfm(args, ZenbeMex.BorderType.Top, false);
		if (border.bsfz()) {
			return;
		}
		border.bsfm(font.Border);
	}

	private static void ApplyAttributes(ZenbeMex.Font font, ArgumentSet args) {
		FontAttributeWriter writer = new FontAttributeWriter(args);
		writer.ennf(font.ffxe());
	}

	private static void ApplyLocales(ZenbeMex.Font font, ArgumentSet args) {
		PropertyEntry locale = args[StringTable.cgza(1247614171)];
		// Each locale is applied only when its value's cssb() is 1; otherwise the existing locale
		// ID stays.
		if (locale != null && locale.bmlt().cssb() == 1) {
			font.LocaleId = ResolveCodePage(locale.bmlt().cssi());
		}
		PropertyEntry farEastLocale = args[StringTable.cgza(1247611264)];
		if (farEastLocale != null && farEastLocale.bmlt().cssb() == 1) {
			font.LocaleIdFarEast = ResolveCodePage(farEastLocale.bmlt().cssi());
		}
		PropertyEntry biLocale = args[StringTable.cgza(1247613987)];
		if (biLocale != null && biLocale.bmlt().cssb() == 1) {
			font.LocaleIdBi = ResolveCodePage(biLocale.bmlt().cssi());
		}
	}

	internal static int ResolveCodePage(ColorKind2 value) {
		// A string must be exactly four characters and parse through dwox to a value from 0 to
		// 65535, while a number goes through CodePageMap.exwi. Anything else returns 127, such as
		// a three-character string or a parse result of 70000.
		if (value.eztu() == ConditionKind.String) {
			string text = ((StringValue)value).egjx();
			if (text.Length == 4) {
				int lcid = DateFormatter2.dwox(text);
				if (lcid >= 0 && lcid <= 65535) {
					return lcid;
				}
			}
		} else if (value.eztu() == ConditionKind.Number) {
			return CodePageMap.exwi(((NumericValue)value).bvzj());
		}
		return 127;
	}

	private static LanguageId ParseLanguage(string name) {
		// The comparison uses the lower-cased input, and an unmatched name returns 0.
		string lowered = name.ToLowerInvariant();
		if (lowered == StringTable.cgza(1247739247)) {
			return (LanguageId)131076;
		} else if (lowered == StringTable.cgza(1247739229)) {
			return (LanguageId)131074;
		} else if (lowered == StringTable.cgza(1247739212)) {
			return (LanguageId)131075;
		} else if (lowered == StringTable.cgza(1247739184)) {
			return (LanguageId)65540;
		} else if (lowered == StringTable.cgza(1247739174)) {
			return (LanguageId)65538;
		} else if (lowered == StringTable.cgza(1247739157)) {
			return (LanguageId)65539;
		}
		return (LanguageId)0;
	}
}
