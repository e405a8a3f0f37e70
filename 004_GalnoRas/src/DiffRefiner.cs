/*
 * Tidies word-level diff parts so that the same word reported both as deleted and as inserted
 * becomes unchanged. Refine first drops a trailing space row from the source part. It then either
 * collapses spaced insert/delete pairs inside a modified part, or, when the common part is
 * modified, matches rows by caption or compares the concatenated texts and applies the match. All
 * changes are made in place on the parts' row lists, and an emptied part can be removed from the
 * comparison list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal sealed class DiffRefiner
{
	internal void RefineSafely(IRecordSet source, IRecordSet common, List<IRecordSet> currentComparisonList, int index)
	{
		try
		{
			Refine(source, common, currentComparisonList, index);
		}
		catch (Exception inner)
		{
			Exception innerException = inner;
			// Any failure is logged with its message, and callers only see a ProcessingException.
			LoggerHub.LogError("Fatal error in WordDivision" + innerException.Message, innerException);
			throw new ProcessingException();
		}
	}

	private void Refine(IRecordSet source, IRecordSet common, List<IRecordSet> currentComparisonList, int index)
	{
		// A last row whose caption is a single space is dropped before any matching.
		if (source.Rows().Count > 0 && source.Rows()[source.Rows().Count - 1].Caption() == " ")
		{
			source.Rows().RemoveAt(source.Rows().Count - 1);
		}
		if ((common.GetChangeType() != ChangeType.Inserted) && (common.GetChangeType() != ChangeType.Deleted) && (source.GetChangeType() == ChangeType.Modified))
		{
			MergeSpacedChanges(source);
		}
		else if ((common.GetChangeType() == ChangeType.Modified) && (source.GetChangeType() != ChangeType.NotModified) && (common.GetChangeType() != source.GetChangeType()))
		{
			RefineModified(source, common, currentComparisonList, index);
		}
	}

	internal static void MergeSpacedChanges(IRecordSet thisPart)
	{
		if (thisPart.GetChangeType() != ChangeType.Modified)
		{
			return;
		}
		// The loop stops at Count - 3 so that row i + 2 exists; the bound is read again on each
		// pass because rows are removed inside the loop.
		for (int i = 1; i < thisPart.Rows().Count - 2; i++)
		{
			// Looks for word, space, same word where one copy is inserted and the other deleted,
			// e.g. [foo(ins), ' ', foo(del), ' ']: the first copy becomes unchanged, the following
			// space is unmarked and the deleted copy is removed, leaving foo, space, space.
			if ((thisPart.Rows()[i - 1].Caption() == thisPart.Rows()[i + 1].Caption()) && (thisPart.Rows()[i].Caption() == " "))
			{
				if ((thisPart.Rows()[i - 1].GetChangeType() == ChangeType.Inserted) && (thisPart.Rows()[i + 1].GetChangeType() == ChangeType.Deleted))
				{
					thisPart.Rows()[i - 1].SetChangeType(ChangeType.NotModified);
					if (thisPart.Rows()[i + 2].Caption() == " ")
					{
						thisPart.Rows()[i + 2].SetChangeType(ChangeType.NotModified);
					}
					else if (thisPart.Rows()[i].Caption() == " ")
					{
						thisPart.Rows()[i].SetChangeType(ChangeType.NotModified);
					}
					thisPart.Rows().RemoveAt(i + 1);
				}
				else if ((thisPart.Rows()[i - 1].GetChangeType() == ChangeType.Deleted) && (thisPart.Rows()[i + 1].GetChangeType() == ChangeType.Inserted))
				{
					thisPart.Rows()[i + 1].SetChangeType(ChangeType.NotModified);
					if (thisPart.Rows()[i + 2].Caption() == " ")
					{
						thisPart.Rows()[i + 2].SetChangeType(ChangeType.NotModified);
					}
					else if (thisPart.Rows()[i].Caption() == " ")
					{
						thisPart.Rows()[i].SetChangeType(ChangeType.NotModified);
					}
					thisPart.Rows().RemoveAt(i - 1);
				}
			}
		}
	}

	private static void AcceptMatchingFirst(IRecordSet thisPart, IRecordSet modifiedPart, int position)
	{
		// Matches by caption only; on a match the first row of modifiedPart is consumed, so
		// repeated calls walk through it row by row. thisPart must be a ChangeElement for the cast
		// below.
		if (thisPart.Rows()[position].Caption() == modifiedPart.Rows()[0].Caption())
		{
			modifiedPart.Rows().RemoveAt(0);
			thisPart.Rows()[position].SetChangeType(ChangeType.NotModified);
			((ChangeElement)thisPart).SetChangeType(ChangeType.Modified);
		}
	}

	private static void RefineModified(IRecordSet source, IRecordSet common, List<IRecordSet> currentComparisonList, int index)
	{
		if (HasSingleChangeType(common))
		{
			for (int i = 0; i < source.Rows().Count; i++)
			{
				// Checked again on each pass because AcceptMatchingFirst may remove common's first
				// row; matching goes on only while that row is still a change of another kind.
				if (source.Rows().Count != 0 && common.Rows().Count != 0 && (common.Rows()[0].GetChangeType() != ChangeType.NotModified) && (common.Rows()[0].GetChangeType() != source.GetChangeType()))
				{
					AcceptMatchingFirst(source, common, i);
				}
			}
		}
		else if (common.Rows().Count != 0)
		{
			CompareTexts(source, common, currentComparisonList, index);
		}
	}

	private static void CompareTexts(IRecordSet source, IRecordSet common, List<IRecordSet> currentComparisonList, int index)
	{
		// Both strings start null and += treats null as empty; text stays null only when nothing
		// was collected, and the final test rejects that case.
		string text = null;
		for (int i = 0; i < source.Rows().Count; i++)
		{
			text += source.Rows()[i].Caption();
		}
		string text2 = null;
		// text also takes common's rows of the source's kind up to the first unchanged row, while
		// text2 takes the other changed, non-space rows of that leading run. Source deleted
		// 'a','b' against common inserted 'a','b' gives 'ab' on both sides.
		for (int j = 0; j < common.Rows().Count; j++)
		{
			if (common.Rows()[j].GetChangeType() == source.GetChangeType())
			{
				text += common.Rows()[j].Caption();
			}
			else if (common.Rows()[j].GetChangeType() == ChangeType.NotModified)
			{
				break;
			}
		}
		for (int k = 0; k < common.Rows().Count; k++)
		{
			if ((source.GetChangeType() != common.Rows()[k].GetChangeType()) && (common.Rows()[k].GetChangeType() != ChangeType.NotModified) && (common.Rows()[k].Caption() != " "))
			{
				text2 += common.Rows()[k].Caption();
			}
			else if (common.Rows()[k].GetChangeType() == ChangeType.NotModified)
			{
				break;
			}
		}
		if ((text == text2) && (text != null))
		{
			ApplyMatch(source, common, currentComparisonList, index);
		}
	}

	/// <summary>
	/// True when the list is non-empty and every row has row 0's change type or is unchanged; any
	/// other changed type, or an empty list, gives false.
	/// </summary>
	private static bool HasSingleChangeType(IRecordSet source)
	{
		bool result = false;
		int num = 0;
		while (num < source.Rows().Count)
		{
			if (source.Rows()[num].GetChangeType() == source.Rows()[0].GetChangeType())
			{
				result = true;
				num++;
				continue;
			}
			if (source.Rows()[num].GetChangeType() != ChangeType.NotModified)
			{
				result = false;
				break;
			}
			num++;
		}
		return result;
	}

	private static void ApplyMatch(IRecordSet thisPart, IRecordSet common, IList list, int index)
	{
		if (thisPart.GetChangeType() == ChangeType.Inserted)
		{
			ApplyInsertion(thisPart, common);
		}
		else if (thisPart.GetChangeType() == ChangeType.Deleted)
		{
			ApplyDeletion(thisPart, common, list, index);
		}
	}

	private static void ApplyDeletion(IRecordSet source, IRecordSet common, IList list, int index)
	{
		for (int i = 0; i < common.Rows().Count; i++)
		{
			if (common.Rows()[i].GetChangeType() == source.GetChangeType())
			{
				// In common's leading changed run, rows of the source's kind are removed (i--
				// keeps the index on the next row) and the others become unchanged.
				common.Rows().RemoveAt(i);
				i--;
			}
			else
			{
				if (common.Rows()[i].GetChangeType() == ChangeType.NotModified)
				{
					break;
				}
				common.Rows()[i].SetChangeType(ChangeType.NotModified);
			}
		}
		// Trims deleted rows from the end of source until an unchanged row is last; a last row of
		// any other kind is left alone and the loop simply runs out.
		for (int num = source.Rows().Count - 1; num >= 0; num--)
		{
			if (source.Rows()[source.Rows().Count - 1].GetChangeType() == ChangeType.Deleted)
			{
				source.Rows().RemoveAt(source.Rows().Count - 1);
			}
			else if (source.Rows()[source.Rows().Count - 1].GetChangeType() == ChangeType.NotModified)
			{
				break;
			}
		}
		if (source.Rows().Count == 0)
		{
			// An emptied source is dropped from the comparison list at index - 1, so index must be
			// at least 1.
			list.RemoveAt(index - 1);
		}
	}

	private static void ApplyInsertion(IRecordSet thisPart, IRecordSet common)
	{
		// In common's leading changed run, rows of the inserted kind become unchanged and other
		// changed rows are removed.
		for (int i = 0; i < common.Rows().Count; i++)
		{
			if (common.Rows()[i].GetChangeType() == thisPart.GetChangeType())
			{
				common.Rows()[i].SetChangeType(ChangeType.NotModified);
				continue;
			}
			if (common.Rows()[i].GetChangeType() == ChangeType.NotModified)
			{
				break;
			}
			if (common.Rows()[i].GetChangeType() != thisPart.GetChangeType())
			{
				common.Rows().RemoveAt(i);
				i--;
			}
		}
		// Leading rows of the part's own kind, and space rows, are unmarked up to the first other
		// non-space row; the part itself is then flagged Modified.
		for (int j = 0; j < thisPart.Rows().Count; j++)
		{
			if ((thisPart.Rows()[j].GetChangeType() != thisPart.GetChangeType()) && (thisPart.Rows()[j].Caption() != " "))
			{
				break;
			}
			thisPart.Rows()[j].SetChangeType(ChangeType.NotModified);
		}
		((ChangeElement)thisPart).SetChangeType(ChangeType.Modified);
	}
}
