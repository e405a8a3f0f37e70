/*
 * Turns paragraph and character formatting property sets into style attribute lists.
 * BuildParagraphStyle returns a new AttributeBuilder, while BuildRunStyle appends to one the
 * caller supplies. Both walk the set's keys once. Standalone properties are written as they are
 * met. Values that depend on each other (indents and margins, the weight flags, size and emphasis,
 * decorations, colours) are gathered and written after the loop. includeDefaults decides whether
 * values equal to their defaults are still written, and extended is passed on to the border and
 * outline output; every property name and keyword comes from StringTable2.
 */
using System;
using ZenbeMex;
using ZenbeMex.Themes;

internal static class CssConverter {
	/// <summary>
	/// Only keys present in format are visited, yet keys 1560, 1160, 1150 and 1170 are read through
	/// FetchAttr and cast straight to bool or int, so FetchAttr must yield those types for them.
	/// </summary>
	internal static AttributeBuilder BuildParagraphStyle(ParagraphFormatData2 format, bool includeDefaults, bool extended) {
		AttributeBuilder style = new AttributeBuilder();
		Coordinate margins = new Coordinate();
		bool hasLeftIndent = false;
		bool hasRightIndent = false;
		bool hasFirstLineIndent = false;
		// A nonzero value from key 1120 makes any nonzero indent count as explicit after the loop,
		// even when its key was absent.
		int indentMode = 0;
		// Bidi affects two things: a Left alignment is flipped to Right, and the left and right
		// margins are resolved with the bidi flag.
		bool isBidi = (bool)format.FetchAttr(1560);
		for (int index = 0; index < format.GetCount(); index++) {
			int key = format.GetKey(index);
			object value = format[key];
			switch (key) {
			// Keys 1210 and 1230 are visited but emit nothing, and 1150, 1160 and 1170 only record
			// presence because their values are read after the loop.
			case 1210:
				break;
			case 1120:
				indentMode = (int)value;
				break;
			case 1230:
				break;
			case 1020: {
				ZenbeMex.ParagraphAlignment alignment = (ZenbeMex.ParagraphAlignment)value;
				// The flip happens before the default test, so a left-aligned bidi paragraph is
				// written as Right even when includeDefaults is false.
				if (alignment == ZenbeMex.ParagraphAlignment.Left & isBidi) {
					alignment = ZenbeMex.ParagraphAlignment.Right;
				}
				if ((alignment == ZenbeMex.ParagraphAlignment.Left & includeDefaults) || alignment != ZenbeMex.ParagraphAlignment.Left) {
					style.Add(StringTable2.Lookup(-2076430212), CharMap.GetAlignmentName(alignment));
				}
				break;
			}
			case 1040: {
				bool keepTogether = (bool)value;
				// Each of the three flags is written when true or when includeDefaults holds, and
				// false maps to the same keyword for all three.
				if (keepTogether | includeDefaults) {
					style.Add(StringTable2.Lookup(-2076432361), (!keepTogether) ? StringTable2.Lookup(-2076768867) : StringTable2.Lookup(-2076430770));
				}
				break;
			}
			case 1050: {
				bool keepWithNext = (bool)value;
				if (keepWithNext | includeDefaults) {
					style.Add(StringTable2.Lookup(-2076936552), (!keepWithNext) ? StringTable2.Lookup(-2076768867) : StringTable2.Lookup(-2076430770));
				}
				break;
			}
			case 1060: {
				bool pageBreakBefore = (bool)value;
				if (pageBreakBefore | includeDefaults) {
					// A true page-break-before uses a different keyword from the true value of the
					// two keep flags.
					style.Add(StringTable2.Lookup(-2076431889), (!pageBreakBefore) ? StringTable2.Lookup(-2076768867) : StringTable2.Lookup(-2076936575));
				}
				break;
			}
			case 1150:
				hasRightIndent = true;
				break;
			case 1160:
				hasLeftIndent = true;
				break;
			case 1170:
				hasFirstLineIndent = true;
				break;
			case 1650: {
				LineSpacing2 lineSpacing = (LineSpacing2)value;
				switch (lineSpacing.GetRule()) {
				case LineSpacingRule.Multiple: {
					// A multiple of exactly 1.0 counts as the default; AddLineHeight rounds to a
					// percentage, so 1.5 becomes 150.
					double multiple = UnitConverter.ToLineMultiple(lineSpacing.GetSpacing());
					if (multiple != 1.0 | includeDefaults) {
						AddLineHeight(style, multiple, 0.0);
					}
					break;
				}
				case LineSpacingRule.AtLeast: {
					double points = UnitConverter.TwipsToPoints(lineSpacing.GetSpacing());
					// An AtLeast spacing of zero is skipped even with includeDefaults, while
					// Exactly is always written in points.
					if (points != 0.0) {
						style.Add(StringTable2.Lookup(-2076940181), points, LengthUnit.Point);
					}
					break;
				}
				case LineSpacingRule.Exactly:
					style.Add(StringTable2.Lookup(-2076940181), UnitConverter.TwipsToPoints(lineSpacing.GetSpacing()), LengthUnit.Point);
					break;
				default:
					// Any other rule throws, so a new LineSpacingRule member has to be handled
					// here.
					throw new InvalidOperationException(StringTable2.Lookup(-2076258205));
				}
				break;
			}
			case 1200:
				// Top and bottom go into margins and are combined with left and right after the
				// loop.
				margins.SetTop(UnitConverter.TwipsToPoints((int)value));
				break;
			case 1220:
				margins.SetBottom(UnitConverter.TwipsToPoints((int)value));
				break;
			case 1350:
			case 1360:
			case 1370:
			case 1380: {
				// The four border keys share one path: GetBorderType picks the side, and borders
				// reporting IsNone are skipped.
				ZenbeMex.Border border = (ZenbeMex.Border)value;
				if (!border.IsNone()) {
					StringTable3.AddBorder(style, border, GetBorderType(key), true, false, extended, false);
				}
				break;
			}
			case 1460: {
				Shading shading = (Shading)value;
				if (!shading.IsEmpty()) {
					ShadingConverter.ApplyShading(shading, style);
				}
				break;
			}
			case 1470: {
				bool widowControl = (bool)value;
				// Written when widow control is off or includeDefaults holds; on gives 2 and off
				// gives 0, and both properties get the same count.
				if (!widowControl | includeDefaults) {
					double widowCount = (widowControl ? 2 : 0);
					style.Add(StringTable2.Lookup(-2076432255), widowCount);
					style.Add(StringTable2.Lookup(-2076431964), widowCount);
				}
				break;
			}
			case 1480: {
				// Text orientation applies only to frame formats. It is skipped when its
				// writing-mode string equals one fixed keyword, unless includeDefaults holds.
				if (!format.IsFrameFormat()) {
					break;
				}
				string text = FontSizeCalculator.GetWritingMode((ZenbeMex.TextOrientation)value);
				if (text != StringTable2.Lookup(-2076431165) | includeDefaults) {
					style.Add(StringTable2.Lookup(-2076430237), text);
				}
				break;
			}
			case 1280:
				if (extended) {
					ZenbeMex.OutlineLevel outlineLevel = (ZenbeMex.OutlineLevel)value;
					// Outline output needs extended. BodyText is skipped, and other levels are
					// written as the enum value plus one, so 2 becomes 3.0.
					if (outlineLevel != ZenbeMex.OutlineLevel.BodyText) {
						style.Add(StringTable2.Lookup(-2076440046), (int)outlineLevel + 1.0);
					}
				}
				break;
			}
		}
		// The effective indents are read whether or not their keys were in the list; only the
		// has-flags say whether they were set.
		double leftIndent = UnitConverter.TwipsToPoints((int)format.FetchAttr(1160));
		double rightIndent = UnitConverter.TwipsToPoints((int)format.FetchAttr(1150));
		double firstLineIndent = UnitConverter.TwipsToPoints((int)format.FetchAttr(1170));
		if (indentMode != 0) {
			if (leftIndent != 0.0) {
				hasLeftIndent = true;
			}
			if (rightIndent != 0.0) {
				hasRightIndent = true;
			}
			if (firstLineIndent != 0.0) {
				hasFirstLineIndent = true;
			}
		}
		// The first-line indent is written only when it is explicit and either nonzero or
		// includeDefaults holds.
		if (hasFirstLineIndent && (firstLineIndent != 0.0 | includeDefaults)) {
			style.Add(StringTable2.Lookup(-2076432237), firstLineIndent, LengthUnit.Point);
		}
		// Left and right carry explicit flags so WithX, given a default LayoutContext5 and the
		// bidi flag, can tell set sides from unset ones.
		margins.SetLeft(leftIndent);
		margins.SetLeftExplicit(hasLeftIndent);
		margins.SetRight(rightIndent);
		margins.SetRightExplicit(hasRightIndent);
		Coordinate resolved = margins.WithX(default(LayoutContext5), isBidi);
		// When all four sides resolve, one four-value entry is written in top, right, bottom, left
		// order; otherwise WriteTo writes what is present.
		if (resolved.HasAllSides()) {
			style.Add(resolved.GetTop(), resolved.GetRight(), resolved.GetBottom(), resolved.GetLeft());
		} else {
			resolved.WriteTo(style);
		}
		return style;
	}

	/// <summary>
	/// Appends run properties to style. fontResolver turns the theme-resolved font name into font
	/// names, and imageSaver resolves the text colour. Font size and emphasis fall back to
	/// FetchAttr when only one of them is present.
	/// </summary>
	internal static void BuildRunStyle(FontProperties font, AttributeBuilder style, bool includeDefaults, HtmlFontResolver fontResolver, ImageSaver imageSaver, ZenbeMex.Themes.Theme theme, bool extended) {
		double fontSize = 0.0;
		bool hasFontSize = false;
		FontEmphasis emphasis = FontEmphasis.Baseline;
		bool hasEmphasis = false;
		// The four weight-related tri-states are merged into one weight after the loop, and bold
		// is then reused for the font-name lookup.
		TriState bold = TriState.Unset;
		TriState italic = TriState.Unset;
		TriState boldComplex = TriState.Unset;
		TriState boldAlt = TriState.Unset;
		TriState strike = TriState.Unset;
		TriState boldExtra = TriState.Unset;
		TriState doubleStrike = TriState.Unset;
		ZenbeMex.Underline underline = ZenbeMex.Underline.None;
		bool hasUnderline = false;
		double position = 0.0;
		bool hasPosition = false;
		ColorValue2 color = null;
		ColorValue2 highlightColor = null;
		Shading shading = null;
		string fontName = null;
		for (int i = 0; i < font.GetCount(); i++) {
			int key = font.GetKey(i);
			object value = font.GetValue(i);
			switch (key) {
			case 20:
				highlightColor = (ColorValue2)value;
				break;
			case 60:
				bold = GetTriState(value, font, key, includeDefaults);
				break;
			case 70: {
				italic = GetTriState(value, font, key, includeDefaults);
				// Italic is written at once but kept, because the font-name lookup after the loop
				// needs it.
				if (IsSet(italic)) {
					style.Add(StringTable2.Lookup(-2076939897), IsTrue(italic) ? StringTable2.Lookup(-2076720490) : StringTable2.Lookup(-2076939930));
				}
				break;
			}
			case 80:
				strike = GetTriState(value, font, key, includeDefaults);
				break;
			case 90:
				boldComplex = GetTriState(value, font, key, includeDefaults);
				break;
			case 110: {
				TriState smallCaps = GetTriState(value, font, key, includeDefaults);
				if (IsSet(smallCaps)) {
					style.Add(StringTable2.Lookup(-2076426632), IsTrue(smallCaps) ? StringTable2.Lookup(-2076430710) : StringTable2.Lookup(-2076939930));
				}
				break;
			}
			case 120: {
				TriState allCaps = GetTriState(value, font, key, includeDefaults);
				if (IsSet(allCaps)) {
					style.Add(StringTable2.Lookup(-2076432218), IsTrue(allCaps) ? StringTable2.Lookup(-2076830917) : StringTable2.Lookup(-2076936680));
				}
				break;
			}
			case 130:
				// Key 130 is written only when true; a false or default value emits nothing.
				if (IsTrue(GetTriState(value, font, key, includeDefaults))) {
					style.Add(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076936680));
				}
				break;
			case 140:
				underline = (ZenbeMex.Underline)value;
				hasUnderline = true;
				break;
			case 150: {
				double spacing = UnitConverter.TwipsToPoints((int)value);
				// Zero spacing is skipped unless includeDefaults holds.
				if (spacing != 0.0 | includeDefaults) {
					style.Add(StringTable2.Lookup(-2076940039), spacing, LengthUnit.Point);
				}
				break;
			}
			case 160:
				color = (ColorValue2)value;
				break;
			case 170:
				boldAlt = GetTriState(value, font, key, includeDefaults);
				break;
			case 180:
				boldExtra = GetTriState(value, font, key, includeDefaults);
				break;
			case 190:
				fontSize = UnitConverter.HalfPointsToPoints((int)value);
				hasFontSize = true;
				break;
			case 200:
				position = UnitConverter.HalfPointsToPoints((int)value);
				hasPosition = true;
				break;
			case 210:
				emphasis = (FontEmphasis)value;
				hasEmphasis = true;
				break;
			case 230:
				fontName = FontInfo4.GetFontName(value, theme);
				break;
			case 300:
				doubleStrike = GetTriState(value, font, key, includeDefaults);
				break;
			case 360: {
				ZenbeMex.Border border = (ZenbeMex.Border)value;
				if (!border.IsNone()) {
					StringTable3.AddBorder(style, border, extended);
				}
				break;
			}
			case 370:
				shading = (Shading)value;
				break;
			}
		}
		bool isShifted = false;
		// The run counts as shifted when emphasis, taken from the list or else from FetchAttr, is
		// not Baseline; this is checked only when size or emphasis is present.
		if (hasFontSize || hasEmphasis) {
			isShifted = emphasis != FontEmphasis.Baseline;
			if (!hasEmphasis) {
				isShifted = ((FontEmphasis)font.FetchAttr(210) != FontEmphasis.Baseline);
			}
		}
		// Shifted text is scaled to two thirds, so 12 pt becomes 8 pt; with only emphasis present,
		// the size comes from FetchAttr(190).
		if (hasFontSize || isShifted) {
			double size = fontSize;
			if (!hasFontSize) {
				size = UnitConverter.HalfPointsToPoints((int)font.FetchAttr(190));
			}
			if (isShifted) {
				size *= 2.0 / 3.0;
			}
			style.Add(StringTable2.Lookup(-2076936242), size, LengthUnit.Point);
		}
		// One weight entry is written when any of the four is set. Any true value gives the bold
		// keyword and forces bold to True, so bold False with boldComplex True still yields bold.
		if (IsSet(bold) || IsSet(boldComplex) || IsSet(boldAlt) || IsSet(boldExtra)) {
			string weight = StringTable2.Lookup(-2076939930);
			if (IsTrue(bold) || IsTrue(boldComplex) || IsTrue(boldAlt) || IsTrue(boldExtra)) {
				bold = TriState.True;
				weight = StringTable2.Lookup(-2076720487);
			}
			style.Add(StringTable2.Lookup(-2076939850), weight);
		}
		// This runs after the weight merge, so the resolver sees the combined bold value.
		if (fontName != null) {
			style.Add(fontResolver.GetFontNames(fontName, IsTrue(bold), IsTrue(italic)));
		}
		// All decorations go into one combined entry. Line-through is added when either strike is
		// true and underline for any non-None style. The none keyword is used only when the list
		// is empty and includeDefaults holds.
		bool hasStrike = IsSet(strike) || IsSet(doubleStrike);
		if (hasUnderline || hasStrike) {
			ArgumentList3 decorations = new ArgumentList3();
			if (hasStrike && (IsTrue(strike) || IsTrue(doubleStrike))) {
				decorations.AddValue(ValueKind3.LineThrough);
			}
			if (underline != 0) {
				decorations.AddValue(ValueKind3.Underline);
			}
			if (decorations.GetValueCount() == 0 && includeDefaults) {
				decorations.AddValue(ValueKind3.None);
			}
			if (decorations.GetValueCount() != 0) {
				style.Add(decorations);
			}
		}
		// An explicit position key wins; emphasis keywords are used only when no position key was
		// visited.
		if (hasPosition) {
			if (position != 0.0 | includeDefaults) {
				style.Add(StringTable2.Lookup(-2076432183), position, LengthUnit.Point);
			}
		} else if (hasEmphasis) {
			if (emphasis == FontEmphasis.Subscript) {
				style.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076358169));
			} else if (emphasis == FontEmphasis.Superscript) {
				style.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076358165));
			} else if (includeDefaults) {
				style.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2077015067));
			}
		}
		// Black is written only with includeDefaults.
		if (color != null) {
			AddColor(style, imageSaver.ResolveColor(color), includeDefaults);
		}
		// A non-auto highlight takes precedence and shading is applied only otherwise; an auto
		// highlight falls through to shading, and an Empty highlight needs includeDefaults.
		if (highlightColor != null && !highlightColor.IsAuto()) {
			if (highlightColor != ColorValue2.Empty | includeDefaults) {
				style.Add(StringTable2.Lookup(-2076939467), highlightColor);
			}
		} else if (shading != null && !shading.IsEmpty()) {
			ShadingConverter.ApplyShading(shading, style);
		}
	}

	/// <summary>
	/// Key 1360 maps to Left and 1380 to Right; any other key throws.
	/// </summary>
	private static BorderType GetBorderType(int key) {
		switch (key) {
		case 1350:
			return BorderType.Top;
		case 1380:
			return BorderType.Right;
		case 1370:
			return BorderType.Bottom;
		case 1360:
			return BorderType.Left;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076763560));
		}
	}

	private static void AddColor(AttributeBuilder style, ColorValue2 color, bool includeDefaults) {
		if (color != ColorValue2.Black | includeDefaults) {
			style.Add(StringTable2.Lookup(-2076904382), color);
		}
	}

	/// <summary>
	/// Unset is returned when the value is neither True nor Toggle and includeDefaults is off.
	/// Toggle is resolved against the store's raw value for the key: it yields true when the raw
	/// value is null or False and false otherwise, and true when there is no store.
	/// </summary>
	private static TriState GetTriState(object value, IPropertyStore store, int key, bool includeDefaults) {
		bool isTrue = value == BoolValueWrapper.True;
		bool isToggle = value == BoolValueWrapper.Toggle;
		if (!isTrue && !isToggle && !includeDefaults) {
			return TriState.Unset;
		}
		bool result = isTrue;
		if (isToggle) {
			if (store == null) {
				result = true;
			} else {
				object stored = store.GetRaw(key);
				result = (stored == null || stored == BoolValueWrapper.False);
			}
		}
		if (!result) {
			return TriState.False;
		}
		return TriState.True;
	}

	private static bool IsSet(TriState state) {
		return state != TriState.Unset;
	}

	private static bool IsTrue(TriState state) {
		return state == TriState.True;
	}

	/// <summary>
	/// Rounds to a whole percentage: 1.15 gives 115, and exactly 100 is written as a keyword
	/// instead. The font-size entry is added only for a nonzero fontSize.
	/// </summary>
	private static void AddLineHeight(AttributeBuilder style, double multiple, double fontSize) {
		double percent = Math.Round(multiple * 100.0);
		if (percent == 100.0) {
			style.Add(StringTable2.Lookup(-2076940181), StringTable2.Lookup(-2076939930));
		} else {
			style.AddPercent(StringTable2.Lookup(-2076940181), percent);
		}
		if (fontSize != 0.0) {
			style.Add(StringTable2.Lookup(-2076936242), fontSize, LengthUnit.Point);
		}
	}
}
