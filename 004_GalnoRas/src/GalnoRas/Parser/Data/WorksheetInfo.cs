using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents information about a worksheet.
	/// </summary>
	[ComVisible(false)]
	public sealed class WorksheetInfo
	{
		private readonly WorksheetRange range;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorksheetInfo"/> class.
		/// </summary>
		/// <param name="index">The index of a worksheet.</param>
		/// <param name="name">The name of a worksheet.</param>
		/// <param name="range">The range of a worksheet.</param>
		public WorksheetInfo(int index, string name, WorksheetRange range)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index");
			// The range is required because every bound getter and IsEmpty read through it. The
			// name, by contrast, is not checked and may be null.
			if (range == null)
				throw new ArgumentNullException("range");
			Index = index;
			Name = name;
			this.range = range;
		}

		/// <summary>
		/// Gets a index of this worksheet.
		/// </summary>
		public int Index { get; private set; }

		/// <summary>
		/// Gets the minimum row index.
		/// </summary>
		public int MinRowIndex
		{
			// For an empty range every bound reads -1, so check IsEmpty before using these values
			// as indices.
			get { return range.MinRowIndex; }
		}

		/// <summary>
		/// Gets the maximum row index.
		/// </summary>
		public int MaxRowIndex
		{
			get { return range.MaxRowIndex; }
		}

		/// <summary>
		/// Gets the minimum column index.
		/// </summary>
		public int MinColumnIndex
		{
			get { return range.MinColumnIndex; }
		}

		/// <summary>
		/// Gets the maximum column index.
		/// </summary>
		public int MaxColumnIndex
		{
			get { return range.MaxColumnIndex; }
		}

		/// <summary>
		/// Gets the name of the worksheet.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return range.IsEmpty; }
		}
	}
}
