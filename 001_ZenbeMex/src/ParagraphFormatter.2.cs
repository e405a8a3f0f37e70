/*
 * Turns a bag of parsed style properties into paragraph formatting, writing each result into a
 * ParagraphFormatData2 through integer keys or typed setters. ApplyProperties reads direction
 * first, then makes two passes over the properties, matching names through StringTable2 and
 * sending each match to a static helper. Between the passes the current style's background may
 * override shading, and borders are applied last. ApplyIndents is a narrower entry point that maps
 * only spacing and indent properties, under different names, to the same keys.
 */
using ZenbeMex;
using System;
using System.Runtime.CompilerServices;
internal sealed class ParagraphFormatter {
    /// <summary>
    /// Read only for the IgnoreBackground flag and the current style's background in
    /// ApplyProperties.
    /// </summary>
    private readonly ConversionOptions2 options;
    /// <summary>
    /// Builds one border per side in ApplyBorders; each result writes itself into the format under
    /// its own key.
    /// </summary>
    private readonly BorderFactory borderFactory;
    internal ParagraphFormatter(ConversionOptions2 options, BorderFactory borderFactory) {
        this.options = options;
        this.borderFactory = borderFactory;
    }
    internal void ApplyProperties(ParagraphFormatData2 format, PropertyBag5 properties) {
        // Direction must be stored before the first loop, because ApplyAlignment reads
        // GetAutoSpaceDe to swap left and right.
        ApplyDirection(format, properties[StringTable2.Lookup(-2076940242)]);
        string name;
        // Properties are visited in bag order, so if two names map to the same key, the later one
        // wins.
        foreach (PropertyItem2 property in properties) {
            name = property.GetName();
            if (name == StringTable2.Lookup(-2076939467)) {
                ApplyShading(format, new FontFeatureSet(property));
            } else if (name == StringTable2.Lookup(-2076441875)) {
                // The two integer arguments are the value key and its matching auto flag key, so
                // the same helper serves both spacing properties.
                ApplySpacing(format, property, 1200, 1210);
            } else if (name == StringTable2.Lookup(-2076441316)) {
                ApplySpacing(format, property, 1220, 1230);
            } else if (name == StringTable2.Lookup(-2076441935)) {
                ApplyIndent(format, property, 1160);
            } else if (name == StringTable2.Lookup(-2076441900)) {
                ApplyIndent(format, property, 1150);
            } else if (name == StringTable2.Lookup(-2076936552)) {
                ApplyPageBreakBefore(format, property);
            } else if (name == StringTable2.Lookup(-2076431889)) {
                ApplyLineNumbers(format, property);
            } else if (name == StringTable2.Lookup(-2076430212)) {
                ApplyAlignment(format, property);
            } else if (name == StringTable2.Lookup(-2076432237)) {
                ApplyTextIndent(format, property);
            } else if (name == StringTable2.Lookup(-2076940181)) {
                ApplyLineHeight(format, property);
            } else if (name == StringTable2.Lookup(-2076191474)) {
                ApplyTabStops(format, property);
            }
        }
        // Runs after the first pass, so a background on the current style replaces any shading set
        // from a property, but only when that background has shading.
        if (!this.options.IgnoreBackground()) {
            ApplyShading(format, new FontFeatureSet(this.options.GetCurrentStyle().GetBackground()));
        }
        // This second pass runs after the first, so ApplyExactLineHeight can see whether line
        // spacing was already stored.
        foreach (PropertyItem2 property in properties) {
            name = property.GetName();
            if (name == StringTable2.Lookup(-2076191426)) {
                ApplyKeepTogether(format, property);
            } else if (name == StringTable2.Lookup(-2076191454)) {
                ApplySuppressAutoFit(format, property);
            } else if (name == StringTable2.Lookup(-2076191402)) {
                ApplyExactLineHeight(format, property);
            } else if (name == StringTable2.Lookup(-2076428293)) {
                ApplyPagination(format, property);
            } else if (name == StringTable2.Lookup(-2076428333)) {
                ApplyOutlineLevel(format, property);
            }
        }
        // Borders go last, after every other property has been applied.
        this.ApplyBorders(properties, format);
    }
    private void ApplyBorders(PropertyBag5 properties, ParagraphFormatData2 format) {
        this.borderFactory.CreateBorder(properties, BorderType.Left, false).ApplyTo(format, 1360);
        this.borderFactory.CreateBorder(properties, BorderType.Right, false).ApplyTo(format, 1380);
        this.borderFactory.CreateBorder(properties, BorderType.Top, false).ApplyTo(format, 1350);
        this.borderFactory.CreateBorder(properties, BorderType.Bottom, false).ApplyTo(format, 1370);
        this.borderFactory.CreateBorder(properties, BorderType.Horizontal, false).ApplyTo(format, 1390);
        // The shadow flag is applied after all five borders exist, so it can mark each one that
        // was created.
        PropertyItem2 shadow = properties[StringTable2.Lookup(-2076428825)];
        if (shadow != null && shadow.GetValues().Matches(ValueKind3.Yes)) {
            // Sides with no border return null from GetValue and are skipped.
            foreach (int borderId in ParagraphFormatData2.BorderIdByType.Values) {
                Border border = (Border)format.GetValue(borderId);
                if (border != null) {
                    border.Shadow = true;
                }
            }
        }
    }
    /// <summary>
    /// Keywords set the alignment and leader for every number that follows them. For example, a
    /// right-alignment keyword, then a dot-leader keyword, then two lengths gives two stops, both
    /// right-aligned with dots.
    /// </summary>
    private static void ApplyTabStops(ParagraphFormatData2 format, PropertyItem2 property) {
        string keyword;
        TabAlignment alignment;
        TabLeader leader;
        int index;
        TabStopCollection tabStops = new TabStopCollection();
        alignment = TabAlignment.Left;
        leader = TabLeader.None;
        // Values that are neither strings nor CssNumber are ignored.
        for (index = 0; index < property.GetValues().Count(); index++) {
            ValueKind3 value = property.GetValues()[index];
            StringArgument text = value as StringArgument;
            if (text != null) {
                keyword = text.GetText().ToLowerInvariant();
                if (keyword == StringTable2.Lookup(-2076939395)) {
                    alignment = TabAlignment.Left;
                } else if (keyword == StringTable2.Lookup(-2076799633)) {
                    alignment = TabAlignment.Right;
                } else if (keyword == StringTable2.Lookup(-2076873741)) {
                    alignment = TabAlignment.Center;
                } else if (keyword == StringTable2.Lookup(-2076872756)) {
                    alignment = TabAlignment.List;
                } else if (keyword == StringTable2.Lookup(-2076907347)) {
                    alignment = TabAlignment.Decimal;
                } else if (keyword == StringTable2.Lookup(-2076887394)) {
                    alignment = TabAlignment.Bar;
                } else if (keyword == StringTable2.Lookup(-2076790354)) {
                    // This keyword clears all tab stops at once and discards any stops already
                    // collected.
                    format.SetTabStops(new TabStopCollection());
                    return;
                } else if (keyword == StringTable2.Lookup(-2077048782)) {
                    leader = TabLeader.None;
                } else if (keyword == StringTable2.Lookup(-2076799406)) {
                    leader = TabLeader.Dots;
                } else if (keyword == StringTable2.Lookup(-2076997520)) {
                    leader = TabLeader.Dashes;
                } else if (keyword == StringTable2.Lookup(-2076191373)) {
                    leader = TabLeader.Line;
                } else if (keyword == StringTable2.Lookup(-2077053763)) {
                    leader = TabLeader.MiddleDot;
                } else if (keyword == StringTable2.Lookup(-2076799450)) {
                    leader = TabLeader.Heavy;
                } else {
                    // An unrecognised keyword leaves the method without calling SetTabStops, so
                    // any tab stops already on the format stay as they were.
                    return;
                }
            } else {
                CssNumber number = value as CssNumber;
                if (number != null) {
                    double position = number.ToUnit(LengthUnit.Point);
                    if (MathUtil.IsNaN(position)) {
                        // An unconvertible length stops the scan, but the stops gathered so far
                        // are still stored below.
                        break;
                    }
                    tabStops.Add(position, alignment, leader);
                }
            }
        }
        format.SetTabStops(tabStops);
    }
    private static void ApplyDirection(ParagraphFormatData2 format, PropertyItem2 property) {
        // Only an Rtl value sets the flag. Anything else, or a missing property, leaves the flag
        // as it already was.
        if (property != null && property.GetValues().Matches(ValueKind3.Rtl)) {
            format.SetAutoSpaceDe(true);
        }
    }
    private static void ApplyShading(ParagraphFormatData2 format, FontFeatureSet features) {
        // Shading is stored only when the feature set reports shading, so an empty source never
        // clears existing shading.
        if (features.HasShading()) {
            Shading shading = new Shading();
            features.ApplyTo(shading);
            format.SetShading(shading);
        }
    }
    private static void ApplySpacing(ParagraphFormatData2 format, PropertyItem2 property, int spacingKey, int autoKey) {
        // Auto first stores 100 and the auto flag. If the value then gives no number, the method
        // returns below and these stay in place.
        if (property.GetValues().Matches(ValueKind3.Auto)) {
            format.SetValue(spacingKey, 100);
            format.SetValue(autoKey, true);
        }
        double points = FontSizeCalculator.ToPoints(property.GetValues());
        if (MathUtil.IsNaN(points)) {
            return;
        }
        // Negative lengths are clamped to zero.
        points = Math.Max(0d, points);
        int twips = UnitConverter.PointToTwip(points);
        // Values up to 31680 twips are stored and clear the auto flag.
        if (twips <= 31680) {
            format.SetValue(spacingKey, twips);
            format.SetValue(autoKey, false);
            return;
        }
        // A larger value sets only the auto flag and leaves the previous value under spacingKey.
        format.SetValue(autoKey, true);
    }
    private static void ApplyIndent(ParagraphFormatData2 format, PropertyItem2 property, int indentKey) {
        // Auto stores 0. A numeric value below then overwrites it, and negative indents are kept,
        // unlike spacing.
        if (property.GetValues().Matches(ValueKind3.Auto)) {
            format.SetValue(indentKey, 0);
        }
        double points = FontSizeCalculator.ToPoints(property.GetValues());
        if (MathUtil.IsNaN(points)) {
            return;
        }
        int twips = UnitConverter.PointToTwip(points);
        format.SetValue(indentKey, twips);
    }
    private static void ApplyPageBreakBefore(ParagraphFormatData2 format, PropertyItem2 property) {
        format.SetPageBreakBefore(property.GetValues().Matches(ValueKind3.Always));
    }
    private static void ApplyLineNumbers(ParagraphFormatData2 format, PropertyItem2 property) {
        format.SetSuppressLineNumbers(property.GetValues().Matches(ValueKind3.Suppress));
    }
    private static void ApplyAlignment(ParagraphFormatData2 format, PropertyItem2 property) {
        if (property.GetValues().Matches(ValueKind3.Left) || property.GetValues().Matches(ValueKind3.Start)) {
            // With right-to-left set, start or left maps to right alignment, and end or right maps
            // to left alignment.
            format.SetAlignment((format.GetAutoSpaceDe() ? ParagraphAlignment.Right : ParagraphAlignment.Left));
        } else if (property.GetValues().Matches(ValueKind3.Right) || property.GetValues().Matches(ValueKind3.End)) {
            format.SetAlignment((format.GetAutoSpaceDe() ? ParagraphAlignment.Left : ParagraphAlignment.Right));
        } else if (property.GetValues().Matches(ValueKind3.Center) || property.GetValues().Matches(ValueKind3.Middle)) {
            format.SetAlignment(ParagraphAlignment.Center);
        } else if (property.GetValues().Matches(ValueKind3.Justify)) {
            format.SetAlignment(ParagraphAlignment.Justify);
        }
    }
    private static void ApplyTextIndent(ParagraphFormatData2 format, PropertyItem2 property) {
        double points = GetIndentPoints(property.GetValues());
        if (MathUtil.IsNaN(points)) {
            return;
        }
        // The twip value is narrowed to short before SetIndentEnd stores it.
        short twips = (short)UnitConverter.PointToTwip(points);
        format.SetIndentEnd(twips);
    }
    private static double GetIndentPoints(EvalResult values) {
        // A plain length is used as is. Only when that fails is a single percentage tried.
        double points = FontSizeCalculator.ToPoints(values);
        if (!MathUtil.IsNaN(points)) {
            return points;
        }
        if (values.Count() == 1 && values.First().GetKind() == ElementKind.Percentage) {
            // The percentage is taken of 612 points. For example, 50 gives 50 × 612 / 100 = 306
            // points.
            points = ((AbsoluteUnit)values.First()).GetNumber() * 612d / 100d;
        }
        return points;
    }
    private static void ApplyLineHeight(ParagraphFormatData2 format, PropertyItem2 property) {
        // Only a single value is handled. Lists of values are ignored.
        if (property.GetValues().Count() != 1) {
            return;
        }
        if (property.GetValues().Matches(ValueKind3.Normal)) {
            // The normal keyword stores 240 with the Multiple rule.
            format.SetLineSpacing(240);
            format.SetLineSpacingRule(LineSpacingRule.Multiple);
            return;
        }
        IFormatApplier applier = property as IFormatApplier;
        // A raw percentage is checked before the evaluated values. It becomes a Multiple rule with
        // LineToPoint(percent / 100) × 20, truncated to int.
        if (applier != null && applier.GetRawValues().First().GetKind() == ElementKind.Percentage) {
            ValueKind3 percent = applier.GetRawValues().First();
            format.SetLineSpacingRule(LineSpacingRule.Multiple);
            int spacing = (int)(UnitConverter.LineToPoint(((AbsoluteUnit)percent).GetNumber() / 100d) * 20d);
            format.SetLineSpacing(spacing);
            return;
        }
        ValueKind3 value = property.GetValues().First();
        ElementKind kind = value.GetKind();
        switch (kind) {
        // A plain number is a factor of 12 points. For example, 1.5 gives PointToTwip(18). The
        // rule is left unchanged, and factors of zero or below are ignored.
        case ElementKind.Number:
            double factor = ((NumericValue)value).GetNumber();
            if (factor > 0d) {
                format.SetLineSpacing(UnitConverter.PointToTwip(12d * factor));
            }
            break;
        // An evaluated percentage is ignored here, since raw percentages were handled above.
        case ElementKind.Percentage:
            break;
        default:
            // Any other length is stored with the AtLeast rule, unless ToPoints returns
            // double.MinValue.
            double points = FontSizeCalculator.ToPoints(value);
            if (!MathUtil.AreEqual(points, double.MinValue)) {
                format.SetLineSpacingRule(LineSpacingRule.AtLeast);
                format.SetLineSpacing(UnitConverter.PointToTwip(points));
            }
            break;
        }
    }
    private static void ApplyKeepTogether(ParagraphFormatData2 format, PropertyItem2 property) {
        // Only Auto sets the flag. Other values never clear it.
        if (property.GetValues().Matches(ValueKind3.Auto)) {
            format.SetKeepTogether(true);
        }
    }
    private static void ApplySuppressAutoFit(ParagraphFormatData2 format, PropertyItem2 property) {
        // None turns suppression on, Auto turns it off, and any other value leaves it unchanged.
        if (property.GetValues().Matches(ValueKind3.None)) {
            format.SetSuppressAutoFit(true);
            return;
        }
        if (property.GetValues().Matches(ValueKind3.Auto)) {
            format.SetSuppressAutoFit(false);
            return;
        }
    }
    private static void ApplyExactLineHeight(ParagraphFormatData2 format, PropertyItem2 property) {
        if (property.GetValues().Matches(ValueKind3.Exactly)) {
            // Key 1650 is checked so that spacing stored earlier is kept. Only when it is absent
            // does 240 become the default.
            if (!format.ContainsKey(1650)) {
                format.SetLineSpacing(240);
            }
            format.SetLineSpacingRule(LineSpacingRule.Exactly);
        }
    }
    private static void ApplyPagination(ParagraphFormatData2 format, PropertyItem2 property) {
        // Each test uses Contains, so several keywords in one value list all apply. If both None
        // and LinesTogether are present, the flag ends up true.
        if (property.GetValues().Contains(ValueKind3.None)) {
            format.SetKeepLinesFlag(false);
        }
        if (property.GetValues().Contains(ValueKind3.LinesTogether)) {
            format.SetKeepLinesFlag(true);
        }
        if (property.GetValues().Contains(ValueKind3.WidowOrphan)) {
            format.SetWidowControl(true);
        }
        if (property.GetValues().Contains(ValueKind3.Contextual)) {
            format.SetContextualSpacing(true);
        }
    }
    private static void ApplyOutlineLevel(ParagraphFormatData2 format, PropertyItem2 property) {
        if (property.GetValues().Matches(ValueKind3.BodyText)) {
            format.SetOutlineLevel(OutlineLevel.BodyText);
            return;
        }
        // Only whole numbers from 0 to 9 are accepted. Anything else, such as 2.5, 10 or -1,
        // leaves the level unchanged.
        if (!property.IsKind(ElementKind.Number)) {
            return;
        }
        double number = property.GetValues().First().GetNumber();
        if (number < 0d || number > 9d) {
            return;
        }
        int level = (int)number;
        if (!MathUtil.IsZero(number - level)) {
            return;
        }
        // 0 means body text. Other levels shift down by one, so 3 becomes (OutlineLevel)2.
        format.SetOutlineLevel(level == 0 ? OutlineLevel.BodyText : (OutlineLevel)(level - 1));
    }
    /// <summary>
    /// Reuses ApplySpacing and ApplyIndent with the same keys as ApplyProperties, but matches a
    /// different set of property names and touches nothing else.
    /// </summary>
    public void ApplyIndents(ParagraphFormatData2 format, PropertyBag5 properties) {
        foreach (PropertyItem2 property in properties) {
            string name = property.GetName();
            if (name == StringTable2.Lookup(-2076428712)) {
                ApplySpacing(format, property, 1200, 1210);
            } else if (name == StringTable2.Lookup(-2076428306)) {
                ApplySpacing(format, property, 1220, 1230);
            } else if (name == StringTable2.Lookup(-2076428791)) {
                ApplyIndent(format, property, 1160);
            } else if (name == StringTable2.Lookup(-2076428730)) {
                ApplyIndent(format, property, 1150);
            }
        }
    }
}
