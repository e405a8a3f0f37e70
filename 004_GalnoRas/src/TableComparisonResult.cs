/*
 * Wraps a compared table held as a jagged grid of word blocks in TableWords, and exposes it as row
 * and column lists, a text key, sizes and a layout. Rows and Columns build new lists from
 * TableWords on every read; the lists hold the same blocks. Size changes add one offset to all
 * four style measures of every cell. The text key and the derived layout are computed on first use
 * and cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Pdf.Styles;
using GalnoRas.Comparison.Result;

internal sealed class TableComparisonResult : IMatrixHolder, ChangeElement
{
	private List<List<IMetadataBlock>> listWords1;

	private List<List<IMetadataBlock>> listWords;

	private string stringRepresentation;

	private ShapeStyleBase layout;

	private ComparisonStateBase styleChangeInfo;

	private int changePosition;

	private StyleChangeInfo[] wordsChanged;

	private string caption;

	private List<string> tags;

	private ChangeType changeType;

	/// <summary>
	/// Sets a default table style and an empty style-change array, so GetFormatting and
	/// GetStyleChanges are non-null from the start.
	/// </summary>
	internal TableComparisonResult()
	{
		this.SetFormatting(new ComparisonTableStyle());
		this.SetStyleChanges(new StyleChangeInfo[0]);
	}

	public IMetadataBlock[][] TableWords { get; set; }

	public ComparisonStateBase GetFormatting()
	{
		return this.styleChangeInfo;
	}

	public void SetFormatting(ComparisonStateBase value)
	{
		this.styleChangeInfo = value;
	}

	private List<List<IMetadataBlock>> GetListWords()
	{
		List<List<IMetadataBlock>> list = new List<List<IMetadataBlock>>();
		for (int i = 0; i < this.TableWords.Length; i++)
		{
			list.Add(new List<IMetadataBlock>());
			// Every outer list i takes as many entries as TableWords[0] has, so the grid is read
			// as rectangular. A shorter inner array throws IndexOutOfRangeException, and extra
			// entries in a longer one are dropped.
			for (int j = 0; j < this.TableWords[0].Length; j++)
			{
				list[i].Add(this.TableWords[i][j]);
			}
		}
		return list;
	}

	private List<List<IMetadataBlock>> GetListWordsSwap()
	{
		List<List<IMetadataBlock>> list = new List<List<IMetadataBlock>>();
		// Transposes the grid: list i collects entry i of each inner array. For example, 2 inner
		// arrays of 3 blocks give 3 lists of 2.
		for (int i = 0; i < this.TableWords[0].Length; i++)
		{
			list.Add(new List<IMetadataBlock>());
			for (int j = 0; j < this.TableWords.Length; j++)
			{
				list[i].Add(this.TableWords[j][i]);
			}
		}
		return list;
	}

	private string GetTableText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		this.listWords = this.GetListWordsSwap();
		foreach (List<IMetadataBlock> list2 in this.listWords)
		{
			// Each column adds a space, and each block adds another space before its Description.
			// For columns [a, b] and [c] the result is "  a b  c", with any bell characters turned
			// into spaces.
			stringBuilder.Append(' ');
			StringBuilder stringBuilder2 = new StringBuilder();
			foreach (IMetadataBlock word in list2)
			{
				stringBuilder2.Append(' ');
				stringBuilder2.Append(word.Description);
			}
			string value = stringBuilder2.ToString().Replace('\a', ' ');
			stringBuilder.Append(value);
		}
		return stringBuilder.ToString().Replace('\a', ' ');
	}

	public List<List<IMetadataBlock>> Rows
	{
		get
		{
			this.listWords1 = this.GetListWords();
			return this.listWords1;
		}
	}

	public List<List<IMetadataBlock>> Columns
	{
		get
		{
			this.listWords = this.GetListWordsSwap();
			return this.listWords;
		}
	}

	public int RowCount
	{
		get
		{
			return this.TableWords[0].Length;
		}
	}

	public int ColumnCount
	{
		get
		{
			return this.TableWords.Length;
		}
	}

	public double ColumnWidth
	{
		get
		{
			// The reference width comes from TableWords[0][RowCount - 1], the last block of the
			// first inner array.
			return this.TableWords[0][this.RowCount - 1].Layout.FillColor.Width;
		}
		set
		{
			// The difference from the reference width is added to every cell. For example, a
			// reference width of 50 and a value of 80 give an offset of 30, which turns a cell of
			// width 40 into 70 and keeps the width gaps between cells.
			double offset = value - this.TableWords[0][this.RowCount - 1].Layout.FillColor.Width;
			foreach (List<IMetadataBlock> list in this.Rows)
			{
				foreach (IMetadataBlock word in list)
				{
					IMeasurable2 fillColor = word.Layout.FillColor;
					fillColor.SetWidth(fillColor.Width + offset);
					IMeasurable2 lineColor = word.Layout.LineColor;
					lineColor.SetWidth(lineColor.Width + offset);
					IMeasurable2 textColor = word.Layout.TextColor;
					textColor.SetWidth(textColor.Width + offset);
					IMeasurable2 shadowColor = word.Layout.ShadowColor;
					shadowColor.SetWidth(shadowColor.Width + offset);
				}
			}
		}
	}

	public double Height
	{
		get
		{
			return this.TableWords[0][this.RowCount - 1].Layout.FillColor.Height;
		}
	}

	public void SetHeight(double value)
	{
		// Uses the same offset scheme as ColumnWidth, taking the reference height from the same
		// cell.
		double offset = value - this.TableWords[0][this.RowCount - 1].Layout.FillColor.Height;
		foreach (List<IMetadataBlock> list in this.Rows)
		{
			foreach (IMetadataBlock word in list)
			{
				IMeasurable2 fillColor = word.Layout.FillColor;
				fillColor.SetHeight(fillColor.Height + offset);
				IMeasurable2 lineColor = word.Layout.LineColor;
				lineColor.SetHeight(lineColor.Height + offset);
				IMeasurable2 textColor = word.Layout.TextColor;
				textColor.SetHeight(textColor.Height + offset);
				IMeasurable2 shadowColor = word.Layout.ShadowColor;
				shadowColor.SetHeight(shadowColor.Height + offset);
			}
		}
	}

	public string Key()
	{
		// Once built, the key is reused, so later edits to TableWords do not change it.
		if (this.stringRepresentation == null)
		{
			this.stringRepresentation = this.GetTableText();
		}
		return this.stringRepresentation;
	}

	public double[] Weights
	{
		get
		{
			double[] array = new double[this.Rows.Count];
			for (int i = 0; i < this.Rows.Count; i++)
			{
				// Reads the Opacity of the first block in each list from Rows.
				array[i] = this.Rows[i][0].Layout.Opacity;
			}
			return array;
		}
	}

	public double[] GetAllColumnsXCoodinates()
	{
		double[] array = new double[this.Columns.Count];
		for (int i = 0; i < this.Columns.Count; i++)
		{
			// Reads the Thickness of the first block in each transposed column.
			array[i] = this.Columns[i][0].Layout.Thickness;
		}
		return array;
	}

	public int GetDepth()
	{
		return this.changePosition;
	}

	public void SetDepth(int value)
	{
		this.changePosition = value;
	}

	public StyleChangeInfo[] GetStyleChanges()
	{
		return this.wordsChanged;
	}

	public void SetStyleChanges(StyleChangeInfo[] value)
	{
		this.wordsChanged = value;
	}

	public string GetCaption()
	{
		return this.caption;
	}

	public void SetCaption(string value)
	{
		this.caption = value;
	}

	public List<string> GetTags()
	{
		return this.tags;
	}

	public void SetTags(List<string> value)
	{
		this.tags = value;
	}

	public string GetElementKind()
	{
		return "Table";
	}

	public ChangeType GetChangeType()
	{
		return this.changeType;
	}

	public void SetChangeType(ChangeType value)
	{
		this.changeType = value;
	}

	public ShapeStyleBase Layout
	{
		get
		{
			if (this.layout == null)
			{
				// Built from four corner cells: the last block of the first list, the first block
				// of the last list, the last block of the last list, and the first block of the
				// first list. It is kept until SetLayout replaces it.
				this.layout = new Quad(this.Rows[0][this.RowCount - 1].Layout.FillColor, this.Rows[this.ColumnCount - 1][0].Layout.ShadowColor, this.Rows[this.ColumnCount - 1][this.RowCount - 1].Layout.TextColor, this.Rows[0][0].Layout.LineColor, false);
			}
			return this.layout;
		}
	}

	public void SetLayout(ShapeStyleBase value)
	{
		this.layout = value;
	}
}
