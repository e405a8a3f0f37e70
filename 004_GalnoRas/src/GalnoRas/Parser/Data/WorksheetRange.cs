using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents information about a range of a worksheet.
	/// </summary>
	[ComVisible(false)]
	public sealed class WorksheetRange
	{
		private readonly int minRowIndex;
		private readonly int maxRowIndex;
		private readonly int minColumnIndex;
		private readonly int maxColumnIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorksheetRange"/> class.
		/// </summary>
		/// <param name="minRowIndex">The minimum row index.</param>
		/// <param name="maxRowIndex">The maximum row index.</param>
		/// <param name="minColumnIndex">The minimum column index.</param>
		/// <param name="maxColumnIndex">The maximum column index.</param>
		public WorksheetRange(int minRowIndex, int maxRowIndex, int minColumnIndex, int maxColumnIndex)
		{
			const int none = -1;
			// Both maximums at -1 mark an empty range: the minimum arguments are then ignored and
			// all four bounds become -1. If only one maximum is -1, the other branch throws, since
			// that maximum is below a non-negative minimum; e.g. (0, -1, 0, 5) fails on
			// maxRowIndex.
			if (maxRowIndex == -1 && maxColumnIndex == -1)
			{
				// it's enough to compare this two indices and there is no need to add extra fields to class
				this.minRowIndex = none;
				this.maxRowIndex = none;
				this.minColumnIndex = none;
				this.maxColumnIndex = none;
			}
			else
			{
				// A maximum may equal its minimum, so (3, 3, 0, 0) is a valid single-row range.
				if (minRowIndex < 0)
					throw new ArgumentOutOfRangeException("minRowIndex");
				if (minColumnIndex < 0)
					throw new ArgumentOutOfRangeException("minColumnIndex");
				if (maxRowIndex < minRowIndex)
					throw new ArgumentOutOfRangeException("maxRowIndex");
				if (maxColumnIndex < minColumnIndex)
					throw new ArgumentOutOfRangeException("maxColumnIndex");
				this.minRowIndex = minRowIndex;
				this.maxRowIndex = maxRowIndex;
				this.minColumnIndex = minColumnIndex;
				this.maxColumnIndex = maxColumnIndex;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		public bool IsEmpty
		{
			// Checking one field is enough here because the validating branch never stores a
			// negative minRowIndex.
			get { return minRowIndex == -1; }
		}

		/// <summary>
		/// Gets the minimum row index.
		/// </summary>
		public int MinRowIndex
		{
			get { return minRowIndex; }
		}

		/// <summary>
		/// Gets the maximum row index.
		/// </summary>
		public int MaxRowIndex
		{
			get { return maxRowIndex; }
		}

		/// <summary>
		/// Gets the minimum column index.
		/// </summary>
		public int MinColumnIndex
		{
			get { return minColumnIndex; }
		}

		/// <summary>
		/// Gets the maximum column index.
		/// </summary>
		public int MaxColumnIndex
		{
			get { return maxColumnIndex; }
		}
	}
}
