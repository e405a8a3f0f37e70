/*
 * Copies character formatting into a Font. The sources are attribute bags and state held by a
 * DocumentStyleWriter. ApplyStyle reads the writer's top attributes and may first drop names that
 * the font's own style already implies. It then applies the attributes, the writer's chain and
 * bookmarks, the language and three locale ids, and ends in the subclass hook ApplyFontProperties.
 * ApplyStyleFormat works the same way on a bare attribute bag plus border, position and language,
 * and ends in ApplyStyleProperties. Each helper touches a font property only when its attribute is
 * present.
 */
using ZenbeMex;

internal abstract class FontStyleApplier
{
	/// <summary>
	/// When true, ApplyStyle skips the name-hint exclusion, and the writer's context is passed on
	/// unchanged.
	/// </summary>
	private readonly bool needToAdjustLatentStyle;

	protected abstract void ApplyFontProperties(ZenbeMex.Font font, PropertyBag2 attrs, ElementContext charstyle, bool isInitialized);

	protected abstract void ApplyStyleProperties(ZenbeMex.Font font, StyleType styleType, PropertyBag2 attrs);

	protected FontStyleApplier(bool needToAdjustLatentStyle)
	{
		this.needToAdjustLatentStyle = needToAdjustLatentStyle;
	}
	
	internal void ApplyStyle(ZenbeMex.Font font, DocumentStyleWriter styleWriter)
	{
		PropertyBag2 attrs = styleWriter.GetTopAttributes();
		ElementContext charstyle = styleWriter.PeekContext();
		string[] nameHint;
		if (!this.needToAdjustLatentStyle)
		{
			// Hinted names are removed from the bag, so those attributes never reach the Apply
			// calls below. When the hints include the table name checked next, the base context
			// replaces the current one for ApplyFontProperties.
			nameHint = GetNameHints(font.Style, styleWriter);
			attrs = attrs.Exclude(nameHint);
			if (ArrayHelper.Contains(nameHint, StringTable.Get(1247612072)))
				charstyle = charstyle.GetBaseContext();
		}
		// The sources are applied in this order, so where two of them assign the same property,
		// the later value stays.
		Apply(font, attrs);
		Apply(font, styleWriter.PeekChain());
		Apply(font, styleWriter.GetBookmarks());
		Apply(font, new LanguageInfo(styleWriter.GetEventSnapshot().GetLanguage()));
		// The three locale ids are assigned without any presence check, straight from the writer's
		// scope values.
		font.LocaleId = styleWriter.GetScopeDepth();
		font.LocaleIdBi = styleWriter.GetScopeCount();
		font.LocaleIdFarEast = styleWriter.GetScopeIndex();
		ElementFrame runCollection = styleWriter.GetTopFrame().Parent;
		// True only when the top frame has a parent whose element's qualified name equals the
		// table string; a top frame with no parent gives false.
		bool isIstialized = runCollection != null && runCollection.Element.GetQualifiedName() == StringTable.Get(1247024177);
		this.ApplyFontProperties(font, attrs, charstyle, isIstialized);
	}

	private static string[] GetNameHints(Style style, DocumentStyleWriter styleWriter)
	{
		// Each branch needs both the writer's pending kind and the style identifier to match. Any
		// other combination returns the shared empty array, and nothing is excluded.
		string name = styleWriter.FindPendingKind();
		if (name == StringTable.Get(1247024265))
			if (style.StyleIdentifier == StyleIdentifier.Hyperlink)
				return new string[] { StringTable.Get(1247139333), StringTable.Get(1247612072) };
		if (name == StringTable.Get(1247613272))
			if (style.StyleIdentifier == StyleIdentifier.Strong)
				return new string[] { StringTable.Get(1247207591) };
		if (name == StringTable.Get(1247650274))
			if (style.StyleIdentifier == StyleIdentifier.Emphasis)
				return new string[] { StringTable.Get(1247207573) };
		return ArrayHelper.EmptyStrings;
	}

	internal void ApplyStyleFormat(Font font, StyleType styleType, PropertyBag2 attrs)
	{
		Apply(font, attrs);
		Apply(font, BorderInfo.FromAttributes(attrs));
		Apply(font, new RelationHolder(attrs));
		Apply(font, new LanguageInfo(attrs));
		this.ApplyStyleProperties(font, styleType, attrs);
	}

	private static void Apply(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		ApplyColor(font, attrs);
		ApplyVanish(font, attrs);
		ApplyItalic(font, attrs);
		ApplySmallCaps(font, attrs);
		ApplyBold(font, attrs);
		ApplySpacing(font, attrs);
		ApplyAllCaps(font, attrs);
		ApplyHidden(font, attrs);
	}

	private static void ApplySpacing(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		PropertyValue attr = attrs[StringTable.Get(1247102994)];
		if (attr == null)
			return;

		Value2 attrState = attr.GetRaw().AsValue();
		// A TextSymbol014 value counts as zero spacing. A zero result, as judged by
		// MathUtil.IsZero, leaves Spacing unchanged rather than setting it to 0.
		double spacingValue = attrState.MatchesValue(Value2.TextSymbol014) ? 0.0 : BorderHelper2.GetLineWidth(attrState);
		if (!MathUtil.IsZero(spacingValue))
			font.Spacing = spacingValue;
	}

	private static void Apply(Font font, BorderInfo border)
	{
		// An empty border is skipped; otherwise its settings are copied into the font's existing
		// Border object.
		if (!border.IsEmpty())
			border.CopyTo(font.Border);
	}

	private static void ApplyColor(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		ColorValue value = attrs.GetColor(StringTable.Get(1247139333));
		if (value != (ColorValue)null)
			font.SetColorValue(value);
	}

	private static void ApplyVanish(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		PropertyValue attr = attrs[StringTable.Get(1247615198)];
		if (attr == null)
			return;

		Value2 attrState = attr.GetRaw().AsValue();
		// This only ever sets Hidden to true, so a non-matching value does not clear a true set by
		// an earlier source.
		if (attrState.MatchesValue(Value2.TextSymbol002))
			font.Hidden = true;
	}

	private static void ApplySmallCaps(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		PropertyValue attr = attrs[StringTable.Get(1247613012)];
		if (attr == null)
			return;

		Value2 attrState = attr.GetRaw().AsValue();
		// Any present value assigns SmallCaps, true only for TextSymbol019, so another value
		// clears an earlier true.
		font.SmallCaps = attrState.MatchesValue(Value2.TextSymbol019);
	}

	private static void ApplyItalic(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		FontFlagValue italic = BorderHelper2.ReadFieldState(attrs, StringTable.Get(1247207573));
		if (TriStateConverter.HasValue(italic))
		{
			// Italic and ItalicBi are always set together, and only when the tri-state holds a
			// value.
			font.Italic = italic == FontFlagValue.True;
			font.ItalicBi = italic == FontFlagValue.True;
		}
	}

	private static void ApplyBold(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		FontFlagValue bold = BorderHelper2.ReadBoolState(attrs, StringTable.Get(1247207591));
		if (TriStateConverter.HasValue(bold))
		{
			font.Bold = bold == FontFlagValue.True;
			font.BoldBi = bold == FontFlagValue.True;
		}
	}

	private static void ApplyAllCaps(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		PropertyValue attr = attrs[StringTable.Get(1247612050)];
		if (attr == null)
			return;

		Value2 attrState = attr.GetRaw().AsValue();
		// As with SmallCaps, a present attribute always assigns AllCaps, true only for
		// TextSymbol013.
		font.AllCaps = attrState.MatchesValue(Value2.TextSymbol013);
	}
	private static void Apply(Font font, RelationHolder position)
	{
		// An absent mapping leaves the vertical position and Position untouched.
		if (position.GetMapping() == null)
			return;
		Value2 attrState = position.GetMapping().AsValue();
		// For kind 0, one of three symbols selects the vertical position, and any other symbol
		// changes nothing. Every other kind is converted through GetLineWidth and applied only
		// when nonzero.
		if (attrState.GetKind() == 0)
		{
			if (attrState.MatchesValue(Value2.TextSymbol033))
				font.SetVerticalPosition(QyrKind.Subscript);
			else
				if (attrState.MatchesValue(Value2.TextSymbol034))
					font.SetVerticalPosition(QyrKind.Superscript);
				else
					if (attrState.MatchesValue(Value2.TextSymbol032))
						font.SetVerticalPosition(QyrKind.Baseline);
		}
		else
		{
			double attrValue = BorderHelper2.GetLineWidth(attrState);
			if (!MathUtil.IsZero(attrValue))
				font.Position = attrValue;
		}
	}

	private static void ApplyHidden(ZenbeMex.Font font, PropertyBag2 attrs)
	{
		PropertyValue attr = attrs[StringTable.Get(1247612037)];
		if (attr == null)
			return;

		Value2 attrState = attr.GetRaw().AsValue();
		// Either of two symbols sets Hidden; like the vanish attribute, it never sets Hidden back
		// to false.
		if (attrState.MatchesValue(Value2.TextSymbol120) || attrState.MatchesValue(Value2.TextSymbol087))
			font.Hidden = true;
	}

	private static void Apply(Font font, LanguageInfo language)
	{
		language.ApplyTo(font.GetLanguageSettings());
	}
}
