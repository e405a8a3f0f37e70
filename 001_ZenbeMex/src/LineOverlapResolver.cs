/*
 * Decides how two overlapping cell spans are joined. HasOverlap and ResolveOverlap pick one span
 * through FindOverlappingSpan and merge the first qualifying item of the other span against that
 * span's first item. IsOverlapping and TrimOverlap compute a split index through
 * FindIntersectionPoint and cut both spans' items at it. Both helpers measure through the
 * LayoutContext9 given to the setter, which must be set before any of these methods run.
 */
using System;

/// <summary>
/// Represents the logic that decides how to join two cell spans that overlap.
/// </summary>
internal sealed class LineOverlapResolver
{
	private const double MinIntersectionDistance = 19.84251968503937;
	private const double FirstLetterMinThreshold = 0.6;
	private const double LastLetterMinThreshold = 0.6;

	public LineOverlapResolver()
	{ }

	internal bool HasOverlap(CellSpan word1, CellSpan word2) => FindOverlappingSpan(word1, word2) != null;

	internal void ResolveOverlap(CellSpan word1, CellSpan word2)
	{
		// HasOverlap must be true for this pair; a null result makes the next line throw.
		var equalHeightsWord = FindOverlappingSpan(word1, word2);

		IParagraphFormat firstLetter = equalHeightsWord.GetItems()[0];
		var otherWord = ReferenceEquals(word1, equalHeightsWord) ? word2 : word1;

		foreach (IParagraphFormat letter in otherWord.GetItems())
		{
			CellLayout2 letterFormat = letter.GetLineSpacing();
			// Only the first item of the other span that passes this test is merged. The loop then
			// breaks after the chosen span is marked closed and locked.
			if (letterFormat.GetSpaceAfter() >= firstLetter.GetSpaceAfter() || letterFormat.GetSpaceAfter() + letterFormat.GetIndentRight() > firstLetter.GetSpaceAfter())
			{
				var firstLetterSourceFormat = firstLetter as CellLayout2;

				double firstLetterMid = equalHeightsWord.GetCellValue((CellLayout2)null) + firstLetterSourceFormat.TotalHeight() / 2;
				double letterMid = otherWord.GetCellValue(letterFormat) + letterFormat.TotalHeight() / 2;

				letterFormat.MergeIntoPrevious(firstLetterSourceFormat.CurrentRow(), firstLetterMid < letterMid);

				equalHeightsWord.SetStarted(false);
				equalHeightsWord.SetClosed(true);
				equalHeightsWord.SetLocked(true);

				break;
			}
		}
	}

	internal bool IsOverlapping(CellSpan word1, CellSpan word2) => FindIntersectionPoint(word1, word2) > 0;

	internal void TrimOverlap(CellSpan word1, CellSpan word2)
	{
		// The point is applied without a check, and IsOverlapping on the same pair tells whether
		// it is positive. Example: with point 8 and an item with GetSpaceAfter 5 and
		// GetIndentRight 6, a left-span item gets SpaceBefore 3. A right-span item gets
		// SpaceBefore 3 and IndentLeft 8.
		int intersectionPoint = FindIntersectionPoint(word1, word2);

		var leftWord = word1.GetMinStart() < word2.GetMinStart() ? word1 : word2;
		var rightWord = ReferenceEquals(leftWord, word2) ? word1 : word2;

		foreach (IParagraphFormat letter in leftWord.GetItems())
			if (letter.GetSpaceAfter() + letter.GetIndentRight() > intersectionPoint)
				letter.SetSpaceBefore(intersectionPoint - letter.GetSpaceAfter());
		foreach (IParagraphFormat letter in rightWord.GetItems())
			if (letter.GetSpaceAfter() < intersectionPoint)
			{
				letter.SetSpaceBefore(letter.GetIndentRight() - (intersectionPoint - letter.GetSpaceAfter()));
				letter.SetIndentLeft(intersectionPoint);
			}
	}

	private CellSpan FindOverlappingSpan(CellSpan word1, CellSpan word2)
	{
		// Spans whose starts lie farther apart than MinIntersectionDistance, as measured by eqae,
		// never qualify.
		if (LayoutContext().eqae(Math.Min(word1.GetMinStart(), word2.GetMinStart()), Math.Max(word1.GetMinStart(), word2.GetMinStart())) > MinIntersectionDistance)
			return null;

		bool word1Overlaps = word1.GetTable() == null || !word1.GetTable().dcco();
		bool word2Overlaps = word2.GetTable() == null || !word2.GetTable().dcco();

		if (word1Overlaps && word2Overlaps)
		{
			double word1FirstLetterHeight = ((CellLayout2)word1.GetItems()[0]).TotalHeight();
			double word2FirstLetterHeight = ((CellLayout2)word2.GetItems()[0]).TotalHeight();

			// When both spans qualify, the one with the smaller first-item height wins; on a tie
			// word2 is chosen.
			return word1FirstLetterHeight < word2FirstLetterHeight ? word1 : word2;
		}
		else if (word1Overlaps)
			return word1;
		else if (word2Overlaps)
			return word2;
		else
			return null;
	}
	private int FindIntersectionPoint(CellSpan word1, CellSpan word2)
	{
		// A span lying wholly inside the other has no split point.
		if ((word1.GetMinStart() >= word2.GetMinStart() && word1.GetMaxEnd() <= word2.GetMaxEnd()) ||
			(word2.GetMinStart() >= word1.GetMinStart() && word2.GetMaxEnd() <= word1.GetMaxEnd()))
			return -1;

		CellSpan leftWord = word1.GetMinStart() < word2.GetMinStart() ? word1 : word2;
		CellSpan rightWord = ReferenceEquals(leftWord, word2) ? word1 : word2;

		// Example: a left MaxEnd of 10 and SpanLength of 3 give 8. A right MinStart of 9 and
		// MinCount of 4 give 12, so the loop tries indices 9 to 12.
		int leftWordEndsOn = leftWord.GetMaxEnd() - leftWord.GetSpanLength() + 1;
		int rightWordStartsAfter = rightWord.GetMinStart() + rightWord.GetMinCount() - 1;

		if (leftWordEndsOn >= rightWordStartsAfter)
			return -1;

		int leftWordStartsOn = leftWord.GetMaxEnd();
		int rightWordEndsOn = rightWord.GetMinStart();

		double firstLetterNorm = LayoutContext().eqae(leftWordEndsOn, leftWordStartsOn + 1);
		double lastLetterNorm = LayoutContext().eqae(rightWordEndsOn, rightWordStartsAfter + 1);

		double prevDist = double.MaxValue;

		// The loop scans while the sum of the squared normalized distances keeps falling. It
		// returns the index before the sum first rises, or rightWordStartsAfter if the sum never
		// rises. Indices whose first ratio is under 0.6 are skipped. A second ratio under 0.6 ends
		// the scan, returning -1 if no index has been scored yet.
		for (int i = Math.Max(leftWordEndsOn + 1, rightWordEndsOn); i <= rightWordStartsAfter; i++)
		{
			var currFistLetterNorm = LayoutContext().eqae(leftWordEndsOn, i) / firstLetterNorm;
			if (!(currFistLetterNorm < FirstLetterMinThreshold))
			{
				var currLastLetterNorm = LayoutContext().eqae(i, rightWordStartsAfter + 1) / lastLetterNorm;
				if (currLastLetterNorm < LastLetterMinThreshold)
				{
					if (!MathUtil.efpg(prevDist, double.MaxValue))
						return i - 1;
					else
						return -1;
				}

				var currDist = currFistLetterNorm * currFistLetterNorm + currLastLetterNorm * currLastLetterNorm;

				if (prevDist < currDist)
					return i - 1;

				prevDist = currDist;
			}
		}
		return rightWordStartsAfter;
	}

	internal LayoutContext9 LayoutContext() => this.context;

	internal void LayoutContext(LayoutContext9 info)
	{
		this.context = info;
	}
	/// <summary>
	/// Settings.
	/// </summary>
	private LayoutContext9 context;
}
