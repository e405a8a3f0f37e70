/*
 * Keeps a list of GridPicture wrappers in step with a worksheet's PictureStore, so that position i
 * in the list wraps entry i of the store. Each add goes to the store first and then appends a
 * wrapper for the index the store returns. Removals and clears act on both lists at the same
 * index. Single-cell adds from a file, stream or Image also grow the anchor row and column to the
 * image's pixel size and repaint the grid. The corner-range and scaled adds leave cell sizes
 * alone.
 */
using System;
using System.Collections;
using System.Diagnostics;


using System.Drawing.Imaging;

using System.IO;


using System.Drawing;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPictureCollection : CollectionBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PictureStore pictureStore;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet worksheet;

		/// <summary>
		/// Wraps each picture already in the store, in store order, so the two lists start aligned.
		/// </summary>
		internal GridPictureCollection(Worksheet sheet, PictureStore store)
		{
			pictureStore = store;
			worksheet = sheet;
			for (int i = 0; i < store.Count; i++)
			{
				InnerList.Add(new GridPicture(pictureStore[i]));
			}
		}

		/// <summary>
		/// Places the picture over a corner range; cell sizes are not changed and the grid is not
		/// repainted here.
		/// </summary>
		public int Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, Stream stream)
		{
			int num = pictureStore.Add(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, stream);
			InnerList.Add(new GridPicture(pictureStore[num]));
			return num;
		}

		public int Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, string fileName)
		{
			int num = pictureStore.Add(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, fileName);
			InnerList.Add(new GridPicture(pictureStore[num]));
			return num;
		}

		/// <summary>
		/// Single-cell add: the row and column only grow to fit the image, as FitCellToImage does,
		/// and then the grid is repainted.
		/// </summary>
		public int Add(int upperLeftRow, int upperLeftColumn, Stream stream)
		{
			int num = pictureStore.Add(upperLeftRow, upperLeftColumn, stream);
			InnerList.Add(new GridPicture(pictureStore[num]));
			FitCellToImage(upperLeftRow, upperLeftColumn, Image.FromStream(stream));
			worksheet.GridDesktop.Invalidate();
			return num;
		}

		public int Add(int upperLeftRow, int upperLeftColumn, string fileName)
		{
			int num = pictureStore.Add(upperLeftRow, upperLeftColumn, fileName);
			InnerList.Add(new GridPicture(pictureStore[num]));
			// The image is opened only to measure it and is disposed right after the fit.
			using (Image image = Image.FromFile(fileName))
			{
				FitCellToImage(upperLeftRow, upperLeftColumn, image);
			}
			worksheet.GridDesktop.Invalidate();
			return num;
		}

		/// <summary>
		/// Grows the row height and column width to at least the image's pixel size and never
		/// shrinks them. For a 200 x 100 image in a row 20 high, the row becomes 100 high. A null
		/// image changes nothing.
		/// </summary>
		private void FitCellToImage(int row, int column, Image image)
		{
			int num = 0;
			int num2 = 0;
			if (image != null)
			{
				GridPicture.ComputePixelSize(image, out num, out num2);
			}
			if (image != null)
			{
				if (num2 > worksheet.Rows[row].Height)
				{
					worksheet.Rows[row].Height = num2;
				}
				if (num > worksheet.Columns[column].Width)
				{
					worksheet.Columns[column].Width = num;
				}
			}
		}

		/// <summary>
		/// Scaled add: cells are not resized; only the grid is repainted.
		/// </summary>
		public int Add(int upperLeftRow, int upperLeftColumn, string fileName, int widthScale, int heightScale)
		{
			int num = pictureStore.Add(upperLeftRow, upperLeftColumn, fileName, widthScale, heightScale);
			InnerList.Add(new GridPicture(pictureStore[num]));
			worksheet.GridDesktop.Invalidate();
			return num;
		}

		public GridPicture this[int index]
		{
			get
			{
				object obj = InnerList[index];
				if (obj != null)
				{
					return (GridPicture)obj;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns a new list of every picture whose upper-left cell is (row, col), or an empty
		/// list if there is none. It scans the store and takes the wrapper at the same index, which
		/// relies on the two lists staying aligned.
		/// </summary>
		public ArrayList this[int row, int col]
		{
			get
			{
				ArrayList arrayList = new ArrayList();
				int num = pictureStore.Count;
				for (int i = 0; i < num; i++)
				{
					if (pictureStore[i].GetUpperLeftRow() == row && pictureStore[i].GetUpperLeftColumn() == col)
					{
						arrayList.Add((GridPicture)InnerList[i]);
					}
				}
				return arrayList;
			}
		}

		public void RemoveAt(int index)
		{
			pictureStore.RemoveAt(index);
			InnerList.RemoveAt(index);
		}

		/// <summary>
		/// Declared with new, so it runs only when called through this type; a call through a
		/// CollectionBase reference runs the base Clear, which empties only the wrapper list.
		/// </summary>
		public new void Clear()
		{
			pictureStore.Clear();
			InnerList.Clear();
		}

		public void Add(string cellName, string fileName)
		{
			worksheet.ParseCellName(cellName, out int rowIndex, out int columnIndex);
			Add(rowIndex, columnIndex, fileName);
		}

		/// <summary>
		/// Stores the image encoded as PNG, then fits the cell and repaints; unlike the other
		/// single-cell adds it returns no index.
		/// </summary>
		public void Add(int row, int col, Image image)
		{
			int num = pictureStore.Add(row, col, GridPicture.ToStream(image, ImageFormat.Png));
			InnerList.Add(new GridPicture(pictureStore[num]));
			FitCellToImage(row, col, image);
			worksheet.GridDesktop.Invalidate();
		}

		/// <summary>
		/// Stores the image as PNG, then extends the sheet's column and row counts far enough to
		/// cover the image from (row, column), without resizing cells or repainting.
		/// </summary>
		internal void AddAndFitCells(int row, int column, Image image)
		{
			int num6 = pictureStore.Add(row, column, GridPicture.ToStream(image, ImageFormat.Png));
			InnerList.Add(new GridPicture(pictureStore[num6]));
			int num7 = 0;
			int num8 = 0;
			if (image != null)
			{
				GridPicture.ComputePixelSize(image, out num7, out num8);
			}
			int num = 0;
			int num2 = 0;
			int num3 = column;
			int num4 = row;
			// Walks right, summing column widths until the total passes the image width, so num3
			// ends on the column that takes it past. Example: a 150 px wide image with 64 px
			// columns from column 3 gives totals of 64 and 128, which stay within 150, then 192,
			// which passes, so num3 is 5.
			while (true)
			{
				num += worksheet.GetColumnWidthPixels(num3);
				if (num <= num7)
				{
					num3++;
					continue;
				}
				break;
			}
			// The same walk downward over row heights sets num4.
			while (true)
			{
				num2 += worksheet.GetRowHeightPixels(num4);
				if (num2 <= num8)
				{
					num4++;
					continue;
				}
				break;
			}
			worksheet.ExtendColumnsTo(num3);
			worksheet.ExtendRowsTo(num4);
		}

		public virtual void Remove(int row, int col)
		{
			int count = pictureStore.Count;
			// Walks from the end so that removing index i leaves the indices still to be checked
			// unchanged.
			for (int i = count - 1; i >= 0; i--)
			{
				if (pictureStore[i].GetUpperLeftRow() == row && pictureStore[i].GetUpperLeftColumn() == col)
				{
					pictureStore.RemoveAt(i);
					InnerList.RemoveAt(i);
				}
			}
		}
		/// <summary>
		/// Appends wrappers for store entries added since the lists last matched. It only adds, so
		/// it does nothing when the store holds as many entries as the wrapper list or fewer.
		/// </summary>
		internal void SyncInnerList()
		{
			if (InnerList.Count != pictureStore.Count)
			{
				for (int i = InnerList.Count; i < pictureStore.Count; i++)
				{
					InnerList.Add(new GridPicture(pictureStore[i]));
				}
			}
		}
	}
}
