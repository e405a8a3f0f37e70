/*
 * Helpers that read the change types of a left and right ChangeElement pair, add chosen elements
 * to a batch and advance a two-slot counter, with slot 0 for the left side and slot 1 for the
 * right. AddRemaining then copies the elements that lie past those counts into a final batch.
 */
using GalnoRas.Comparison.Options;
using System.Collections.Generic;

internal static class ComparisonHelpers
{
	internal static bool HasChangeType(ChangeElement pLeftNode, ChangeElement pRightNode, ChangeType pChangeType)
	{
		if (pLeftNode.GetChangeType() == pChangeType)
		{
			return true;
		}
		return pRightNode.GetChangeType() == pChangeType;
	}

	/// <summary>
	/// Each Inserted side is added and bumps only its own slot; if neither side is Inserted,
	/// nothing changes.
	/// </summary>
	internal static void CollectInserted<T>(T pLeftNode, T pRightNode, int[] pInsertedWordCount, List<T> pWordsBatch) where T : ChangeElement
	{
		if (pLeftNode.GetChangeType() == ChangeType.Inserted && pRightNode.GetChangeType() == ChangeType.Inserted)
		{
			pWordsBatch.Add(pLeftNode);
			pWordsBatch.Add(pRightNode);
			pInsertedWordCount[0]++;
			pInsertedWordCount[1]++;
		}
		else if (pLeftNode.GetChangeType() == ChangeType.Inserted && pRightNode.GetChangeType() != ChangeType.Inserted)
		{
			pWordsBatch.Add(pLeftNode);
			pInsertedWordCount[0]++;
		}
		else if (pLeftNode.GetChangeType() != ChangeType.Inserted && pRightNode.GetChangeType() == ChangeType.Inserted)
		{
			pWordsBatch.Add(pRightNode);
			pInsertedWordCount[1]++;
		}
	}

	internal static bool HaveSameChangeType(ChangeElement pLeftNode, ChangeElement pRightNode)
	{
		return pLeftNode.GetChangeType() == pRightNode.GetChangeType();
	}

	/// <summary>
	/// The left side is checked first, so when both sides are Deleted only the left is added;
	/// either Deleted case bumps both slots by one. A NotModified pair adds both elements and bumps
	/// each slot by two.
	/// </summary>
	internal static void CollectDeleted<T>(T pLeftNode, T pRightNode, int[] pDeletedWordsCount, List<T> pWordsBatch) where T : ChangeElement
	{
		if (pLeftNode.GetChangeType() == ChangeType.Deleted)
		{
			pWordsBatch.Add(pLeftNode);
			pDeletedWordsCount[0]++;
			pDeletedWordsCount[1]++;
		}
		else if (pRightNode.GetChangeType() == ChangeType.Deleted)
		{
			pWordsBatch.Add(pRightNode);
			pDeletedWordsCount[0]++;
			pDeletedWordsCount[1]++;
		}
		else if (pLeftNode.GetChangeType() == ChangeType.NotModified && pRightNode.GetChangeType() == ChangeType.NotModified)
		{
			pWordsBatch.Add(pLeftNode);
			pWordsBatch.Add(pRightNode);
			pDeletedWordsCount[0]++;
			pDeletedWordsCount[1]++;
			pDeletedWordsCount[0]++;
			pDeletedWordsCount[1]++;
		}
	}

	/// <summary>
	/// The left tail past slot 0 is copied and the method returns, so the right tail is copied only
	/// when the left batch has nothing past its count; for example, a left batch of 5 with slot 0
	/// at 3 adds elements 3 and 4.
	/// </summary>
	internal static void AddRemaining<T>(List<T> pLeftWordsBatch, List<T> pRightWordsBatch, List<T> pFinalWordsBatch, int[] pInsDelAssociatedWithWordSequences) where T : ChangeElement
	{
		if (pLeftWordsBatch.Count > pInsDelAssociatedWithWordSequences[0])
		{
			for (int i = pInsDelAssociatedWithWordSequences[0]; i < pLeftWordsBatch.Count; i++)
			{
				pFinalWordsBatch.Add(pLeftWordsBatch[i]);
			}
			return;
		}
		if (pRightWordsBatch.Count > pInsDelAssociatedWithWordSequences[1])
		{
			for (int j = pInsDelAssociatedWithWordSequences[1]; j < pRightWordsBatch.Count; j++)
			{
				pFinalWordsBatch.Add(pRightWordsBatch[j]);
			}
		}
	}
}
