/*
 * Fills a FontProperties object from a property bag in a fixed order. First come general items
 * such as font family, bold, italic, size, colour, spacing, vertical alignment, background and
 * decoration. Next, unless formatting is ignored, the defaults held by the options are applied. A
 * second pass then writes per-slot font families, language ids, kerning, proofing and
 * variant-specific size, bold and italic. A third pass writes theme font slots, and the options'
 * text border comes last. Items are matched by comparing their names with StringTable2 lookups,
 * and because later steps can write the same setting again, this order decides which value is
 * written last.
 */
using System.Drawing;
using ZenbeMex;

internal sealed class RunPropertiesWriter
{
    private readonly FontResolver2 fontResolver;
    private readonly ConversionOptions2 options;

    internal RunPropertiesWriter(FontResolver2 fontResolver, ConversionOptions2 options)
    {
        this.fontResolver = fontResolver;
        this.options = options;
    }

    /// <summary>
    /// isTopLevel controls the style name and, together with applyExtended, the ASCII hint.
    /// applyExtended alone gates every background write. Items with a name that matches nothing are
    /// skipped.
    /// </summary>
    internal void WriteRunProperties(FontProperties runProperties, PropertyBag5 properties, bool isTopLevel, bool applyExtended)
    {
        // A style name is only set for runs that are not top level, and only while the options
        // allow formatting and style overrides.
        if (!isTopLevel && !options.IsFormattingIgnored() && !options.IsStyleOverrideDisabled())
        {
            runProperties.SetStyleName(StringTable2.Lookup(-2076888577));
        }

        foreach (PropertyItem2 item in properties)
        {
            string name = item.GetName();
            if (name == null)
            {
                continue;
            }

            if (name == StringTable2.Lookup(-2076939887))
            {
                // The hint is requested only when the run is top level and extended output is on;
                // the non-short-circuit & simply evaluates both flags.
                ApplyFontFamily(runProperties, properties, isTopLevel & applyExtended);
            }
            else if (name == StringTable2.Lookup(-2076939850))
            {
                ApplyBold(runProperties, properties, item.GetName(), true, true);
            }
            else if (name == StringTable2.Lookup(-2076940039))
            {
                ApplyLetterSpacing(runProperties, item);
            }
            else if (name == StringTable2.Lookup(-2076432183))
            {
                ApplyVerticalAlign(runProperties, new ResourceReference(item.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076939467))
            {
                ApplyBackground(runProperties, new FontFeatureSet(item), applyExtended);
            }
            else if (name == StringTable2.Lookup(-2076904382))
            {
                ApplyColor(runProperties, item);
            }
            else if (name == StringTable2.Lookup(-2076936242))
            {
                ApplyFontSize(runProperties, item, true, true);
            }
            else if (name == StringTable2.Lookup(-2076939897))
            {
                ApplyItalic(runProperties, properties, item.GetName(), true, true);
            }
            else if (name == StringTable2.Lookup(-2076432196))
            {
                ApplyTextDecoration(runProperties, item);
            }
        }

        // These defaults run after the first pass. A defined underline or strike-through in the
        // options' default decoration is therefore applied after any text-decoration item.
        if (!options.IsFormattingIgnored())
        {
            ApplyBackground(runProperties, new FontFeatureSet(options.GetDefaultBackground().GetItem()), applyExtended);
            Apply(runProperties, options.GetDefaultDecoration());
            Apply(runProperties, options.GetDefaultBorder());
        }

        // The second pass handles items that target one variant. The boolean pairs passed to size,
        // italic and bold pick the plain setter, the bidi setter, or both.
        foreach (PropertyItem2 item in properties)
        {
            string name = item.GetName();
            if (name == null)
            {
                continue;
            }

            if (name == StringTable2.Lookup(-2076429321))
            {
                ApplySlotFontFamily(runProperties, properties, item.GetName(), 230);
            }
            else if (name == StringTable2.Lookup(-2076428534))
            {
                ApplySlotFontFamily(runProperties, properties, item.GetName(), 235);
            }
            else if (name == StringTable2.Lookup(-2076428443))
            {
                ApplySlotFontFamily(runProperties, properties, item.GetName(), 240);
            }
            else if (name == StringTable2.Lookup(-2076429768))
            {
                ApplySlotFontFamily(runProperties, properties, item.GetName(), 270);
            }
            else if (name == StringTable2.Lookup(-2076429361))
            {
                ApplyLanguage(runProperties, item, 380);
            }
            else if (name == StringTable2.Lookup(-2076428492))
            {
                ApplyLanguage(runProperties, item, 390);
            }
            else if (name == StringTable2.Lookup(-2076429673))
            {
                ApplyLanguage(runProperties, item, 340);
            }
            else if (name == StringTable2.Lookup(-2076429411))
            {
                ApplyFontSize(runProperties, item, true, false);
            }
            else if (name == StringTable2.Lookup(-2076429787))
            {
                ApplyFontSize(runProperties, item, false, true);
            }
            else if (name == StringTable2.Lookup(-2076429436))
            {
                ApplyItalic(runProperties, properties, item.GetName(), true, false);
            }
            else if (name == StringTable2.Lookup(-2076429748))
            {
                ApplyItalic(runProperties, properties, item.GetName(), false, true);
            }
            else if (name == StringTable2.Lookup(-2076429406))
            {
                ApplyBold(runProperties, properties, item.GetName(), true, false);
            }
            else if (name == StringTable2.Lookup(-2076429718))
            {
                ApplyBold(runProperties, properties, item.GetName(), false, true);
            }
            else if (name == StringTable2.Lookup(-2076429100))
            {
                ApplyColor(runProperties, item);
            }
            else if (name == StringTable2.Lookup(-2076428420))
            {
                ApplyKerning(runProperties, item);
            }
            else if (name == StringTable2.Lookup(-2076428370))
            {
                ApplyNoProofing(runProperties, item);
            }
        }

        // The theme font slots reuse the keys 230, 235, 240 and 270 that the second pass gives to
        // slot font families, and this pass runs after it.
        foreach (PropertyItem2 item in properties)
        {
            string name = item.GetName();
            if (name == StringTable2.Lookup(-2076429805))
            {
                ApplyThemeFont(runProperties, item, 230);
            }
            else if (name == StringTable2.Lookup(-2076428463))
            {
                ApplyThemeFont(runProperties, item, 235);
            }
            else if (name == StringTable2.Lookup(-2076428415))
            {
                ApplyThemeFont(runProperties, item, 240);
            }
            else if (name == StringTable2.Lookup(-2076429633))
            {
                ApplyThemeFont(runProperties, item, 270);
            }
        }

        // The text border is applied even when formatting is ignored, unlike the defaults above.
        Apply(runProperties, options.GetTextBorder());
    }

    /// <summary>
    /// A null border is ignored, and a border that reports itself as resolved is not applied again.
    /// </summary>
    private static void Apply(FontProperties runProperties, BorderSpec4 border)
    {
        if (border == null)
        {
            return;
        }
        if (!border.IsResolved())
        {
            border.ApplyBorder(runProperties, 360);
        }
    }

    /// <summary>
    /// Writes shading only when the caller allows it and the feature set reports shading. Otherwise
    /// the run's existing shading is left as it was.
    /// </summary>
    private static void ApplyBackground(FontProperties runProperties, FontFeatureSet features, bool apply)
    {
        if (!apply)
        {
            return;
        }
        if (features.HasShading())
        {
            Shading shading = new Shading();
            features.ApplyTo(shading);
            runProperties.SetShading(shading);
        }
    }

    private static void ApplyColor(FontProperties runProperties, PropertyItem2 item)
    {
        // An identifier whose normalised keyword matches the lookup becomes the automatic colour.
        // This assumes the identifier's first value is a StringArgument.
        if (item.IsKind(ElementKind.Identifier)
            && StringHelper.NormalizeKeyword(((StringArgument)item.GetValue().GetFirst()).GetText()) == StringTable2.Lookup(-2076901326))
        {
            runProperties.SetColor(ColorValue2.Auto);
            return;
        }
        // A value that yields no colour leaves the run's colour unchanged.
        ColorValue2 color = item.GetValue().GetColor();
        if (color != null)
        {
            runProperties.SetColor(color);
        }
    }

    private void ApplyFontFamily(FontProperties runProperties, PropertyBag5 properties, bool setHint)
    {
        // An invalid font name results in no change to any name field.
        string fontName = properties.GetFontFamily((EmbeddedFontLoader)null, fontResolver);
        if (!StringHelper.IsValid(fontName))
        {
            return;
        }
        runProperties.SetName(fontName);
        runProperties.SetNameOther(fontName);
        FontMatch match = fontResolver.FindFont(fontName, FontStyle.Regular);
        // The far-east name is set only when the resolver finds the font in regular style and
        // reports it as East Asian.
        if (match != null && match.GetInfo().IsEastAsian())
        {
            runProperties.SetNameFarEast(fontName);
        }
        if (setHint)
        {
            runProperties.SetHint(ScriptKind.Ascii);
        }
    }

    private static void ApplyFontSize(FontProperties runProperties, PropertyItem2 item, bool setSize, bool setSizeBidi)
    {
        // A value that cannot be converted to points (NaN) writes nothing. Otherwise the same
        // half-point value goes to whichever of size and bidi size the flags select.
        double points = FontSizeCalculator.ToPoints(item.GetValue());
        if (MathUtil.IsNaN(points))
        {
            return;
        }
        int halfPoints = UnitConverter.ToHalfPoints(points);
        if (setSize)
        {
            runProperties.SetSize(halfPoints);
        }
        if (setSizeBidi)
        {
            runProperties.SetSizeBidi(halfPoints);
        }
    }

    private static void ApplyItalic(FontProperties runProperties, PropertyBag5 properties, string name, bool setItalic, bool setItalicBidi)
    {
        // An undefined tri-state writes nothing. A defined value maps True to True and any other
        // defined value to False.
        TriState italic = FontSizeCalculator.GetItalic(properties, name);
        if (TriStateConverter.IsDefined(italic))
        {
            BoolValueWrapper value = italic == TriState.True ? BoolValueWrapper.True : BoolValueWrapper.False;
            if (setItalic)
            {
                runProperties.SetItalic(value);
            }
            if (setItalicBidi)
            {
                runProperties.SetItalicBidi(value);
            }
        }
    }

    private static void ApplyBold(FontProperties runProperties, PropertyBag5 properties, string name, bool setBold, bool setBoldBidi)
    {
        // Works the same way as ApplyItalic, for the bold and bidi bold setters.
        TriState bold = FontSizeCalculator.GetBold(properties, name);
        if (TriStateConverter.IsDefined(bold))
        {
            BoolValueWrapper value = bold == TriState.True ? BoolValueWrapper.True : BoolValueWrapper.False;
            if (setBold)
            {
                runProperties.SetBold(value);
            }
            if (setBoldBidi)
            {
                runProperties.SetBoldBidi(value);
            }
        }
    }

    private static void ApplyLetterSpacing(FontProperties runProperties, PropertyItem2 item)
    {
        // Only a single-value item is used, so a list of values is ignored.
        if (item.GetValue().GetCount() != 1)
        {
            return;
        }
        ValueKind3 value = item.GetValue().GetFirst();
        // The normal keyword counts as 0 points and sets spacing to 0 twips. Other values go
        // through point conversion, and NaN is skipped.
        double points = value.IsSame(ValueKind3.Normal) ? 0d : FontSizeCalculator.ToPoints(value);
        if (MathUtil.IsNaN(points))
        {
            return;
        }
        runProperties.SetSpacing(UnitConverter.ToTwips(points));
    }

    private static void ApplyTextDecoration(FontProperties runProperties, PropertyItem2 item)
    {
        // A value that is not a BuiltInValues gives null through as and is ignored.
        BuiltInValues decoration = (object)item.GetValue() as BuiltInValues;
        if (decoration == null)
        {
            return;
        }
        // None clears strike-through, underline, double strike-through and text effect together.
        if (decoration.IsNone())
        {
            runProperties.SetStrikeThrough(BoolValueWrapper.False);
            runProperties.SetUnderline(Underline.None);
            runProperties.SetDoubleStrikeThrough(BoolValueWrapper.False);
            runProperties.SetTextEffect(TextEffect.None);
            return;
        }
        // Line-through and underline are each only switched on here. A decoration without one of
        // them does not clear a value set earlier.
        if (decoration.HasLineThrough())
        {
            runProperties.SetStrikeThrough(BoolValueWrapper.True);
        }
        if (decoration.HasUnderline())
        {
            runProperties.SetUnderline(Underline.Single);
        }
    }

    /// <summary>
    /// Each tri-state is applied only when defined, so an Undefined setting leaves the run's
    /// current underline or strike-through as it is.
    /// </summary>
    private static void Apply(FontProperties runProperties, ShadingSettings settings)
    {
        if (settings.GetUnderline() != TriState.Undefined)
        {
            runProperties.SetUnderline(settings.GetUnderline() == TriState.True ? Underline.Single : Underline.None);
        }
        if (settings.GetStrikeThrough() != TriState.Undefined)
        {
            runProperties.SetStrikeThrough(settings.GetStrikeThrough() == TriState.True ? BoolValueWrapper.True : BoolValueWrapper.False);
        }
    }

    private static void ApplyVerticalAlign(FontProperties runProperties, ResourceReference reference)
    {
        EvalResult result = reference.GetThemeInfo();
        // Nothing is written unless the theme info holds exactly one value.
        if (result == null || result.GetCount() != 1)
        {
            return;
        }
        ValueKind3 value = reference.GetThemeInfo().GetFirst();
        // An identifier sets subscript, superscript or baseline. Any other identifier writes
        // nothing.
        if (value.GetKind() == ElementKind.Identifier)
        {
            if (value.IsSame(ValueKind3.Sub))
            {
                runProperties.SetVerticalAlignment(FontEmphasis.Subscript);
                return;
            }
            if (value.IsSame(ValueKind3.Super))
            {
                runProperties.SetVerticalAlignment(FontEmphasis.Superscript);
                return;
            }
            if (value.IsSame(ValueKind3.Baseline))
            {
                runProperties.SetVerticalAlignment(FontEmphasis.Baseline);
                return;
            }
        }
        else
        {
            // A non-identifier is read as a length and becomes a half-point position offset,
            // unless it converts to NaN.
            double points = FontSizeCalculator.ToPoints(value);
            if (!MathUtil.IsNaN(points))
            {
                runProperties.SetPosition(UnitConverter.ToHalfPoints(points));
            }
        }
    }

    private void ApplySlotFontFamily(FontProperties runProperties, PropertyBag5 properties, string name, int key)
    {
        // The item's name is passed so the bag resolves the family for that particular item. The
        // result is stored under the given key only when it is valid.
        string fontName = properties.GetFontFamily(name, (EmbeddedFontLoader)null, fontResolver);
        if (!StringHelper.IsValid(fontName))
        {
            return;
        }
        runProperties.SetValue(key, FontInfo4.Create(fontName));
    }

    private static void ApplyThemeFont(FontProperties runProperties, PropertyItem2 item, int key)
    {
        // Only identifiers are parsed. An identifier that matches no keyword still writes
        // FontSlot2.None under the key.
        if (!item.IsKind(ElementKind.Identifier))
        {
            return;
        }
        FontSlot2 slot = ParseThemeFont(((StringArgument)item.GetValue().GetFirst()).GetText());
        runProperties.SetValue(key, FontInfo4.Create(slot));
    }

    private static FontSlot2 ParseThemeFont(string value)
    {
        // Matching ignores case because the input is lowercased with the invariant culture first.
        // It is compared against six lookups in turn.
        string keyword = value.ToLowerInvariant();
        if (keyword == StringTable2.Lookup(-2076190425))
        {
            return FontSlot2.MajorBidi;
        }
        if (keyword == StringTable2.Lookup(-2076190379))
        {
            return FontSlot2.MajorLatin;
        }
        if (keyword == StringTable2.Lookup(-2076190396))
        {
            return FontSlot2.MajorEastAsian;
        }
        if (keyword == StringTable2.Lookup(-2076190360))
        {
            return FontSlot2.MinorBidi;
        }
        if (keyword == StringTable2.Lookup(-2076190306))
        {
            return FontSlot2.MinorLatin;
        }
        if (keyword == StringTable2.Lookup(-2076190323))
        {
            return FontSlot2.MinorEastAsian;
        }
        return FontSlot2.None;
    }

    private static void ApplyLanguage(FontProperties runProperties, PropertyItem2 item, int key)
    {
        // 127 is the value this code returns when it cannot derive an id, so any result of 127
        // writes nothing. Multi-value items are ignored as well.
        if (item.GetValue().GetCount() != 1)
        {
            return;
        }
        int languageId = GetLanguageId(item.GetValue().GetFirst());
        if (languageId == 127)
        {
            return;
        }
        runProperties.SetValue(key, languageId);
    }

    private static int GetLanguageId(ValueKind3 value)
    {
        // A colour-kind value is read through its hex string, and identifiers and strings go
        // through the identifier lookup. Any other kind gives 127.
        if (value.GetKind() == ElementKind.Color)
        {
            return ParseHexLanguageId(((RgbColor2)value).HexString());
        }
        if (value.GetKind() == ElementKind.Identifier)
        {
            return LookupLanguageId(((StringArgument)value).GetText());
        }
        if (value.GetKind() == ElementKind.String)
        {
            return LookupLanguageId(((TextRun3)value).GetText());
        }
        return 127;
    }

    private static int ParseHexLanguageId(string text)
    {
        // Only a four-character string is parsed. A result outside 0 to 65535, or any other
        // length, gives 127.
        if (text.Length == 4)
        {
            int languageId = NumberFormatter3.ParseHex(text);
            if (languageId >= 0 && languageId <= 65535)
            {
                return languageId;
            }
        }
        return 127;
    }

    private static int LookupLanguageId(string text)
    {
        return IdentifierLookup.GetSecondaryCode(text);
    }

    private static void ApplyKerning(FontProperties runProperties, PropertyItem2 item)
    {
        // The none keyword and a value of zero points both set kerning to 0. A NaN conversion
        // writes nothing.
        if (item.GetValue().Is(ValueKind3.None))
        {
            runProperties.SetKerning(0);
            return;
        }
        double points = FontSizeCalculator.ToPoints(item.GetValue());
        if (MathUtil.IsNaN(points))
        {
            return;
        }
        if (MathUtil.IsZero(points))
        {
            runProperties.SetKerning(0);
            return;
        }
        // Non-zero points are clamped to the range 1 to 1638 before conversion. For example, 0.5
        // becomes 1 and 2000 becomes 1638.
        points = MathUtil.Clamp(points, 1d, 1638d);
        runProperties.SetKerning(UnitConverter.ToHalfPoints(points));
    }

    private static void ApplyNoProofing(FontProperties runProperties, PropertyItem2 item)
    {
        // Yes sets no-proofing on and no sets it off. Any other value leaves it unchanged.
        if (item.GetValue().Is(ValueKind3.Yes))
        {
            runProperties.SetNoProofing(BoolValueWrapper.True);
            return;
        }
        if (item.GetValue().Is(ValueKind3.No))
        {
            runProperties.SetNoProofing(BoolValueWrapper.False);
        }
    }
}
