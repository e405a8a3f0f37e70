/// <summary>
/// Parses a configuration string into lists of first and second values and stores them as the
/// default, per row, per column or per cell. Both lists start as [65535], which stays when there is
/// no configuration value. A 't' token selects rows and a 'c' token selects columns; the digit
/// pairs that follow, checked through BitHelper2.Log2, fill that target, or the default if neither
/// came first. The next non-digit token starts a new group. A lookup indexes with level minus
/// offset and falls back to the last entry: with lists [8, 16], level 3 and offset 1, the result is
/// 16.
/// </summary>
internal sealed class PageRangeParser : CellGrid2
{
	private ValueGrid valueGrid;

	public PageRangeParser(int rowCount, int columnCount, byte flags, ValueGrid values) : base(rowCount, columnCount, flags)
	{
		this.valueGrid = values;
	}

	public PageRangeParser(int rowCount, int columnCount, byte flags, ITabCollection tabs, ValueGrid values, ConfigSource config) : base(rowCount, columnCount, flags)
	{
		this.valueGrid = values;
		bool reuseToken = false;
		string dpi = config.GetValue(StringTable.Get(1247539732));
		System.Collections.Generic.List<int>[] sizes = new System.Collections.Generic.List<int>[2];
		sizes[0] = new System.Collections.Generic.List<int>(10);
		sizes[0].Add(65535);
		sizes[1] = new System.Collections.Generic.List<int>(10);
		sizes[1].Add(65535);
		this.SetDefault(sizes);
		if (dpi == null)
		{
			return;
		}
		ByteConverter.Tokenizer tokenizer = new ByteConverter.Tokenizer(dpi);
		byte target = 0;
		bool[] rowMask = null;
		bool[] columnMask = null;
		bool finished = false;
		string token = null;
		while ((tokenizer.HasMoreTokens() | reuseToken) && !finished)
		{
			sizes = new System.Collections.Generic.List<int>[2];
			if (!reuseToken)
			{
				token = tokenizer.NextToken();
			}
			reuseToken = false;
			char c = token[0];
			if (c == 't')
			{
				rowMask = CellGrid2.ParseSelection(token, rows);
				if (target == 1)
				{
					target = 3;
					continue;
				}
				target = 2;
				continue;
			}
			if (c == 'c')
			{
				columnMask = CellGrid2.ParseSelection(token, columns);
				if (target == 2 || target == 3)
				{
					target = 3;
					continue;
				}
				target = 1;
				continue;
			}
			if (!char.IsDigit(token[0]))
			{
				throw new System.ArgumentException(StringTable.Get(1247420471) + token);
			}
			sizes[0] = new System.Collections.Generic.List<int>(10);
			sizes[1] = new System.Collections.Generic.List<int>(10);
			bool hasMore;
			do
			{
				int width;
				int height;
				try
				{
					width = int.Parse(token);
					try
					{
						token = tokenizer.NextToken();
					}
					catch (System.ArgumentOutOfRangeException innerException)
					{
						throw new System.ArgumentException(StringTable.Get(1247539714), innerException);
					}
					height = int.Parse(token);
					if (width != 1 << BitHelper2.Log2(width) || height != 1 << BitHelper2.Log2(height))
					{
						throw new System.ArgumentException(StringTable.Get(1247539656));
					}
				}
				catch (System.FormatException innerException2)
				{
					throw new System.ArgumentException(StringTable.Get(1247539610) + token + StringTable.Get(1247539582), innerException2);
				}
				sizes[0].Add(width);
				sizes[1].Add(height);
				hasMore = tokenizer.HasMoreTokens();
				if (hasMore)
				{
					token = tokenizer.NextToken();
				}
			}
			while (hasMore && char.IsDigit(token[0]));
			if (target == 0)
			{
				this.SetDefault(sizes);
			}
			else if (target == 2)
			{
				for (int i = rowMask.Length - 1; i >= 0; i--)
				{
					if (rowMask[i])
					{
						this.SetFormula(i, sizes);
					}
				}
			}
			else if (target == 1)
			{
				for (int j = columnMask.Length - 1; j >= 0; j--)
				{
					if (columnMask[j])
					{
						this.SetValue(j, sizes);
					}
				}
			}
			else
			{
				for (int k = rowMask.Length - 1; k >= 0; k--)
				{
					for (int l = columnMask.Length - 1; l >= 0; l--)
					{
						if (rowMask[k] && columnMask[l])
						{
							this.SetNamedValue(k, l, sizes);
						}
					}
				}
			}
			if (hasMore)
			{
				reuseToken = true;
				target = 0;
				rowMask = null;
				columnMask = null;
			}
			else
			{
				finished = true;
			}
		}
	}

	public int GetFirstValue(int row, int column, int offset)
	{
		System.Collections.Generic.List<int>[] sizes = null;
		bool hasRow = row != -1;
		bool hasColumn = column != -1;
		int level;
		if (hasRow && hasColumn)
		{
			level = (int)this.valueGrid.GetNamedValue(row, column);
			sizes = (System.Collections.Generic.List<int>[])this.GetNamedValue(row, column);
		}
		else if (hasRow && !hasColumn)
		{
			level = (int)this.valueGrid.GetFormula(row);
			sizes = (System.Collections.Generic.List<int>[])this.GetFormula(row);
		}
		else if (!hasRow && hasColumn)
		{
			level = (int)this.valueGrid.GetValue(column);
			sizes = (System.Collections.Generic.List<int>[])this.GetValue(column);
		}
		else
		{
			level = (int)this.valueGrid.GetDefault();
			sizes = (System.Collections.Generic.List<int>[])this.GetDefault();
		}
		int index = level - offset;
		if (sizes[0].Count > index)
		{
			return sizes[0][index];
		}
		return sizes[0][sizes[0].Count - 1];
	}

	public int GetSecondValue(int row, int column, int offset)
	{
		System.Collections.Generic.List<int>[] sizes = null;
		bool hasRow = row != -1;
		bool hasColumn = column != -1;
		int level;
		if (hasRow && hasColumn)
		{
			level = (int)this.valueGrid.GetNamedValue(row, column);
			sizes = (System.Collections.Generic.List<int>[])this.GetNamedValue(row, column);
		}
		else if (hasRow && !hasColumn)
		{
			level = (int)this.valueGrid.GetFormula(row);
			sizes = (System.Collections.Generic.List<int>[])this.GetFormula(row);
		}
		else if (!hasRow && hasColumn)
		{
			level = (int)this.valueGrid.GetValue(column);
			sizes = (System.Collections.Generic.List<int>[])this.GetValue(column);
		}
		else
		{
			level = (int)this.valueGrid.GetDefault();
			sizes = (System.Collections.Generic.List<int>[])this.GetDefault();
		}
		int index = level - offset;
		if (sizes[1].Count > index)
		{
			return sizes[1][index];
		}
		return sizes[1][sizes[1].Count - 1];
	}
}
