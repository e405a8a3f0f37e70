/// <summary>
/// Holds either a gradient fill or a marker series built from a cell format, and compares two
/// entries by both parts, treating two null entries as equal.
/// </summary>
internal sealed class RefEntry
{
	internal int Index;

	internal MarkerSeries Series;

	internal GradientFill ComplexValue;

	internal static RefEntry FromSource(CellFormat7 format)
	{
		RefEntry entry = new RefEntry();
		// Only one of the two parts is filled; the other stays null.
		if (format.bmln())
		{
			entry.ComplexValue = GradientFill.Create(format);
		}
		else
		{
			entry.Series = MarkerSeries.FromRecord(format);
		}
		return entry;
	}

	internal static bool AreEqual(RefEntry first, RefEntry second)
	{
		if (first == null && second == null)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (!MarkerSeries.AreEqual(first.Series, second.Series))
		{
			return false;
		}
		if (!GradientFill.AreEqual(first.ComplexValue, second.ComplexValue))
		{
			return false;
		}
		return true;
	}
}
