/*
 * Represents an @font-face rule whose getters each look up one declaration value. The owner style
 * sheet turns a CSS property into its name, and that name indexes the declaration block created in
 * the constructor. GetPrimaryName returns font-family, GetSecondaryName src, GetTertiaryName
 * font-style, GetAlias font-weight, GetDisplayLabel font-stretch and GetVariantName font-variant.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FontFaceRule : CssRuleBase, INamedResource, CssFontRule, ICssRule
{
	private DeclarationBlock declarations;

	[SpecialName]
	public IStringList GetDeclarations()
	{
		return declarations;
	}

	[SpecialName]
	public string GetPrimaryName()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.FontFamily)];
	}

	[SpecialName]
	public string GetSecondaryName()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.Src)];
	}

	[SpecialName]
	public string GetTertiaryName()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.FontStyle)];
	}

	[SpecialName]
	public string GetAlias()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.FontWeight)];
	}

	[SpecialName]
	public string GetDisplayLabel()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.FontStretch)];
	}

	[SpecialName]
	public string GetVariantName()
	{
		return declarations[GetStyleSheetContext().GetOwnerSheet().ResolvePropertyName(CssProperty.FontVariant)];
	}

	public FontFaceRule(StyleSheetContext context, ICssRule parentRule)
		: base(context, parentRule, CssRuleType.font_face)
	{
		declarations = new ChildNodeWrapper(this);
	}

	public override string CssText
	{
		get
		{
			// Doubled braces in the format string are literal braces, so the text from GetHead is
			// wrapped as @font-face{...}.
			return string.Format("@font-face{{{0}}}", declarations.GetHead());
		}
		set
		{
			throw new NotImplementedException();
		}
	}
}
