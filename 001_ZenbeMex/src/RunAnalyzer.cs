/*
 * Adjusts the spacing of whitespace runs in laid-out content, one ContentSource2 at a time. For
 * each source it resets its per-source state and first trims the spacing on paragraphs that reach
 * the right edge. It then scans the layout contexts to collect candidate space runs and to detect
 * label groups, bordered paragraphs and repeating space widths. Only when none of those three is
 * found are the queued candidates reset. All five fields are per-source scratch state that
 * WriteRange rebuilds for every source.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class RunAnalyzer : IRangeWriter2
{
	private Queue<RunSequence[]> candidates;

	private List<int> spaceWidths;

	private bool hasBorderedParagraph;

	private bool hasLabelGroup;

	private bool hasRepeatingPattern;

	public RunAnalyzer()
	{
	}

	public void WriteRange(IEnumerable<ContentSource2> sources)
	{
		foreach (ContentSource2 item in sources)
		{
			candidates = new Queue<RunSequence[]>();
			spaceWidths = new List<int>();
			hasLabelGroup = false;
			hasBorderedParagraph = false;
			hasRepeatingPattern = false;
			IReadOnlyList<LayoutContext8> readOnlyList = item.GetLayoutContexts();
			foreach (LayoutContext8 context in readOnlyList)
			{
				AdjustTrailingSpacing(context);
			}
			AnalyzeContexts(readOnlyList);
			if (!hasRepeatingPattern && !hasBorderedParagraph && !hasLabelGroup)
			{
				while (candidates.Count > 0)
				{
					// A candidate run's first formatting has its spacing cleared only when the
					// spacing is at most 50 times its space width. A width of 2 with spacing 90 is
					// cleared, but spacing 120 is kept.
					ResetSpacing(candidates.Dequeue());
				}
			}
		}
	}

	/// <summary>
	/// A list of two or more equal values counts as a pattern, as does any equal pair 1 to 3
	/// positions apart. Both [3, 5, 3] and [4, 4] qualify, but [1, 2, 3, 4, 1] does not because its
	/// two 1s are 4 apart.
	/// </summary>
	private static bool HasRepeatingPattern(IReadOnlyList<int> values)
	{
		if (values.Count > 1 && values.Distinct().Count() == 1)
		{
			return true;
		}
		for (int distance = 1; distance < 4; distance++)
		{
			for (int index = 0; index < values.Count - distance; index++)
			{
				if (values[index] == values[index + distance])
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool HasBorderedParagraph(LayoutContext8 context)
	{
		return context.GetParagraphGroup().GetChildren().OfType<Paragraph2>().Any((Paragraph2 paragraph) => ((IBorderSides)paragraph).LeftExists() && ((IBorderSides)paragraph).RightExists());
	}

	private static void ResetSpacing(RunSequence[] runs)
	{
		foreach (RunSequence run in runs)
		{
			if (run.GetRuns()[0].GetSpacing() <= 50f * run.GetRuns()[0].GetSpaceWidth())
			{
				run.GetRuns()[0].SetSpacing(0f);
			}
		}
	}

	private static void CollectSpaceWidths(RunSequence[] runs, List<int> widths)
	{
		// Only runs whose first formatting has a spacing of exactly 0 contribute. Each one's space
		// width is divided by 10 and truncated, so 27.5 gives 2.
		float[] array = (from format in runs.Select((RunSequence run) => run.GetRuns()[0]).Where((RunFormatting format) => format.GetSpacing() == 0f)
			select format.GetSpaceWidth()).ToArray();
		foreach (float width in array)
		{
			int item = (int)(width / 10f);
			widths.Add(item);
		}
	}

	private static float GetZeroSpacingRatio(RunSequence[] runs)
	{
		if (runs.Length == 0)
		{
			return 0f;
		}
		// Spacing within 0.1 of zero counts as zero, so 3 such runs out of 4 give 0.75.
		return (float)runs.Count(HasZeroSpacing) / (float)runs.Length;
	}

	private static bool HasZeroSpacing(RunSequence run)
	{
		return FloatComparer.AreClose(run.GetRuns()[0].GetSpacing(), 0.0, 0.1);
	}

	private static RunSequence[] GetSpaceRuns(LayoutContext8 context)
	{
		return context.GetParagraphGroup().GetChildren().OfType<Paragraph2>()
			.SelectMany((Paragraph2 paragraph) => paragraph.GetChildren().OfType<RunSequence>())
			.Where((RunSequence run) => run.IsWhitespaceOnly())
			.ToArray();
	}

	private void AnalyzeContexts(IEnumerable<LayoutContext8> contexts)
	{
		foreach (LayoutContext8 item in contexts)
		{
			// The scan stops at the first label group, before any of that group's runs are
			// collected.
			if (item is LabelGroup)
			{
				hasLabelGroup = true;
				break;
			}
			RunSequence[] array = GetSpaceRuns(item);
			CollectSpaceWidths(array, spaceWidths);
			float ratio = GetZeroSpacingRatio(array);
			// A context is queued only when at least half, but not all, of its space runs have
			// zero spacing and its paragraph group contains a LayoutTable. A ratio of exactly 1 is
			// not queued.
			if (ratio >= 0.5f && ratio <= 0.99f && item.GetParagraphGroup()?.GetChildren().Count > 0 && item.GetParagraphGroup().GetChildren().Any((LayoutElement2 element) => element is LayoutTable))
			{
				candidates.Enqueue(array);
			}
			if (HasBorderedParagraph(item))
			{
				hasBorderedParagraph = true;
				break;
			}
		}
		// The pattern test runs over whatever widths were collected before any early break.
		hasRepeatingPattern = HasRepeatingPattern(spaceWidths);
	}

	private void AdjustTrailingSpacing(LayoutContext8 context)
	{
		ParagraphBoundsGroup group = context?.GetParagraphGroup();
		if (group == null || group.GetChildren() == null)
		{
			return;
		}
		Container<LayoutContext8> container = context.GetContainer();
		// The right edge is the furthest right bound among the container's items, or the paragraph
		// group's own right bound when there is no container. Only paragraphs ending within 1.0 of
		// that edge are adjusted.
		float right = ((container != null) ? container.GetItems().Max((LayoutContext8 item) => item.GetBounds().Right) : group.Bounds().Right);
		for (int i = 0; i < group.GetChildren().Count; i++)
		{
			if (!(group.GetChildren()[i] is Paragraph2 paragraph) || !FloatComparer.AreClose(paragraph.Bounds().Right, right, 1.0))
			{
				continue;
			}
			RunSequence previous = null;
			RunSequence space = null;
			RunFormatting widest = null;
			float shift = 0f;
			foreach (LayoutElement2 element in paragraph.GetChildren())
			{
				// Any child that is not a run breaks the text, space, text chain, so the next run
				// has to start a new chain.
				if (!(element is RunSequence run))
				{
					previous = null;
					space = null;
					continue;
				}
				if (run.IsRightToLeft())
				{
					// A right-to-left run discards the accumulated shift and stops the walk, so
					// that paragraph is left unchanged.
					shift = 0f;
					break;
				}
				if (run.IsWhitespaceOnly())
				{
					if (widest == null || run.GetRuns()[0].GetSpacing() > widest.GetSpacing())
					{
						widest = run.GetRuns()[0];
					}
					if (previous == null || previous.IsWhitespaceOnly())
					{
						previous = run;
						space = null;
					}
					else
					{
						space = run;
					}
				}
				else if (previous == null)
				{
					previous = run;
				}
				else if (previous.IsWhitespaceOnly() || space == null)
				{
					previous = run;
					space = null;
				}
				else
				{
					// For each text, space, text triple, shift accumulates the real gap minus the
					// space's width. If the previous run ends at 100, the next starts at 105 and
					// the space is 10 wide, shift becomes -5.
					float gap = run.StartEdge(false) - previous.EndEdge(false);
					shift += gap - space.Bounds().Width;
					previous = run;
				}
			}
			// Only a negative shift of more than 1 is applied, and only to the whitespace run with
			// the largest spacing. A spacing of 20 with a shift of -5 becomes 15, while a result
			// of 0 or less leaves the spacing unchanged.
			if (shift < -1f && widest != null)
			{
				float spacing = widest.GetSpacing() + shift;
				if (spacing > 0f)
				{
					widest.SetSpacing(spacing);
				}
			}
		}
	}
}
