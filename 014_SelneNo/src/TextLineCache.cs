/*
 * Groups text runs into layouts keyed by each label's index, growing a layout's padding, last
 * index, end and margin as runs arrive.
 */
using System.Collections.Generic;

[Tag]
internal sealed class TextLineCache
{
	private int cellWidth;

	private readonly Dictionary<int, StringLayout> cells = new Dictionary<int, StringLayout>();

	public TextLineCache(int cellWidth)
	{
		this.cellWidth = cellWidth;
	}

	public int GetEntryCount()
	{
		return cells.Count;
	}

	/// <summary>
	/// Uses the cell's first run, not the given label: italic scales by 1.3 and bold italic by
	/// 1.365, so 100 max rows over 10 characters in italic gives -(int)(10 * 0.3) = -3; otherwise
	/// the result is 0.
	/// </summary>
	public int GetItalicAdjustment(TextLabel text)
	{
		int result = 0;
		if (cells.ContainsKey(text.GetIndex()))
		{
			float num = 1f;
			TextLabel first = cells[text.GetIndex()].GetTokens()[0];
			if (first.GetFont().Italic)
			{
				num *= 1.3f;
				if (first.GetFont().Bold)
				{
					num *= 1.05f;
				}
			}
			if ((double)num > 1.0 && first.GetText().Length > 0)
			{
				result -= (int)((float)first.GetMaxRows() / (float)first.GetText().Length * (num - 1f));
			}
		}
		return result;
	}

	public StringLayout GetEntry(int cellId)
	{
		return cells[cellId];
	}

	public void RemoveEntry(int cellId)
	{
		cells.Remove(cellId);
	}

	public void AddRun(TextLabel text, bool newCell)
	{
		int num = text.GetIndex();
		// flag marks a new or empty cell, whose first run sets padding, last index and end
		// outright instead of taking maxima.
		bool flag = !cells.ContainsKey(num) || cells[num].GetTokens().Count <= 0;
		if (!cells.ContainsKey(num))
		{
			cells.Add(num, new StringLayout(num, text.GetAlignment(), cellWidth));
		}
		else if (!newCell && !flag)
		{
			List<TextLabel> list = cells[num].GetTokens();
			TextLabel previous = list[list.Count - 1];
			text.SetOffsetX(text.GetOffsetX() + previous.GetLineSpacing());
			text.SetOffsetY(text.GetOffsetY() + previous.GetLineSpacing());
		}
		int num2 = text.GetBufferSize();
		int num3 = text.GetRowCount();
		if (num2 > num3)
		{
			num2 = num3;
			text.SetBufferSize(num3);
		}
		int num4 = text.GetEffectiveFontSize();
		if (flag || cells[num].GetPadding() < num4)
		{
			cells[num].SetPadding(num4);
		}
		// Whitespace-only runs that do not start a cell still add padding and margin but leave
		// last index and end alone.
		bool flag2 = string.IsNullOrEmpty(text.GetText().Trim()) && !newCell;
		if (!flag2 && (flag || cells[num].GetLastIndex() < num2))
		{
			cells[num].SetLastIndex(num2);
		}
		if (!flag2 && (flag || cells[num].GetEnd() < num3))
		{
			cells[num].SetEnd(num3);
		}
		StringLayout layout = cells[num];
		layout.SetMargin(layout.GetMargin() + (int)System.Math.Round(text.GetWeight() + text.GetOffsetX()));
		cells[num].GetTokens().Add(text);
	}
}
