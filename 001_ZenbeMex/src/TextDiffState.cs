/// <summary>
/// Mutable state made of an owner, span, offset and language plus two run lists. Clone2 copies
/// every field, then replaces both lists with the exvn results so the copy does not keep the
/// original's list references. GetHashCode folds in the scalar fields, then each left and each
/// right StateKey, with a multiplier of 397, so run order changes the hash. FormatPair prints the
/// right runs before the left.
/// </summary>
internal sealed class TextDiffState : IFlagged
{
	internal AlignmentKind Owner;

	internal int Start;

	internal int Length;

	internal int Offset;

	internal LanguageId Language;

	private RunList leftRuns = new RunList();

	private RunList rightRuns = new RunList();

	bool IFlagged.IsFixedSize()
	{
		return false;
	}

	IFlagged IFlagged.Clone()
	{
		return Clone2();
	}

	public override int GetHashCode()
	{
		int hash = Owner.GetHashCode();
		hash = hash * 397 ^ Start.GetHashCode();
		hash = hash * 397 ^ Length.GetHashCode();
		hash = hash * 397 ^ Offset.GetHashCode();
		hash = hash * 397 ^ Language.GetHashCode();
		foreach (StateKey key in leftRuns)
		{
			hash = hash * 397 ^ key.GetHashCode();
		}
		foreach (StateKey key in rightRuns)
		{
			hash = hash * 397 ^ key.GetHashCode();
		}
		return hash;
	}

	internal TextDiffState Clone2()
	{
		TextDiffState copy = (TextDiffState)MemberwiseClone();
		copy.leftRuns = GetLeftRuns().exvn();
		copy.rightRuns = GetRightRuns().exvn();
		return copy;
	}

	internal RunList GetLeftRuns()
	{
		return leftRuns;
	}

	internal RunList GetRightRuns()
	{
		return rightRuns;
	}

	internal string FormatPair()
	{
		return string.Format(StringTable2.Lookup(-2077083822), rightRuns.exvp(), leftRuns.exvp());
	}
}
