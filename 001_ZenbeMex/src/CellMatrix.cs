/// <summary>
/// Reads cells of a base grid whose entries resolve to a pair of DrawingMetrics arrays, index 0
/// primary and index 1 secondary, and offers the first primary total, each array, a validity check
/// and a text dump. Every accessor casts ResolveValue to DrawingMetrics[][], so a cell holding
/// anything else throws InvalidCastException.
/// </summary>
internal sealed class CellMatrix : CellGrid2
{
	public CellMatrix(int rowCount, int columnCount, byte kind)
		: base(rowCount, columnCount, kind)
	{
	}

	public int GetValue(int row, int column)
	{
		// Only the first primary entry counts, so an empty primary array throws.
		return ((DrawingMetrics[][])ResolveValue(row, column))[0][0].Total();
	}

	public DrawingMetrics[] GetPrimaryCells(int row, int column)
	{
		return ((DrawingMetrics[][])ResolveValue(row, column))[0];
	}

	public DrawingMetrics[] GetSecondaryCells(int row, int column)
	{
		return ((DrawingMetrics[][])ResolveValue(row, column))[1];
	}

	public override string ToString()
	{
		string text = string.Empty;
		text = text + StringTable.Get(1247520969) + rows.ToString() + StringTable.Get(1247520955) + columns.ToString() + StringTable.Get(1247520949);
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				DrawingMetrics[][] array = (DrawingMetrics[][])ResolveValue(i, j);
				text = text + StringTable.Get(1247520940) + i + StringTable.Get(1247520922) + j + StringTable.Get(1247418538);
				text += StringTable.Get(1247520912);
				DrawingMetrics[] primary = array[0];
				for (int k = 0; k < primary.Length; k++)
				{
					DrawingMetrics metrics = primary[k];
					text = text + StringTable.Get(1247032340) + metrics?.ToString();
				}
				text += StringTable.Get(1247520910);
				DrawingMetrics[] secondary = array[1];
				for (int k = 0; k < secondary.Length; k++)
				{
					DrawingMetrics metrics2 = secondary[k];
					text = text + StringTable.Get(1247032340) + metrics2?.ToString();
				}
				text += StringTable.Get(1247032465);
			}
		}
		return text;
	}

	public bool AreAllValid(int row, int column)
	{
		DrawingMetrics[] array = GetPrimaryCells(row, column);
		DrawingMetrics[] array2 = GetSecondaryCells(row, column);
		// Walks indices from the end, pairs each primary entry with the secondary entry at the
		// same index, and returns false at the first invalid one; the secondary array must be at
		// least as long as the primary.
		for (int num = array.Length - 1; num >= 0; num--)
		{
			if (!array[num].IsValid() || !array2[num].IsValid())
			{
				return false;
			}
		}
		return true;
	}
}
