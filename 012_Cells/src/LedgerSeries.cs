/// <summary>
/// Converts row heights of a worksheet into two kinds of measure and maps positions across rows.
/// One measure comes through a linear factor refreshed from the current DPI, and the other through
/// a swappable ICounterSource scale. A row with a style index uses its stored span from the row
/// matrix. Otherwise the sheet's default height is used, or zero when the sheet is zero-height.
/// SumRange totals a row range, and Locate moves a row/offset position by a signed distance. Both
/// walk the stored rows with a cursor and account for runs of default-height rows arithmetically
/// instead of one by one.
/// </summary>
internal sealed class LedgerSeries : CalcBase
{
	[Tracked]
	private readonly Worksheet2 worksheet;

	[Tracked]
	private readonly RowCollection2 rows;

	[Tracked]
	private readonly Workbook3 workbook;

	private readonly LinearFactor linearFactor;

	private ICounterSource scale;

	internal LedgerSeries(Worksheet2 sheet, RowCollection2 rowCollection)
	{
		workbook = sheet.workbook.workbook;
		worksheet = sheet;
		rows = rowCollection;
		linearFactor = new LinearFactor(1.0);
		scale = new SimpleRate(1.0);
	}

	public bool IsCompounded()
	{
		return scale is ScaleConverter;
	}

	public void SetCompounded(bool value)
	{
		// A fresh converter with factor 1.0 is created only when the kind actually changes.
		// Setting the current kind again keeps the existing instance.
		if (value)
		{
			if (scale is SimpleRate)
			{
				scale = new ScaleConverter(1.0);
			}
		}
		else if (scale is ScaleConverter)
		{
			scale = new SimpleRate(1.0);
		}
	}

	private void UpdateFactor()
	{
		// The factor is reset from DPI/1440 before each use, so a change in DPI is picked up on
		// the next call.
		linearFactor.SetTotal(UnitConverter3.GetDpi() / 1440.0);
	}

	public int GetValueAt(int rowIndex)
	{
		int styleIndex = rows.GetStyleIndex(rowIndex);
		if (styleIndex > -1)
		{
			UpdateFactor();
			return linearFactor.GetCountAt(Row.GetSpanIntAt(rows.matrix, styleIndex));
		}
		if (worksheet.IsZeroHeight())
		{
			return 0;
		}
		UpdateFactor();
		// Default-height rows return the sheet's pixel height directly, not a value scaled through
		// linearFactor.
		return worksheet.GetDefaultHeightPixels();
	}

	public double GetRateAt(int rowIndex)
	{
		int styleIndex = rows.GetStyleIndex(rowIndex);
		if (styleIndex > -1)
		{
			return scale.GetAverageAt(scale.GetCountAt(Row.GetSpanIntAt(rows.matrix, styleIndex)));
		}
		if (worksheet.IsZeroHeight())
		{
			return 0.0;
		}
		return scale.GetAverageAt(scale.GetCountAt(worksheet.GetDefaultHeight()));
	}

	public double GetYieldAt(int rowIndex)
	{
		int styleIndex = rows.GetStyleIndex(rowIndex);
		if (styleIndex > -1)
		{
			return scale.GetRateAt(scale.GetCountAt(Row.GetSpanIntAt(rows.matrix, styleIndex)));
		}
		if (worksheet.IsZeroHeight())
		{
			return 0.0;
		}
		return scale.GetRateAt(scale.GetCountAt(worksheet.GetDefaultHeight()));
	}

	public int GetRangeValue(int start, int end)
	{
		UpdateFactor();
		return SumRange(start, end, linearFactor);
	}

	public double GetRangeRate(int start, int end)
	{
		return scale.GetAverageAt(SumRange(start, end, scale));
	}

	public double GetRangeYield(int start, int end)
	{
		return scale.GetRateAt(SumRange(start, end, scale));
	}

	public void UpdateValues(int[] position)
	{
		UpdateFactor();
		Locate(position, linearFactor);
	}

	public void ConvertRates(int[] position)
	{
		// Distances are converted into scale units before Locate and back through GetMaxAt
		// afterwards.
		position[1] = scale.GetCountAt(position[1]);
		position[2] = scale.GetCountAt(position[2]);
		Locate(position, scale);
		position[1] = scale.GetMaxAt(position[1]);
		position[2] = scale.GetMaxAt(position[2]);
	}

	private int SumRange(int start, int end, ICounterSource source)
	{
		// Gap rows between stored entries count defaultSize each. With rows 0–9, default 20 and
		// one stored row 3 of size 30, the result is 3×20 + 30 + 6×20 = 210.
		int defaultSize = ((!worksheet.IsZeroHeight()) ? source.GetCountAt(worksheet.GetDefaultHeight()) : 0);
		int result = 0;
		IMatrixSource matrix = worksheet.GetRowMatrix();
		Cursor cursor = matrix.GetCursor(start, end, false);
		if (cursor != null)
		{
			int entry;
			int entryRow;
			while (true)
			{
				entry = cursor.Next();
				if (entry < 0)
				{
					break;
				}
				entryRow = matrix.GetIndexAt(entry);
				if (entryRow > start)
				{
					result += (entryRow - start) * defaultSize;
				}
				result += source.GetCountAt(Row.GetSpanIntAt(matrix, entry));
				// start advances past each stored row, so the tail after the loop counts only rows
				// not yet visited.
				start = entryRow + 1;
			}
		}
		if (start <= end)
		{
			result += (end - start + 1) * defaultSize;
		}
		return result;
	}

	/// <summary>
	/// position holds a row, an offset into it and a signed distance. On return it holds the target
	/// row, the offset from that row's top and the distance to its bottom. A negative distance
	/// moves backward, and everything else moves forward from offset plus distance.
	/// </summary>
	private void Locate(int[] position, ICounterSource source)
	{
		int row = position[0];
		if (position[2] < 0)
		{
			int remaining = -position[2] - position[1];
			// The target stays within the current row. For row 5, offset 15 and distance -10,
			// remaining is -5, and the recursive forward call lands at offset 5 of row 5.
			if (remaining <= 0)
			{
				position[2] = -remaining;
				position[1] = 0;
				Locate(position, source);
			}
			else
			{
				IMatrixSource matrix = worksheet.GetRowMatrix();
				row--;
				if (row < 0)
				{
					// Moving back past row 0 stops at the top, with offset 0.
					position[1] = 0;
					int firstEntry = matrix.FindFirst(0);
					if (firstEntry < 0)
					{
						position[2] = ((!worksheet.IsZeroHeight()) ? source.GetCountAt(worksheet.GetDefaultHeight()) : 0);
					}
					else
					{
						position[2] = source.GetCountAt(Row.GetSpanIntAt(matrix, firstEntry));
					}
				}
				else
				{
					int defaultSize = (worksheet.IsZeroHeight() ? 0 : source.GetCountAt(worksheet.GetDefaultHeight()));
					Cursor cursor = matrix.GetCursor(row, -1, true);
					if (cursor != null)
					{
						while (true)
						{
							int entry = cursor.Next();
							if (entry < 0)
							{
								break;
							}
							int entryRow = matrix.GetIndexAt(entry);
							if (entryRow < row && defaultSize > 0)
							{
								// The whole default-height rows to jump are computed by division.
								// Subtracting 1 keeps an exact multiple from overshooting into the
								// preceding row.
								int skippedRows = remaining - 1;
								skippedRows /= defaultSize;
								if (row - skippedRows > entryRow)
								{
									remaining -= skippedRows * defaultSize;
									position[0] = row - skippedRows;
									position[1] = defaultSize - remaining;
									position[2] = remaining;
									return;
								}
								remaining -= (row - entryRow) * defaultSize;
							}
							int size = source.GetCountAt(Row.GetSpanIntAt(matrix, entry));
							if (size >= remaining)
							{
								position[0] = entryRow;
								position[1] = size - remaining;
								position[2] = remaining;
								return;
							}
							remaining -= size;
							row = entryRow - 1;
						}
					}
					if (defaultSize == 0)
					{
						position[0] = row + 1;
						position[1] = 0;
						position[2] = defaultSize;
						return;
					}
					int rowsBack = remaining - 1;
					rowsBack /= defaultSize;
					if (row < rowsBack)
					{
						position[0] = 0;
						position[1] = 0;
						position[2] = defaultSize;
						return;
					}
					remaining -= rowsBack * defaultSize;
					position[0] = row - rowsBack;
					position[1] = defaultSize - remaining;
					position[2] = remaining;
				}
			}
		}
		else
		{
			int offset = position[1] + position[2];
			int defaultSize = (worksheet.IsZeroHeight() ? 0 : source.GetCountAt(worksheet.GetDefaultHeight()));
			IMatrixSource matrix = worksheet.GetRowMatrix();
			Cursor cursor = matrix.GetCursor(row, -1, false);
			if (cursor != null)
			{
				while (true)
				{
					int entry = cursor.Next();
					if (entry < 0)
					{
						break;
					}
					int entryRow = matrix.GetIndexAt(entry);
					if (entryRow > row && defaultSize > 0)
					{
						// For row 0, offset 0, distance 50, default 20 and the next stored row at
						// 10: skippedRows is 49/20 = 2, so the result is row 2, offset 10, and 10
						// left to the bottom.
						int skippedRows = offset - 1;
						skippedRows /= defaultSize;
						if (row + skippedRows < entryRow)
						{
							offset -= skippedRows * defaultSize;
							position[0] = row + skippedRows;
							position[1] = offset;
							position[2] = defaultSize - offset;
							return;
						}
						offset -= (entryRow - row) * defaultSize;
					}
					int size = source.GetCountAt(Row.GetSpanIntAt(matrix, entry));
					if (size >= offset)
					{
						position[0] = entryRow;
						position[1] = offset;
						position[2] = size - offset;
						return;
					}
					offset -= size;
					row = entryRow + 1;
				}
			}
			if (defaultSize == 0)
			{
				// With zero-height default rows no row can absorb the remainder, so the result is
				// the previous row (clamped at 0) with the leftover offset negated in slot 2.
				position[0] = ((row < 1) ? 0 : (row - 1));
				position[1] = offset;
				position[2] = -offset;
				return;
			}
			int rowsAhead = offset - 1;
			rowsAhead /= defaultSize;
			offset -= rowsAhead * defaultSize;
			position[0] = row + rowsAhead;
			position[1] = offset;
			position[2] = defaultSize - offset;
		}
	}
}
