/*
 * Exposes table-export settings as public properties, each of which reads and writes one slot of a
 * single internal RenderOptions object. The constructor creates that object, and every getter and
 * setter passes straight through to it, so the class holds no other state. GetOptions returns the
 * same instance, so any property set beforehand is visible to internal code that reads it. The two
 * enum properties convert between public and internal enum types by casting their numeric values.
 */
using System.Data;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridExportTableOptions
	{
		/// <summary>
		/// Sole backing store; every property below reads or writes this object.
		/// </summary>
		private RenderOptions options;

		public GridExportTableOptions()
		{
			options = new RenderOptions();
		}

		/// <summary>
		/// Returns the live instance rather than a snapshot, so property changes made after this
		/// call are still seen by the holder.
		/// </summary>
		internal RenderOptions GetOptions()
		{
			return options;
		}

		public DataTable DataTable
		{
			get
			{
				return options.Table();
			}
			set
			{
				options.Table(value);
			}
		}

		public bool ExportColumnName
		{
			get
			{
				return options.AllowSorting();
			}
			set
			{
				options.AllowSorting(value);
			}
		}

		public bool SkipErrorValue
		{
			get
			{
				return options.AllowFiltering();
			}
			set
			{
				options.AllowFiltering(value);
			}
		}

		public bool PlotVisibleCells
		{
			get
			{
				return options.IsSelectionVisible();
			}
			set
			{
				options.SetSelectionState(value);
			}
		}

		public bool PlotVisibleRows
		{
			get
			{
				return options.AllowSelection();
			}
			set
			{
				options.AllowSelection(value);
			}
		}

		public bool PlotVisibleColumns
		{
			get
			{
				return options.SelectionActive();
			}
			set
			{
				options.SelectionActive(value);
			}
		}

		public bool ExportAsString
		{
			get
			{
				return options.ShowHeaders();
			}
			set
			{
				options.ShowHeaders(value);
			}
		}

		public bool ExportAsHtmlString
		{
			get
			{
				return options.ShowTotals();
			}
			set
			{
				options.ShowTotals(value);
			}
		}

		/// <summary>
		/// Casts by underlying number, so each GridCellValueFormatStrategy member must share its
		/// value with the matching DisplayMode member.
		/// </summary>
		public GridCellValueFormatStrategy FormatStrategy
		{
			get
			{
				return (GridCellValueFormatStrategy)options.Mode();
			}
			set
			{
				options.Mode((DisplayMode)value);
			}
		}

		public bool CheckMixedValueType
		{
			get
			{
				return options.ReadOnly();
			}
			set
			{
				options.ReadOnly(value);
			}
		}

		public bool IsVertical
		{
			get
			{
				return options.ShowBorders();
			}
			set
			{
				options.ShowBorders(value);
			}
		}

		public int[] Indexes
		{
			get
			{
				return options.ColumnWidths();
			}
			set
			{
				options.ColumnWidths(value);
			}
		}

		/// <summary>
		/// Same numeric cast as FormatStrategy, between GridRenameStrategy and Format2.
		/// </summary>
		public GridRenameStrategy RenameStrategy
		{
			get
			{
				return (GridRenameStrategy)options.Renderer();
			}
			set
			{
				options.Renderer((Format2)value);
			}
		}
	}
}
