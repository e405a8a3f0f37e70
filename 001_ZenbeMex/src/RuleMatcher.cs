/// <summary>
/// Reports whether an image's first two dimension values equal those of any rule in a list; the
/// default list holds seven ResourceKeys rules. Check stops at the first match and returns false
/// for an empty list.
/// </summary>
internal sealed class RuleMatcher : IPolicyCheck
{
	private static readonly System.Collections.Generic.List<MatchRule> DefaultRules;

	protected readonly System.Collections.Generic.IList<MatchRule> rules;

	static RuleMatcher()
	{
		DefaultRules = new System.Collections.Generic.List<MatchRule>();
		DefaultRules.Add(ResourceKeys.PrimaryKey);
		DefaultRules.Add(ResourceKeys.SecondaryKey);
		DefaultRules.Add(ResourceKeys.TertiaryKey);
		DefaultRules.Add(ResourceKeys.QuaternaryKey);
		DefaultRules.Add(ResourceKeys.QuinaryKey);
		DefaultRules.Add(ResourceKeys.SenaryKey);
		DefaultRules.Add(ResourceKeys.SeptenaryKey);
	}

	public RuleMatcher()
		: this(DefaultRules)
	{
	}

	public RuleMatcher(System.Collections.Generic.IList<MatchRule> rules)
	{
		// A copy is taken, so later changes to the caller's list, or to DefaultRules, do not
		// affect this matcher.
		this.rules = new System.Collections.Generic.List<MatchRule>(rules);
	}

	public bool Check(ImageInfo info)
	{
		foreach (MatchRule item in rules)
		{
			if (MatchesRule(info, item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires GetDimensions to return at least two values: the first is compared with
	/// GetFirstValue and the second with GetSecondValue.
	/// </summary>
	protected bool MatchesRule(ImageInfo info, MatchRule rule)
	{
		BigNumber[] array = info.GetDimensions();
		if (SameValue(array[0], rule.GetFirstValue()))
		{
			return SameValue(array[1], rule.GetSecondValue());
		}
		return false;
	}

	/// <summary>
	/// Identical references, including two nulls, match without calling Equals.
	/// </summary>
	protected bool SameValue(BigNumber first, BigNumber second)
	{
		if (!ReferenceEquals(first, second))
		{
			return first.Equals(second);
		}
		return true;
	}
}
