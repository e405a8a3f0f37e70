/*
 * Turns a text formatting into CSS rules and appends them to a property collection.
 * BuildDeclarations adds one declaration per formatting property that differs from its default,
 * then each Add method builds a selector from the element's tag name and an identifier taken from
 * its attribute rules, followed by a descendant step and a child step ending at the section's
 * target name. AddCaseConversionRule also appends a text-transform declaration chosen from the
 * case mode.
 */
using System;
using System.ComponentModel;

internal static class ImageFilterFactory
{
	/// <summary>
	/// Properties left at their default add nothing, so an all-default formatting yields an empty
	/// collection and the rule carries only its selector or, for case conversion, only the
	/// transform.
	/// </summary>
	private static DeclarationCollection BuildDeclarations(TextFormatting formatting)
	{
		DeclarationCollection declarations = new DeclarationCollection();
		if (!formatting.GetDisplay().IsDefault())
		{
			declarations.Add((ITextNode)new FlaggedValue<FontWeightStyle>(formatting.GetDisplay(), false));
		}
		if (!formatting.GetPosition().IsDefault())
		{
			declarations.Add((ITextNode)new FlaggedValue<AlgorithmKind>(formatting.GetPosition(), false));
		}
		if (!formatting.GetFontStyle().IsDefault())
		{
			declarations.Add((ITextNode)new FlaggedValue<SideFlags2>(formatting.GetFontStyle(), false));
		}
		// Here the skip test is GetKeyword: when it returns true the weight value is left out.
		if (!formatting.GetWeight().GetKeyword())
		{
			declarations.Add((ITextNode)new FlaggedValue<LengthValue2>(formatting.GetWeight(), false));
		}
		if (!formatting.GetColor().IsEmpty())
		{
			// The color is converted to a CSS color and wrapped as an optional value before being
			// added.
			declarations.Add((ITextNode)new FlaggedValue<OptionalValue>(OptionalValue.FromValue(CssColor.FromColor(formatting.GetColor())), false));
		}
		if (!string.IsNullOrWhiteSpace(formatting.GetLabel()))
		{
			// The label is compared case-insensitively with three looked-up names; a match also
			// attaches the default generic family, while any other label becomes a family value on
			// its own.
			if (string.Equals(formatting.GetLabel(), StringTable.Lookup(678674210), StringComparison.OrdinalIgnoreCase) || string.Equals(formatting.GetLabel(), StringTable.Lookup(678674236), StringComparison.OrdinalIgnoreCase) || string.Equals(formatting.GetLabel(), StringTable.Lookup(678674182), StringComparison.OrdinalIgnoreCase))
			{
				declarations.Add((ITextNode)new FlaggedValue<FontFamilyValue>(new FontFamilyValue(formatting.GetLabel(), FontFamilyValue.GenericFamily.GetDefault()), false));
			}
			else
			{
				declarations.Add((ITextNode)new FlaggedValue<FontFamilyValue>(new FontFamilyValue(formatting.GetLabel()), false));
			}
		}
		return declarations;
	}

	/// <summary>
	/// Maps each of the six markup sections to its own looked-up target name; any other value
	/// throws InvalidEnumArgumentException.
	/// </summary>
	internal static string GetTargetName(MarkupSection section)
	{
		switch (section)
		{
		case MarkupSection.InnerText:
			return StringTable.Lookup(678674199);
		case MarkupSection.HtmlComments:
			return StringTable.Lookup(678674279);
		case MarkupSection.CData:
			return StringTable.Lookup(678674292);
		case MarkupSection.XmlTags:
			return StringTable.Lookup(678674240);
		case MarkupSection.AttributeNames:
			return StringTable.Lookup(678674258);
		case MarkupSection.AttributeValues:
			return StringTable.Lookup(678674085);
		default:
			throw new InvalidEnumArgumentException(StringTable.Lookup(678674063), (int)section, section.GetType());
		}
	}

	internal static void AddAttributeValueRule(TextFormatting formatting, MarkupSection section, ElementNode2 element, PropertyCollection properties)
	{
		if (formatting == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678674065), StringTable.Lookup(678674158));
		}
		if (properties == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678673967), StringTable.Lookup(678673956));
		}
		DeclarationCollection declarations = BuildDeclarations(formatting);
		IOwned selector;
		// Attribute values get two selectors that differ only in the named token of the last step,
		// grouped into one sequence so the same declarations apply to both.
		if (section == MarkupSection.AttributeValues)
		{
			IOwned[] selectors = new IOwned[2];
			selectors[0] = new ComponentValueList(new ComponentList(new NamedToken(element.GetTagName()), new CssIdentifier(element.Attributes().GetRules().GetRuleValue(true))), CssCombinator.Descendant, new ComponentList(new NamedToken(StringTable.Lookup(678619218))), CssCombinator.Child, new ComponentList(new NamedToken(StringTable.Lookup(678447870)), new ElementName(GetTargetName(section))));
			selectors[1] = new ComponentValueList(new ComponentList(new NamedToken(element.GetTagName()), new CssIdentifier(element.Attributes().GetRules().GetRuleValue(true))), CssCombinator.Descendant, new ComponentList(new NamedToken(StringTable.Lookup(678619218))), CssCombinator.Child, new ComponentList(new NamedToken(StringTable.Lookup(678594322)), new ElementName(GetTargetName(section))));
			selector = new ComponentSequence(selectors);
		}
		else
		{
			selector = new ComponentValueList(new ComponentList(new NamedToken(element.GetTagName()), new CssIdentifier(element.Attributes().GetRules().GetRuleValue(true))), CssCombinator.Descendant, new ComponentList(new NamedToken(StringTable.Lookup(678619218))), CssCombinator.Child, new ComponentList(new NamedToken(StringTable.Lookup(678447870)), new ElementName(GetTargetName(section))));
		}
		// The rule pairs the selector with the declarations and is appended to the collection's
		// keyed items.
		NodeReference rule = new NodeReference(selector, declarations);
		properties.GetKeyedItems().Add(rule);
	}

	internal static void AddCaseConversionRule(TextFormatting formatting, CaseMode mode, ElementNode2 element, PropertyCollection properties)
	{
		DeclarationCollection declarations = BuildDeclarations(formatting);
		TextTransform2 transform;
		// Original maps to no transform, Uppercase and Lowercase map directly and FirstUpper maps
		// to capitalize; any other mode throws before anything is added.
		switch (mode)
		{
		case CaseMode.Original:
			transform = TextTransform2.None;
			break;
		case CaseMode.Uppercase:
			transform = TextTransform2.Uppercase;
			break;
		case CaseMode.Lowercase:
			transform = TextTransform2.Lowercase;
			break;
		case CaseMode.FirstUpper:
			transform = TextTransform2.Capitalize;
			break;
		default:
			throw new InvalidEnumArgumentException(StringTable.Lookup(678437299), (int)mode, mode.GetType());
		}
		// Added after the formatting declarations, so the transform comes last in the rule.
		declarations.Add((ITextNode)transform);
		// The selector always ends at the XmlTags target name; this method takes no section.
		NodeReference rule = new NodeReference(new ComponentValueList(new ComponentList(new NamedToken(element.GetTagName()), new CssIdentifier(element.Attributes().GetRules().GetRuleValue(true))), CssCombinator.Descendant, new ComponentList(new NamedToken(StringTable.Lookup(678619218))), CssCombinator.Child, new ComponentList(new NamedToken(StringTable.Lookup(678447870)), new ElementName(GetTargetName(MarkupSection.XmlTags)))), declarations);
		properties.GetKeyedItems().Add(rule);
	}
}
