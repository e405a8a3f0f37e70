using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

internal static class MultiComparer2
{
	/// <summary>
	/// Multi compares images using the compare results of pairs of consecutive images.
	/// </summary>
	internal static List<IDocumentMetrics> CompareAll(List<List<IDocumentMetrics>> compareResults)
	{
		try
		{
			return CompareSequence(compareResults);
		}
		catch (Exception ex)
		{
			// The original exception is only logged; the thrown exception does not carry it.
			string text = "Fatal error in MultiCompareImages" + ex.Message;
			LoggerHub.LogError(text, ex);
			throw new GalnoRas.Comparison.Common.Exceptions.DocumentComparisonException("Error occurred in multi comparing PDF documents");
		}
	}

	private static List<IDocumentMetrics> CompareSequence(IList<List<IDocumentMetrics>> compareResults)
	{
		// Folds from the left: list 0 is merged with list 1, that result with list 2, and so on.
		// An empty input throws here and is reported as a comparison error.
		List<IDocumentMetrics> merged = compareResults[0];
		for (int i = 1; i < compareResults.Count; i++)
		{
			merged = MergePair(merged, compareResults[i]);
		}
		return merged;
	}

	private static List<IDocumentMetrics> MergePair(List<IDocumentMetrics> current, List<IDocumentMetrics> next)
	{
		List<IDocumentMetrics> results = new List<IDocumentMetrics>();
		// Positions in current and next; passed to helpers so they can advance either one.
		int[] indexes = new int[2];
		while (indexes[0] < current.Count && indexes[1] < next.Count)
		{
			if (ComparisonHelpers.HasChangeType((ChangeElement)current[indexes[0]], (ChangeElement)next[indexes[1]], ChangeType.Inserted))
			{
				ComparisonHelpers.CollectInserted(current[indexes[0]], next[indexes[1]], indexes, results);
			}
			else if (ComparisonHelpers.HaveSameChangeType((ChangeElement)current[indexes[0]], (ChangeElement)next[indexes[1]]))
			{
				results.Add(current[indexes[0]]);
				indexes[0]++;
				indexes[1]++;
			}
			else
			{
				ResolveConflict(current[indexes[0]], next[indexes[1]], indexes, results);
			}
		}
		// Whatever is left in either list once one runs out is appended by AddRemaining.
		ComparisonHelpers.AddRemaining(current, next, results, indexes);
		return results;
	}

	/// <summary>
	/// Keeps the deleted or moved change of the two and advances both positions.
	/// </summary>
	/// <param name="current">The change from the current results.</param>
	/// <param name="next">The change from the next results.</param>
	/// <param name="currentIndex">The positions in both result lists.</param>
	/// <param name="results">The merged results.</param>
	private static void ResolveConflict(IDocumentMetrics current, IDocumentMetrics next, IList<int> currentIndex, List<IDocumentMetrics> results)
	{
		// A deletion in current always wins; a move in current wins unless next holds a deletion.
		if (current.GetChangeType() == ChangeType.Deleted || (current.GetChangeType() == ChangeType.Moved && next.GetChangeType() != ChangeType.Deleted))
		{
			results.Add(current);
			currentIndex[0]++;
			currentIndex[1]++;
		}
		else if (next.GetChangeType() == ChangeType.Deleted || next.GetChangeType() == ChangeType.Moved)
		{
			results.Add(next);
			currentIndex[0]++;
			currentIndex[1]++;
		}
	}
}
