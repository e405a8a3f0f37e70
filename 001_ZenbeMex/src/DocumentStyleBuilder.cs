/*
 * Resolves and builds document styles for elements from a list of style rules, filling existing or
 * new styles with formatting taken from those rules. FindStyle picks a paragraph or character
 * style from the current node's name and its first attribute name. ApplyDefaultStyle first gathers
 * default paragraph and font formatting, then creates or updates heading, class-named and
 * combined-selector styles. Newly created styles get base formatting and those defaults through
 * ConfigureStyle. Every formatting write goes through MergeFormatting, which keeps only values
 * that differ from what the style already resolves.
 */
using System;
using ZenbeMex;

internal sealed class DocumentStyleBuilder : StyleStackBase
{
	/// <summary>
	/// Defaults gathered by ApplyDefaultStyle and merged into each newly configured non-heading
	/// style by ApplyDefaults. Paragraph styles take defaultParagraphFormat and paragraphFont;
	/// character styles take characterFont.
	/// </summary>
	private readonly ParagraphFormatData2 defaultParagraphFormat = new ParagraphFormatData2();
	private readonly FontProperties paragraphFont = new FontProperties();
	private readonly FontProperties characterFont = new FontProperties();
	/// <summary>
	/// These map a lowercased class name to the style name chosen for it, so a later call with the
	/// same name reuses that style instead of searching for a free suffix again.
	/// </summary>
	private readonly StringMap paragraphStyleNames = new StringMap();
	private readonly StringMap characterStyleNames = new StringMap();

	internal DocumentStyleBuilder(Document document, ConversionOptions2 options, ParagraphPropertiesApplier paragraphApplier, FontStyleApplier fontApplier) : base(document, options, paragraphApplier, fontApplier)
	{
	}

	internal override Style FindStyle(StyleType type)
	{
		switch (type)
		{
			case StyleType.Paragraph:
				return this.GetParagraphStyle();
			case StyleType.Character:
				return this.GetCharacterStyle();
			default:
				return null;
		}
	}

	internal override void ApplyDefaultStyle()
	{
		// This first pass must finish before the second one, because styles created in the second
		// pass copy these defaults in ConfigureStyle.
		foreach (FieldInstruction2 rule in Styles.GetRules())
		{
			foreach (ChildNode operand in rule.GetOperands())
			{
				StyleReference7 reference = (operand as StyleReference7);
				if (reference != null)
				{
					// Only the name that selects paragraphFont below also fills
					// defaultParagraphFormat. References with any name other than that one or the
					// character one are skipped.
					if (reference.GetName() == StringTable2.Lookup(-2076887490))
					{
						Context.ApplyParagraph(new ParagraphFormat(defaultParagraphFormat, Document.Styles), rule.GetOptions());
					}
					string name = reference.GetName();
					FontProperties font;
					StyleType type;
					if (name == StringTable2.Lookup(-2076887490))
					{
						font = paragraphFont;
						type = StyleType.Paragraph;
					}
					else if (name == StringTable2.Lookup(-2076940222))
					{
						font = characterFont;
						type = StyleType.Character;
					}
					else
					{
						continue;
					}
					Options.ApplyStyleFormatting(new ZenbeMex.Font(font, Document), type, rule.GetOptions());
				}
			}
		}

		// In the second pass, each operand decides which style the normalized rule options update:
		// a heading name, a plain class name (as a paragraph style), or a reference combined with
		// a class name.
		SeriesNormalizer normalizer = new SeriesNormalizer(true);
		foreach (FieldInstruction2 rule in Styles.GetRules())
		{
			PropertyBag5 properties = normalizer.Run(rule.GetOptions());
			foreach (ChildNode operand in rule.GetOperands())
			{
				StyleReference7 reference = (operand as StyleReference7);
				if (reference != null)
				{
					StyleIdentifier identifier = GetHeadingIdentifier(reference.GetName());
					if (identifier != StyleIdentifier.Nil)
					{
						this.ResolveStyle(identifier, properties);
					}
				}
				else
				{
					TextRun run = (operand as TextRun);
					// A class name is resolved only when the normalized options are non-empty and
					// lack one specific key/value pair, and the text is not one specific name
					// compared ignoring case.
					if (run != null && properties.Count() > 0 && !properties.ContainsValue(StringTable2.Lookup(-2076191542), StringTable2.Lookup(-2076191491)) && !string.Equals(run.GetText(), StringTable2.Lookup(-2076191554), StringComparison.OrdinalIgnoreCase))
					{
						ResolveNamedStyle(run.GetText(), StyleType.Paragraph, properties);
					}
					else
					{
						AndFilter filter = (operand as AndFilter);
						if (filter != null)
						{
							StyleReference7 left = (filter.GetLeft() as StyleReference7);
							TextRun right = (filter.GetRight() as TextRun);
							if (left != null && right != null)
							{
								// The combined selector becomes a character style only when its
								// left reference has the character name; any other left name gives
								// a paragraph style.
								StyleType type = (left.GetName() == StringTable2.Lookup(-2076940222)) ? StyleType.Character : StyleType.Paragraph;
								ResolveNamedStyle(right.GetText(), type, properties);
							}
						}
					}
				}
			}
		}
	}

	internal override Style CreateStyle()
	{
		return null;
	}

	/// <summary>
	/// GetStyle with false only looks the style up. When nothing exists, it is called with true and
	/// the new style is configured once, while properties are applied on every call.
	/// </summary>
	protected Style ResolveStyle(StyleIdentifier identifier, PropertyBag5 properties)
	{
		Style style = Document.Styles.GetStyle(identifier, false);
		if (style == null)
		{
			style = Document.Styles.GetStyle(identifier, true);
			ConfigureStyle(style);
		}
		this.ApplyProperties(style, properties);
		return style;
	}

	protected Style ResolveNamedStyle(string name, StyleType type, PropertyBag5 properties)
	{
		Style style;
		// One class name, compared ignoring case, maps to the Normal style instead of a user
		// style, and font key 400 is removed from it. With non-empty options that lack a given
		// property, space before and hyphenation suppression (or space after and mirror indents)
		// are set only for keys the format does not yet hold.
		if (type == StyleType.Paragraph && string.Equals(name, StringTable2.Lookup(-2076188972), StringComparison.OrdinalIgnoreCase))
		{
			style = this.ResolveStyle(StyleIdentifier.Normal, properties);
			style.GetFontProperties().Remove(400);
			if (properties.Count() > 0)
			{
				ParagraphFormatData2 format = style.GetParagraphProperties();
				if (properties[StringTable2.Lookup(-2076441935)] == null)
				{
					if (!format.ContainsKey(1200))
					{
						format.SetSpaceBefore(100);
					}
					if (!format.ContainsKey(1210))
					{
						format.SetSuppressHyphenation(true);
					}
				}
				if (properties[StringTable2.Lookup(-2076441900)] == null)
				{
					if (!format.ContainsKey(1220))
					{
						format.SetSpaceAfter(100);
					}
					if (!format.ContainsKey(1230))
					{
						format.SetMirrorIndents(true);
					}
				}
			}
		}
		else
		{
			StringMap names;
			switch (type)
			{
				case StyleType.Paragraph:
					names = paragraphStyleNames;
					break;
				case StyleType.Character:
					names = characterStyleNames;
					break;
				default:
					return null;
			}
			// Lowercasing makes class names case-insensitive both for the cache and for new style
			// names.
			name = name.ToLowerInvariant();
			string styleName = names[name];
			if (styleName == null)
			{
				styleName = name;
				Style existing = Document.Styles.GetStyle(styleName, false);
				int suffix = 1;
				// A clash counts only when the existing style has a different type. For example,
				// if "note" exists as a character style and a paragraph style is wanted, "note1"
				// is tried, then "note2", and so on.
				while (existing != null && existing.Type != type)
				{
					styleName = name + NumberFormatter3.ToInvariantString(suffix);
					suffix++;
					existing = Document.Styles.GetStyle(styleName, false);
				}
			}
			style = Document.Styles.GetStyle(styleName, false);
			if (style == null)
			{
				int index = Document.Styles.GetNextIndex();
				style = Style.Create(type, index, StyleIdentifier.User, styleName);
				// New character styles get base index 10 and paragraph styles get 0. The name is
				// cached only when the style is created here.
				style.SetBaseStyleIndex((type == StyleType.Character) ? 10 : 0);
				Document.Styles.AddStyle(style);
				ConfigureStyle(style);
				names.Add(name, styleName);
			}
			this.ApplyProperties(style, properties);
		}
		return style;
	}

	protected void ConfigureStyle(Style style)
	{
		if (style.StyleIdentifier == StyleIdentifier.NormalWeb)
		{
			style.SemiHidden = true;
			style.UnhideWhenUsed = true;
			style.Priority = 99;
		}
		// Defaults are merged after base formatting, so a default that differs from the base value
		// replaces it.
		ApplyBaseFormatting(style);
		this.ApplyDefaults(style);
	}

	private Style GetParagraphStyle()
	{
		IStyledNode2 node = Styles.GetCurrentNode();
		StyleIdentifier identifier = GetHeadingIdentifier(node.GetName());
		if (identifier != StyleIdentifier.Nil)
		{
			return this.ResolveStyle(identifier, PropertyBag5.Default2);
		}
		// A node with the paragraph name that is not locked, while Styles reports class selectors,
		// uses its first attribute name as a class. Without any attribute it falls back to
		// NormalWeb. Every other case ends at Normal.
		if (node.GetName() == StringTable2.Lookup(-2076887490) && !node.IsLocked() && Styles.HasClassSelectors())
		{
			string[] classNames = node.GetAttributeNames();
			if (classNames.Length != 0)
			{
				string className = classNames[0];
				if (string.Equals(className, StringTable2.Lookup(-2076188972), StringComparison.OrdinalIgnoreCase))
				{
					return this.ResolveStyle(StyleIdentifier.Normal, PropertyBag5.Default2);
				}
				return ResolveNamedStyle(className, StyleType.Paragraph, PropertyBag5.Default2);
			}
			return this.ResolveStyle(StyleIdentifier.NormalWeb, PropertyBag5.Default2);
		}
		return this.ResolveStyle(StyleIdentifier.Normal, PropertyBag5.Default2);
	}

	private static StyleIdentifier GetHeadingIdentifier(string name)
	{
		if (name == StringTable2.Lookup(-2076431348))
		{
			return StyleIdentifier.Heading1;
		}
		if (name == StringTable2.Lookup(-2076431301))
		{
			return StyleIdentifier.Heading2;
		}
		if (name == StringTable2.Lookup(-2076431310))
		{
			return StyleIdentifier.Heading3;
		}
		if (name == StringTable2.Lookup(-2076431319))
		{
			return StyleIdentifier.Heading4;
		}
		if (name == StringTable2.Lookup(-2076431328))
		{
			return StyleIdentifier.Heading5;
		}
		if (name == StringTable2.Lookup(-2076431265))
		{
			return StyleIdentifier.Heading6;
		}
		return StyleIdentifier.Nil;
	}

	private static StyleIdentifier GetCharacterIdentifier(string name)
	{
		if (name == StringTable2.Lookup(-2076887082))
		{
			return StyleIdentifier.Hyperlink;
		}
		if (name == StringTable2.Lookup(-2076406570))
		{
			return StyleIdentifier.Emphasis;
		}
		if (name == StringTable2.Lookup(-2076426420))
		{
			return StyleIdentifier.Strong;
		}
		return StyleIdentifier.Nil;
	}

	private static void ApplyBaseFormatting(Style style)
	{
		if (style.Type != StyleType.Paragraph)
		{
			return;
		}
		ParagraphFormatData2 format = new ParagraphFormatData2();
		format.SetAlignment(ParagraphAlignment.Left);
		format.SetSpaceBefore(100);
		format.SetSuppressHyphenation(true);
		format.SetSpaceAfter(100);
		format.SetMirrorIndents(true);
		format.SetLineSpacing(240);
		format.SetLineSpacingRule(LineSpacingRule.Multiple);
		format.SetPageBreakBefore(false);
		format.SetWidowControl(false);
		StyleIdentifier identifier = style.StyleIdentifier;
		int size;
		// Heading4 has no case here, so it shares the size 24 used by non-heading styles.
		switch (identifier)
		{
			case StyleIdentifier.Heading1:
				size = 48;
				break;
			case StyleIdentifier.Heading2:
				size = 36;
				break;
			case StyleIdentifier.Heading3:
				size = 27;
				break;
			case StyleIdentifier.Heading5:
				size = 20;
				break;
			case StyleIdentifier.Heading6:
				size = 15;
				break;
			default:
				size = 24;
				break;
		}
		FontProperties font = new FontProperties();
		font.SetFontName(StringTable2.Lookup(-2076888577));
		font.SetFontNameOther(StringTable2.Lookup(-2076888577));
		font.SetFontNameFarEast(StringTable2.Lookup(-2076888577));
		font.SetFontName(FontInfo4.FromSlot(FontSlot2.Major));
		font.SetSize(size);
		font.SetSizeComplex(size);
		font.SetColor(ColorValue2.Empty);
		if (style.StyleIdentifier == StyleIdentifier.Heading1)
		{
			font.SetKerning(36);
		}
		// Headings are forced bold and not italic, for both plain and complex script.
		if (style.IsHeading)
		{
			font.SetBold(BoolValueWrapper.True);
			font.SetBoldComplex(BoolValueWrapper.True);
			font.SetItalic(BoolValueWrapper.False);
			font.SetItalicComplex(BoolValueWrapper.False);
		}
		MergeFormatting(style, format, font);
	}

	private void ApplyDefaults(Style style)
	{
		// Headings keep only base formatting; rule defaults are not merged into them.
		if (style.IsHeading)
		{
			return;
		}
		ParagraphFormatData2 format;
		FontProperties font;
		switch (style.Type)
		{
			case StyleType.Paragraph:
				format = defaultParagraphFormat;
				font = paragraphFont;
				break;
			case StyleType.Character:
				format = null;
				font = characterFont;
				break;
			default:
				return;
		}
		MergeFormatting(style, format, font);
	}

	private void ApplyProperties(Style style, PropertyBag5 properties)
	{
		if ((style.Type != StyleType.Paragraph && style.Type != StyleType.Character) || properties.Count() == 0)
		{
			return;
		}
		ParagraphFormatData2 format;
		if (style.Type == StyleType.Paragraph)
		{
			format = new ParagraphFormatData2();
			Context.ApplyParagraph(new ParagraphFormat(format, Document.Styles), properties);
			MergeFormatting(style, format, null);
		}
		FontProperties font = new FontProperties();
		Options.ApplyStyleFormatting(ZenbeMex.Font.FromProperties(font, Document), style.Type, properties);
		// Character styles take every font value as set, with no comparison, while paragraph
		// styles go through MergeFormatting.
		if (style.Type == StyleType.Character)
		{
			font.CopyAllTo(style.GetFontProperties());
			return;
		}
		MergeFormatting(style, null, font);
	}

	private static void MergeFormatting(Style style, ParagraphFormatData2 format, FontProperties font)
	{
		// For each key, a value equal to what the style currently resolves is removed from the
		// style's own properties rather than stored, and a differing value is written. Font values
		// are compared using GetFontValue(key, true).
		if (format != null)
		{
			for (int i = 0; i < format.Count(); i++)
			{
				int key = format.KeyAt(i);
				object value = format.ValueAt(i);
				object current = ((ILegacyCollection)style).GetState(key);
				if (value.Equals(current))
				{
					style.GetParagraphProperties().Remove(key);
				}
				else
				{
					style.GetParagraphProperties().SetValue(key, value);
				}
			}
		}
		if (font != null)
		{
			for (int i = 0; i < font.Count(); i++)
			{
				int key = font.KeyAt(i);
				object value = font.ValueAt(i);
				object current = style.GetFontValue(key, true);
				if (value.Equals(current))
				{
					style.GetFontProperties().Remove(key);
				}
				else
				{
					style.GetFontProperties().SetValue(key, value);
				}
			}
		}
	}

	private Style GetCharacterStyle()
	{
		StyleIdentifier identifier = GetCharacterIdentifier(Styles.GetCurrentNode().GetName());
		if (identifier != StyleIdentifier.Nil)
		{
			return this.ResolveStyle(identifier, PropertyBag5.Default2);
		}
		if (Styles.GetCurrentNode().GetName() == StringTable2.Lookup(-2076940222))
		{
			string[] classNames = Styles.GetCurrentNode().GetAttributeNames();
			if (classNames.Length != 0)
			{
				string className = classNames[0];
				Style style = ResolveNamedStyle(className, StyleType.Character, PropertyBag5.Default2);
				if (style == null)
				{
					return null;
				}
				foreach (FieldInstruction2 rule in Styles.GetRules())
				{
					foreach (ChildNode operand in rule.GetOperands())
					{
						TextRun run = (operand as TextRun);
						// The text match here is exact and case-sensitive. The rule's raw options
						// are applied, not the normalized ones used in ApplyDefaultStyle.
						if (run != null && run.GetText() == classNames[0])
						{
							this.ApplyProperties(style, rule.GetOptions());
						}
					}
				}
				return style;
			}
		}
		// When no character element matched, the base class default character style is used; if
		// there is none, DefaultParagraphFont is used.
		Style defaultStyle = GetDefaultCharacterStyle();
		return (defaultStyle != null) ? defaultStyle : this.ResolveStyle(StyleIdentifier.DefaultParagraphFont, PropertyBag5.Default2);
	}
}
