internal sealed partial class DualConditionFilter : OverridableNodeBase
{
	private readonly MatcherBase mEnumeratorVisitor;
	private readonly MatcherBase mActiveVisitor;
	private bool mDefaultValueDetected;

	/// <summary>
	/// Only defaultFrame reaches the base constructor; defaultFrame also feeds the group matcher,
	/// and valuesFrame feeds the item matcher.
	/// </summary>
	internal DualConditionFilter(ArgumentSpec defaultFrame, ArgumentSpec valuesFrame) : base(new ArgumentSpec[] { defaultFrame })
	{
		mEnumeratorVisitor = new GroupMatcher(this, defaultFrame);
		mActiveVisitor = new ItemMatcher(this, valuesFrame);
	}

	/// <summary>
	/// A node must pass the name check, then the group matcher, then the item matcher; the first
	/// failure returns false.
	/// </summary>
	protected override bool MatchesOverride(ElementNode2 node)
	{
		if (!IsActiveProperty(node))
		{
			return false;
		}
		if (!mEnumeratorVisitor.Matches(node))
		{
			return false;
		}
		if (!mActiveVisitor.Matches(node))
		{
			return false;
		}
		return true;
	}

	private static bool IsActiveProperty(ElementNode2 node)
	{
		string name = node.bzci();
		// Accepts only nodes whose bzci name equals one of two string-table entries and whose eina
		// array has exactly one element.
		return (name == StringTable.cgza(1247198782) || name == StringTable.cgza(1247198764)) && node.eina().Length == 1;
	}

	/// <summary>
	/// Gives null if fbnb is null or either matcher's bupk fails; otherwise searches once with
	/// mDefaultValueDetected false and, if nothing is found, once more with it true.
	/// </summary>
	public override ElementNode2 MoveNextMatch()
	{
		if (fbnb() == null)
		{
			return null;
		}
		if (!mEnumeratorVisitor.bupk())
		{
			return null;
		}
		if (!mActiveVisitor.bupk())
		{
			return null;
		}
		mDefaultValueDetected = false;
		ElementNode2 node = base.MoveNextMatch();
		if (node == null)
		{
			mDefaultValueDetected = true;
			node = base.MoveNextMatch();
		}
		return node;
	}

	/// <summary>
	/// When both nodes match, or neither does, the candidate is not preferred.
	/// </summary>
	protected override bool IsPreferred(ElementNode2 candidate, ElementNode2 other)
	{
		return IsMatch(candidate) && !IsMatch(other);
	}

	private bool IsMatch(ElementNode2 node)
	{
		// HasOverride must equal the flag, so the first pass of MoveNextMatch prefers nodes
		// without an override and the second pass those with one.
		if (HasOverride(node) != mDefaultValueDetected)
		{
			return false;
		}
		if (!mEnumeratorVisitor.bupl(node))
		{
			return false;
		}
		if (!mActiveVisitor.bupl(node))
		{
			return false;
		}
		return true;
	}

	private abstract partial class MatcherBase
	{
		private readonly DualConditionFilter mOwner;
		private readonly ArgumentSpec mSpec;
		private ElementNode2 mCurrent;

		internal abstract bool Matches(ElementNode2 node);

		protected abstract ElementNode2 BuildResult(bool first, bool second);

		protected abstract ArgumentSpec GetKey(ElementNode2 node);

		protected MatcherBase(DualConditionFilter owner, ArgumentSpec spec)
		{
			mOwner = owner;
			mSpec = spec;
		}
	}

	private sealed partial class ItemMatcher : MatcherBase
	{
		internal ItemMatcher(DualConditionFilter owner, ArgumentSpec spec) : base(owner, spec)
		{
		}
	}

	private sealed partial class GroupMatcher : MatcherBase
	{
		internal GroupMatcher(DualConditionFilter owner, ArgumentSpec spec) : base(owner, spec)
		{
		}
	}
}
