/*
 * Sets a default value and per-row values for a grid, choosing among a mixed value, a level-0
 * value and a level-1 value. Without a config spec, they come from the levels of each channel's
 * first cell. With a spec, 't' tokens select rows and two keywords apply the mixed or a
 * level-based value to the selected rows, or to the default when no selection is pending. A final
 * pass checks each row against its channels' common level.
 */
using System;

internal sealed class SelectionSpecParser : SelectionGrid, ISelectionSpec
{
	public SelectionSpecParser(int rowCount, int columnCount, byte kind, ValueGrid values, ConfigSource config)
		: base(rowCount, columnCount, kind)
	{
		string spec = config.GetProperty(StringTable.Get(1247424303));
		if (spec == null)
		{
			// With fewer than three columns and no spec, only the default is set, to the mixed
			// value.
			if (columnCount < 3)
			{
				SetDefault(StringTable.Get(1247103498));
				return;
			}
			if (config.IsSet(StringTable.Get(1247424629)))
			{
				SetDefault(StringTable.Get(1247530952));
				return;
			}
			// Uses the grid-wide first cells of channels 0 to 2: levels 0,0,0 give the level-0
			// value, 1,1,1 or 2,2,2 give the level-1 value, and 0,1,0 gives the mixed value.
			int[] defaultLevels = new int[columns];
			for (int i = 0; i < 3; i++)
			{
				GridCell[][] cells = (GridCell[][])values.GetValue(i);
				defaultLevels[i] = cells[0][0].GetLevel();
			}
			bool defaultMixed = false;
			for (int i = 1; i < 3; i++)
			{
				if (defaultLevels[i] != defaultLevels[0])
				{
					defaultMixed = true;
				}
			}
			if (defaultMixed)
			{
				SetDefault(StringTable.Get(1247103498));
			}
			else
			{
				GridCell[][] cells = (GridCell[][])values.GetValue(0);
				if (cells[0][0].GetLevel() == 0)
				{
					SetDefault(StringTable.Get(1247530950));
				}
				else
				{
					SetDefault(StringTable.Get(1247530952));
				}
			}
			for (int row = 0; row < rowCount; row++)
			{
				SetFormulaFromLevels(row, values);
			}
			return;
		}

		Tokenizer tokenizer = new Tokenizer(spec);
		// State 2 means a row selection from a 't' token is waiting for a keyword. State 0 means
		// none is waiting, so the next keyword sets the default.
		byte state = 0;
		bool[] selection = null;
		while (tokenizer.HasMoreTokens())
		{
			string token = tokenizer.NextToken();
			char first = token[0];
			if (first == 'c')
			{
				throw new ArgumentException(StringTable.Get(1247530894));
			}
			if (first == 't')
			{
				selection = CellGrid2.ParseSelection(token, rows);
				if (state == 1)
				{
					state = 3;
					continue;
				}
				state = 2;
				continue;
			}
			if (token.Equals(StringTable.Get(1247160370)))
			{
				if (state == 0)
				{
					SetDefault(StringTable.Get(1247103498));
				}
				else if (state == 2)
				{
					for (int i = selection.Length - 1; i >= 0; i--)
					{
						if (selection[i])
						{
							SetFormula(i, StringTable.Get(1247103498));
						}
					}
				}
			}
			else if (token.Equals(StringTable.Get(1246911145)))
			{
				if (columnCount < 3)
				{
					throw new ArgumentException(StringTable.Get(1247530818));
				}
				if (state == 0)
				{
					SetDefault(StringTable.Get(1247530952));
				}
				else if (state == 2)
				{
					for (int i = selection.Length - 1; i >= 0; i--)
					{
						if (selection[i])
						{
							// Here rows with a common level of 2 get the level-0 value, and rows
							// with mixed channels make GetUniformLevel throw.
							if (GetUniformLevel(i, values) == 1)
							{
								SetFormula(i, StringTable.Get(1247530952));
							}
							else
							{
								SetFormula(i, StringTable.Get(1247530950));
							}
						}
					}
				}
			}
			else
			{
				throw new ArgumentException(StringTable.Get(1247530741) + spec);
			}
			// Each keyword uses up at most one selection, and a trailing 't' token with no keyword
			// after it has no effect.
			state = 0;
			selection = null;
		}

		// If no keyword set a default, the default becomes the mixed value and rows without a
		// value get one from their levels.
		if (GetDefault() == null)
		{
			SetDefault(StringTable.Get(1247103498));
			for (int row = 0; row < rowCount; row++)
			{
				if (!HasFormula(row))
				{
					SetFormulaFromLevels(row, values);
				}
			}
		}

		// Rows with the mixed value are not checked. A level-1 value on a level-0 row, or a
		// level-0 value on a level-1 row, is swapped for the matching value, unless HasFormula is
		// true for that row, in which case it throws. Any other common level throws.
		for (int row = rowCount - 1; row >= 0; row--)
		{
			string value = (string)GetFormula(row);
			if (value.Equals(StringTable.Get(1247103498)))
			{
				continue;
			}
			if (value.Equals(StringTable.Get(1247530952)))
			{
				switch (GetUniformLevel(row, values))
				{
					case 1:
						continue;
					case 0:
						if (HasFormula(row))
						{
							throw new ArgumentException(StringTable.Get(1247530686) + row.ToString());
						}
						SetFormula(row, StringTable.Get(1247530950));
						continue;
					default:
						throw new ArgumentException(StringTable.Get(1247530632));
				}
			}
			int level = GetUniformLevel(row, values);
			if (level != 0)
			{
				if (level == 1)
				{
					if (HasFormula(row))
					{
						throw new ArgumentException(StringTable.Get(1247530577) + row.ToString());
					}
					SetFormula(row, StringTable.Get(1247530952));
				}
				else
				{
					throw new ArgumentException(StringTable.Get(1247530632));
				}
			}
		}
	}

	/// <summary>
	/// Sets the row's value from the levels of the first cell of its first three channels, or of
	/// all channels when there are fewer: the mixed value when they differ, otherwise the level-0
	/// value for level 0 and the level-1 value for any other level.
	/// </summary>
	private void SetFormulaFromLevels(int row, ValueGrid values)
	{
		// With a single channel the comparison loop does not run, so the row never gets the mixed
		// value.
		int[] levels = new int[columns];
		for (int i = 0; i < Math.Min(3, columns); i++)
		{
			GridCell[][] cells = (GridCell[][])values.GetNamedValue(row, i);
			levels[i] = cells[0][0].GetLevel();
		}
		bool mixed = false;
		for (int i = 1; i < Math.Min(3, columns); i++)
		{
			if (levels[i] != levels[0])
			{
				mixed = true;
			}
		}
		if (mixed)
		{
			SetFormula(row, StringTable.Get(1247103498));
		}
		else
		{
			GridCell[][] cells = (GridCell[][])values.GetNamedValue(row, 0);
			if (cells[0][0].GetLevel() == 0)
			{
				SetFormula(row, StringTable.Get(1247530950));
			}
			else
			{
				SetFormula(row, StringTable.Get(1247530952));
			}
		}
	}

	/// <summary>
	/// Returns the level shared by the first cell of every channel in the row, or in the grid-wide
	/// values when row is -1. It throws if any level differs: 1,1,1 returns 1, while 1,0,1 throws.
	/// </summary>
	private int GetUniformLevel(int row, ValueGrid values)
	{
		int[] levels = new int[columns];
		for (int i = 0; i < columns; i++)
		{
			GridCell[][] cells;
			if (row == -1)
			{
				cells = (GridCell[][])values.GetValue(i);
			}
			else
			{
				cells = (GridCell[][])values.GetNamedValue(row, i);
			}
			levels[i] = cells[0][0].GetLevel();
		}
		bool mixed = false;
		for (int i = 1; i < columns; i++)
		{
			if (levels[i] != levels[0])
			{
				mixed = true;
			}
		}
		if (mixed)
		{
			throw new ArgumentException(StringTable.Get(1247530531));
		}
		return levels[0];
	}
}
