/*
 * Matches a drawing document only when the rule taken from its CSS style equals one of the rules
 * given at construction.
 */
using System.Collections.Generic;

internal sealed class AllowedTypesFilter : EntityFilterBase
{
	private readonly List<ITypeRule> allowedRules;

	public AllowedTypesFilter(params ITypeRule[] rules)
	{
		allowedRules = new List<ITypeRule>(rules);
	}

	public override bool Matches(IDrawingDocument document)
	{
		CssStyle style = CssStyle.Create(document);
		return allowedRules.Contains(style.GetRule());
	}
}
