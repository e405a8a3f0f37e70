/*
 * Aligns two lists of IRecordSet by giving SequenceDiffer2 an ordering comparison and an equality
 * check. The options passed to AlignDocuments are kept in a field for CompareValues to read. Any
 * exception during alignment is logged and replaced by an AlignmentException2.
 */
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;

internal sealed class DocumentAligner2
{
	private CompareOptions compareOptions;

	/// <summary>
	/// Compares with TextComparer first and returns any nonzero result. Only a tie between two
	/// IRecordSet values goes on to compare their trimmed texts.
	/// </summary>
	private int CompareValues<T>(T first, T second)
	{
		TextComparer comparer = new TextComparer(compareOptions);
		int num = comparer.CompareObjects<T>(first, second);
		if (num != 0)
		{
			return num;
		}
		if (second is IRecordSet x && first is IRecordSet col)
		{
			return comparer.CompareTexts(col.__n6011926a8ddaf510f98b2413().Trim(), x.__n6011926a8ddaf510f98b2413().Trim(), compareOptions.cidi, compareOptions.cidh, false, 12, true);
		}
		return 0;
	}

	internal List<IRecordSet>[] AlignDocuments(IList<IRecordSet> source, IList<IRecordSet> target, CompareOptions options)
	{
		try
		{
			return AlignCore(source, target, options);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError("Fatal error in Aligner" + ex.Message, ex);
			throw new AlignmentException2("Error occurred in align document's paragraphs");
		}
	}

	/// <summary>
	/// Relies on the first value's Equals, so the first argument must not be null.
	/// </summary>
	internal static bool AreValuesEqual<T>(T first, T second)
	{
		if (!first.Equals(second))
		{
			return false;
		}
		return true;
	}

	private List<IRecordSet>[] AlignCore(IList<IRecordSet> source, IList<IRecordSet> target, CompareOptions options)
	{
		// The options are stored before the differ starts, because CompareValues reads them during
		// the diff.
		compareOptions = options;
		return new SequenceDiffer2<IRecordSet>(CompareValues<IRecordSet>, AreValuesEqual<IRecordSet>).cdbq(source, target);
	}
}
