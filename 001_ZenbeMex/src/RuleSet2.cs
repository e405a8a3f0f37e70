/// <summary>
/// Holds a set of rules taken from one CSS entry, each converted once with the match context given
/// at construction, together with the entry's property bag.
/// </summary>
internal sealed class RuleSet2
{
	private readonly fqg[] rules;
	private readonly PropertyBag2 properties;

	internal RuleSet2(CssRuleEntry document, MatchContext renderingContext)
	{
		this.properties = document.afmq();
		// The array is sized to the entry's rule list and filled in the same order, so rule
		// positions match the source.
		this.rules = new fqg[document.afmp().Length];
		for (int i = 0; i < document.afmp().Length; i++)
		{
			this.rules[i] = document.afmp()[i].axsz(renderingContext);
		}
	}

	/// <summary>
	/// Returns null rather than an empty list when no rule matches. The list is created on the
	/// first match, with capacity for every rule, and results keep rule order.
	/// </summary>
	internal System.Collections.Generic.List<ClassSelectorFactory> CollectMatches(INameTree context)
	{
		System.Collections.Generic.List<ClassSelectorFactory> pageAttributesList = null;
		fqg[] pageLinkGroups = this.rules;
		for (int i = 0; i < pageLinkGroups.Length; i++)
		{
			fqg pageLinkGroup = pageLinkGroups[i];
			if (pageLinkGroup.bkpd(context))
			{
				if (pageAttributesList == null)
				{
					pageAttributesList = new System.Collections.Generic.List<ClassSelectorFactory>(this.rules.Length);
				}
				pageAttributesList.Add(pageLinkGroup.bkpe());
			}
		}
		return pageAttributesList;
	}

	internal void ApplyAll()
	{
		fqg[] pageLinkGroups = this.rules;
		for (int i = 0; i < pageLinkGroups.Length; i++)
		{
			fqg pageLinkGroup = pageLinkGroups[i];
			// Runs the parameterless bkpd on every rule in order and ignores any result.
			pageLinkGroup.bkpd();
		}
	}

	internal PropertyBag2 GetContextStore()
	{
		return this.properties;
	}
}
