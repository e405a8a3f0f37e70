/*
 * Keeps a list of GridPicture wrappers in step with a native EntryCollection of pictures for one
 * worksheet. Each Add appends to entries first, then wraps entries[num] and appends it to
 * InnerList, so a wrapper's InnerList position equals its entry's index. The returned index, the
 * indexers, RemoveAt and Remove all depend on that match. Overloads given only an upper-left cell
 * also grow that row and column to fit the image and repaint the grid.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Timers;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPictureCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EntryCollection entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;

	internal GridPictureCollection(Worksheet worksheet, EntryCollection entries)
	{
		this.entries = entries;
		this.worksheet = worksheet;
		for (int i = 0; i < entries.Count; i++)
		{
			base.InnerList.Add(new GridPicture(this.entries[i]));
		}
	}

	public int Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, Stream stream)
	{
		int num = entries.AppendStream(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, stream);
		base.InnerList.Add(new GridPicture(entries[num]));
		return num;
	}

	public int Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, string fileName)
	{
		int num = entries.AppendFile(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, fileName);
		base.InnerList.Add(new GridPicture(entries[num]));
		return num;
	}

	public int Add(int upperLeftRow, int upperLeftColumn, Stream stream)
	{
		int num = entries.AppendStream(upperLeftRow, upperLeftColumn, stream);
		base.InnerList.Add(new GridPicture(entries[num]));
		EnlargeCellForImage(upperLeftRow, upperLeftColumn, Image.FromStream(stream));
		worksheet.GridDesktop.Invalidate();
		return num;
	}

	public int Add(int upperLeftRow, int upperLeftColumn, string fileName)
	{
		int num = entries.AppendFile(upperLeftRow, upperLeftColumn, fileName);
		base.InnerList.Add(new GridPicture(entries[num]));
		using (Image image = Image.FromFile(fileName))
		{
			EnlargeCellForImage(upperLeftRow, upperLeftColumn, image);
		}
		worksheet.GridDesktop.Invalidate();
		return num;
	}

	/// <summary>
	/// Raises the row height and column width to at least the image's pixel size and never shrinks
	/// them. For example, a 200x50 image in a 20-high row and a 300-wide column sets the row to 50
	/// and leaves the column as it is. A null image changes nothing.
	/// </summary>
	private void EnlargeCellForImage(int row, int col, Image image)
	{
		int width = 0;
		int height = 0;
		if (image != null)
		{
			GridPicture.GetPixelSize(image, out width, out height);
		}
		if (image == null)
		{
			return;
		}
		if (height > worksheet.Rows[row].Height)
		{
			worksheet.Rows[row].Height = height;
		}
		if (width > worksheet.Columns[col].Width)
		{
			worksheet.Columns[col].Width = width;
		}
	}

	/// <summary>
	/// Passes the scales to AppendFile and repaints the grid, but leaves row and column sizes as
	/// they are.
	/// </summary>
	public int Add(int upperLeftRow, int upperLeftColumn, string fileName, int widthScale, int heightScale)
	{
		int num = entries.AppendFile(upperLeftRow, upperLeftColumn, fileName, widthScale, heightScale);
		base.InnerList.Add(new GridPicture(entries[num]));
		worksheet.GridDesktop.Invalidate();
		return num;
	}

	public new GridPicture this[int index]
	{
		get
		{
			object obj = base.InnerList[index];
			if (obj != null)
			{
				return (GridPicture)obj;
			}
			return null;
		}
	}

	/// <summary>
	/// Builds a new list on each call holding the pictures whose entry has albc() equal to row and
	/// albe() equal to col. The list is empty when none match.
	/// </summary>
	public ArrayList this[int row, int col]
	{
		get
		{
			ArrayList arrayList = new ArrayList();
			int count = entries.Count;
			for (int i = 0; i < count; i++)
			{
				if (entries[i].albc() == row && entries[i].albe() == col)
				{
					arrayList.Add((GridPicture)base.InnerList[i]);
				}
			}
			return arrayList;
		}
	}

	public new void RemoveAt(int index)
	{
		entries.ReleaseAt(index);
		base.InnerList.RemoveAt(index);
	}

	public new void Clear()
	{
		entries.ClearAll();
		base.InnerList.Clear();
	}

	public void Add(string cellName, string fileName)
	{
		worksheet.ParseCellName(cellName, out var row, out var col);
		Add(row, col, fileName);
	}

	public void Add(int row, int col, Image image)
	{
		int num = entries.AppendStream(row, col, GridPicture.ToStream(image, ImageFormat.Png));
		base.InnerList.Add(new GridPicture(entries[num]));
		EnlargeCellForImage(row, col, image);
		worksheet.GridDesktop.Invalidate();
	}

	/// <summary>
	/// Grows the sheet's column and row counts rather than cell sizes, summing widths from col
	/// until the total exceeds the image width. For example, a 150-pixel image at col 2 with
	/// 64-pixel columns sums 64, 128, then 192 and stops at col 4, so ExpandColumns(4) is called.
	/// Rows are handled the same way.
	/// </summary>
	internal void AddImageAndFitCells(int row, int col, Image image)
	{
		int num = entries.AppendStream(row, col, GridPicture.ToStream(image, ImageFormat.Png));
		base.InnerList.Add(new GridPicture(entries[num]));
		int width = 0;
		int height = 0;
		if (image != null)
		{
			GridPicture.GetPixelSize(image, out width, out height);
		}
		int num2 = 0;
		int num3 = 0;
		int num4 = col;
		int num5 = row;
		while (true)
		{
			num2 += worksheet.GetColumnWidth(num4);
			if (num2 > width)
			{
				break;
			}
			num4++;
		}
		while (true)
		{
			num3 += worksheet.GetRowHeight(num5);
			if (num3 > height)
			{
				break;
			}
			num5++;
		}
		worksheet.ExpandColumns(num4);
		worksheet.ExpandRows(num5);
	}

	public virtual void Remove(int row, int col)
	{
		int count = entries.Count;
		// Walking backwards means each removal shifts only indexes that were already checked, so
		// no match is skipped.
		for (int i = count - 1; i >= 0; i--)
		{
			if (entries[i].albc() == row && entries[i].albe() == col)
			{
				entries.ReleaseAt(i);
				base.InnerList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Wraps only the entries beyond InnerList.Count and leaves existing wrappers alone. Nothing is
	/// added when InnerList is at least as long as entries.
	/// </summary>
	internal void SyncWithNative()
	{
		if (base.InnerList.Count != entries.Count)
		{
			for (int i = base.InnerList.Count; i < entries.Count; i++)
			{
				base.InnerList.Add(new GridPicture(entries[i]));
			}
		}
	}
}
