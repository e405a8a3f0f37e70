/*
 * Holds the settings for a table template: an area, vertical separator positions kept in ascending
 * order, and nullable row, column, spacing and merged-cell values.
 */
namespace GalnoRas.Parser.Templates
{
	using System;
	using System.Collections.Generic;
	using GalnoRas.Parser.Data;

	public sealed class TemplateTableParameters
	{
		public TemplateTableParameters(Rectangle rectangle, IEnumerable<double> verticalSeparators, bool? hasMergedCells, int? minRowCount, int? minColumnCount, int? minVerticalSpace)
		{
			Rectangle = rectangle;
			// Copies the separators into a new list, so sorting never reorders the caller's
			// sequence; a null argument stays null.
			VerticalSeparators = verticalSeparators == null ? null : new List<double>(verticalSeparators);
			HasMergedCells = hasMergedCells;
			MinRowCount = minRowCount;
			MinColumnCount = minColumnCount;
			MinVerticalSpace = minVerticalSpace;

			if (VerticalSeparators != null)
			{
				((List<double>)VerticalSeparators).Sort();
			}

			// A null list is accepted, but a list with fewer than two positions, such as just 3.0,
			// throws.
			if (VerticalSeparators != null && VerticalSeparators.Count < 2)
			{
				throw new ArgumentException("verticalSeparators");
			}
		}

		public Rectangle Rectangle { get; private set; }
		public bool? HasMergedCells { get; private set; }
		public int? MinRowCount { get; private set; }
		public int? MinColumnCount { get; private set; }
		public int? MinVerticalSpace { get; private set; }
		/// <summary>
		/// Sorted ascending by the constructor, so index 0 is the smallest position.
		/// </summary>
		public IList<double> VerticalSeparators { get; private set; }
	}
}
