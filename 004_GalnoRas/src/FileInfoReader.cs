/*
 * Builds a PageRule from a CSS at-rule. Declarations come from the header, and an optional
 * selector list comes from the sections. Any "size" declaration is taken out and applied
 * separately. A selector list that fails to parse makes the whole result null.
 */
using System;

internal static class FileInfoReader
{
	internal static PageRule ReadFileInfo(CssAtRule input, ItemCollection3 context)
	{
		if (input == null)
		{
			throw new ArgumentNullException(nameof(input));
		}

		DeclarationBlock ctx;
		PageRule.PageSelectorList selectors = null;
		PageRule result;
		PageRule.PageSizeValue size = PageRule.PageSizeValue.Auto;

		ctx = CssRuleParser.ParseDeclarations(new CssTokenReader(input.Header()), true, context);

		if (ctx.Contains("size"))
		{
			size = (PageRule.PageSizeValue)ctx["size"];
			ctx.Remove("size");
		}

		if (!CollectionExtensions.IsNullOrEmpty(input.Sections()))
		{
			CssTokenReader r = new CssTokenReader(input.Sections());
			if (!r.IsAtEndIgnoringWhitespace())
			{
				selectors = PageSelectorParser2.ParsePageSelectors(r, context);
				if (selectors == null)
				{
					return null;
				}
			}
		}

		if (selectors != null)
		{
			result = new PageRule(selectors, ctx);
		}
		else
		{
			result = new PageRule(ctx);
		}
		// Size stays Auto unless the header declared one, and SetSize runs only when HashKey
		// returns false.
		if (!size.HashKey())
		{
			result.SetSize(size);
		}
		return result;
	}
}
