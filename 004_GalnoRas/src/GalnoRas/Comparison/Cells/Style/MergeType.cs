using System;

namespace GalnoRas.Comparison.Cells.Style
{
	/// <summary>
	/// The MergeType enumeration. This is used to set MergeType of a <see cref="Range"/> in a spreadsheet
	/// </summary>
	public enum MergeType
	{
		/// <summary>
		/// No merge.
		/// </summary>
		None = 0,

		/// <summary>
		/// Horizontal merge.
		/// </summary>
		Horizontal = 1,

		/// <summary>
		/// Vertical merge.
		/// </summary>
		Vertical = 2,

		/// <summary>
		/// Range Merge
		/// </summary>
		Range = 3,
	}
}
