/// <summary>
/// Holds the context, options and matcher factory shared by glyph-run matchers that implement
/// TryMatch. MatchRepeated advances position over up to count runs, skipping runs the glyph map's
/// condition selects without counting them. When the count so far equals the next pair's first
/// value, a matcher built from that pair's second value matches the range, and every run it
/// consumed is counted. The MatchSequence overloads first check with FitsInRun that the codes fit
/// forward or backward from start. They then test each run key against an IntegerKey, an IdRangeMap
/// index or IPatternSequence.MatchesAt; one overload also skips condition-selected runs.
/// </summary>
internal abstract class PatternMatcherBase : IMatcher
{
	protected ElementBase Context;

	internal IFactoryProvider Matcher;

	protected EntityHandle2 Options;

	public abstract bool TryMatch(GlyphRun run, ref int position);

	internal PatternMatcherBase(ElementBase context, EntityHandle2 options, IFactoryProvider matcher)
	{
		Context = context;
		Matcher = matcher;
		Options = options;
	}

	protected bool MatchRepeated(GlyphRun run, ref int position, int count, UShortPair[] pairs)
	{
		int matched = 0;
		int pairIndex = (pairs.Length != 0) ? 0 : pairs.Length;
		while (matched < count && position < run.GetRunCount())
		{
			if (MathHelpers.EvaluateCondition(run.GetRun(position).GetKey(), run.GetGlyphMap().GetSettings().GetCondition(), Context, Context.GetHeader()))
			{
				position = position + 1;
				if (position == run.GetRunCount())
				{
					return true;
				}
				continue;
			}
			int start = position;
			bool pairMatched = false;
			if (pairIndex < pairs.Length)
			{
				if (matched == pairs[pairIndex].GetFirst())
				{
					pairMatched = Matcher.Create(Options, pairs[pairIndex].GetSecond()).MatchRange(run, ref position, position + count);
					pairIndex++;
				}
			}
			if (!pairMatched)
			{
				position = position + 1;
				matched++;
			}
			else
			{
				matched += position - start;
			}
		}
		return true;
	}

	internal static bool MatchSequence(GlyphRun run, int start, ushort[] codes, IdRangeMap map, bool forward)
	{
		if (!FitsInRun(run, start, codes.Length, forward))
		{
			return false;
		}
		for (int i = 0; i < codes.Length; i++)
		{
			EquatableKey key = forward ? run.GetRuns()[start + i].GetKey() : run.GetRuns()[start - i].GetKey();
			int index = map.GetIndex(key);
			if (codes[i] != index)
			{
				return false;
			}
		}
		return true;
	}

	internal static bool MatchSequence(GlyphRun run, int start, ushort[] codes, bool forward)
	{
		if (!FitsInRun(run, start, codes.Length, forward))
		{
			return false;
		}
		for (int i = 0; i < codes.Length; i++)
		{
			EquatableKey key = forward ? run.GetRuns()[start + i].GetKey() : run.GetRuns()[start - i].GetKey();
			EquatableKey expected = new IntegerKey(codes[i]);
			if (key != (object)expected)
			{
				return false;
			}
		}
		return true;
	}

	internal static bool MatchSequence(GlyphRun run, int start, ushort[] codes, bool forward, bool skipIgnored, ElementBase context, AttributeFlags flags, out bool skipped)
	{
		skipped = false;
		if (!skipIgnored)
		{
			return MatchSequence(run, start, codes, forward);
		}
		int position = start;
		if (IsPastEnd(run, position, forward))
		{
			return false;
		}
		int index = 0;
		while (index < codes.Length)
		{
			if (MathHelpers.EvaluateCondition(run.GetRun(position).GetKey(), run.GetGlyphMap().GetSettings().GetCondition(), context, flags))
			{
				if (!skipped)
				{
					skipped = true;
				}
				if (forward)
				{
					position++;
				}
				else
				{
					position--;
				}
				if (IsPastEnd(run, position, forward))
				{
					return false;
				}
				continue;
			}
			EquatableKey key = run.GetRun(position).GetKey();
			EquatableKey expected = new IntegerKey(codes[index]);
			if (key != (object)expected)
			{
				return false;
			}
			if (forward)
			{
				position++;
			}
			else
			{
				position--;
			}
			if (IsPastEnd(run, position, forward))
			{
				return index == codes.Length - 1;
			}
			index++;
		}
		return true;
	}

	private static bool FitsInRun(GlyphRun run, int start, int length, bool forward)
	{
		if (forward)
		{
			return start + length - 1 <= run.GetRunCount() - 1;
		}
		if (start - length + 1 < 0)
		{
			return false;
		}
		return true;
	}

	internal static bool MatchSequence(GlyphRun run, int start, IPatternSequence sequence, bool forward)
	{
		if (!FitsInRun(run, start, sequence.GetLength(), forward))
		{
			return false;
		}
		for (int i = 0; i < sequence.GetLength(); i++)
		{
			EquatableKey key = forward ? run.GetRuns()[start + i].GetKey() : run.GetRuns()[start - i].GetKey();
			if (!sequence.MatchesAt(i, key))
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsPastEnd(GlyphRun run, int position, bool forward)
	{
		if (forward)
		{
			return position == run.GetRunCount();
		}
		return position == -1;
	}

	internal interface IPatternSequence
	{
		int GetLength();

		bool MatchesAt(int index, EquatableKey key);
	}
}
