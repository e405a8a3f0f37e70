/*
 * Pairs the pages of a source and a target document by position and builds a merged page list. The
 * shorter array is padded with nulls so the positions line up. Pages of the same type are compared
 * through RenderWith, whose result picks the source page, the target page or both. Pages that are
 * missing on one side or differ in type are marked Inserted or Deleted.
 */
using System;
using System.Collections.Generic;

internal static class PageComparer3
{
	internal static List<IDocumentRenderer> CompareComponents(IDocumentRenderer[] A_0, IDocumentRenderer[] A_1, GalnoRas.Comparison.Options.CompareOptions A_2, bool A_3)
	{
		try
		{
			return CompareAligned(A_0, A_1, A_2);
		}
		catch (Exception ex)
		{
			// The original exception reaches only the log. The thrown exception carries a fixed
			// message and no inner exception.
			string text = "Fatal error in CompareComponents" + ex.Message;
			Exception innerException = ex;
			LoggerHub.LogError(text, innerException);
			throw new GalnoRas.Comparison.Common.Exceptions.DocumentComparisonException("Error occurred in comparing Imaging");
		}
	}

	private static List<IDocumentRenderer> CompareAligned(IDocumentRenderer[] A_0, IDocumentRenderer[] A_1, GalnoRas.Comparison.Options.CompareOptions A_2)
	{
		IDocumentRenderer[] array = A_0;
		IDocumentRenderer[] array2 = A_1;
		List<IDocumentRenderer> list = new List<IDocumentRenderer>();
		int num;
		if (array.Length == array2.Length)
		{
			num = A_1.Length;
		}
		else if (array.Length != array2.Length)
		{
			num = AlignLengths(ref array, ref array2);
		}
		else
		{
			num = 1;
		}
		for (int i = 0; i < num; i++)
		{
			// Both pages exist. Pages whose type names differ are reported as Inserted and
			// Deleted.
			if (array2[i] != null && array[i] != null)
			{
				if (array2[i].GetType().Name == array[i].GetType().Name)
				{
					IDocumentRenderer value = array2[i];
					IDocumentRenderer value2 = array[i];
					// A result of 0 keeps the source page and 1 keeps the target page. Any other
					// value, such as 2, keeps both, source first.
					byte b = value2.RenderWith(value, A_2, i);
					if (b == 0)
					{
						list.Add(value2);
						LoggerHub.LogTrace("Source page with position " + i.ToString() + " was added.");
						continue;
					}
					if (b == 1)
					{
						list.Add(value);
						LoggerHub.LogTrace("Target page with position " + i.ToString() + " was added.");
						continue;
					}
					LoggerHub.LogTrace("Aligner was wrong.");
					list.Add(value2);
					LoggerHub.LogTrace("Source page with position " + i.ToString() + " was added.");
					list.Add(value);
					LoggerHub.LogTrace("Target page was added as Inserted.");
				}
				else
				{
					AddUnmatched(array, array2, list, i);
				}
				continue;
			}
			AddUnmatched(array, array2, list, i);
		}
		return list;
	}

	private static int AlignLengths(ref IDocumentRenderer[] A_0, ref IDocumentRenderer[] A_1)
	{
		// With 3 source and 5 target pages, the source becomes [s0, s1, s2, null, null] and 5 is
		// returned.
		List<IDocumentRenderer> list = new List<IDocumentRenderer>(A_0);
		List<IDocumentRenderer> list2 = new List<IDocumentRenderer>(A_1);
		if (list.Count > list2.Count)
		{
			for (int i = list2.Count; i < list.Count; i++)
			{
				list2.Add(null);
			}
		}
		else
		{
			for (int j = list.Count; j < list2.Count; j++)
			{
				list.Add(null);
			}
		}
		A_0 = list.ToArray();
		A_1 = list2.ToArray();
		return A_0.Length;
	}

	/// <summary>
	/// The target page at the position is added as Inserted before the source page is added as
	/// Deleted. A page that does not implement IChangeTypeHolder2 throws InvalidCastException,
	/// which CompareComponents logs and rethrows.
	/// </summary>
	private static void AddUnmatched(IList<IDocumentRenderer> A_0, IList<IDocumentRenderer> A_1, ICollection<IDocumentRenderer> A_2, int A_3)
	{
		if (A_1[A_3] != null)
		{
			((IChangeTypeHolder2)A_1[A_3]).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
			A_2.Add(A_1[A_3]);
			LoggerHub.LogTrace("Page with position " + A_3.ToString() + " was added as Inserted.");
		}
		if (A_0[A_3] != null)
		{
			((IChangeTypeHolder2)A_0[A_3]).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
			A_2.Add(A_0[A_3]);
			LoggerHub.LogTrace("Page with position " + A_3.ToString() + " was added as Deleted.");
		}
	}
}
