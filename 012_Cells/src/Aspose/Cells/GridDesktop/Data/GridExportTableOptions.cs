/*
 * Holds one TableExportSettings object and exposes its values as public properties. Each getter
 * and setter forwards straight to that object. Internal code reaches the same object through
 * GetInnerOptions, so whatever callers set here is what it reads. The two enum properties convert
 * by plain numeric casts, so each value maps to the member with the same underlying number.
 */
using System.Data;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridExportTableOptions
	{
		/// <summary>
		/// Created once in the constructor and not reassigned in this class, so every property
		/// reads and writes the same settings object.
		/// </summary>
		private TableExportSettings settings;

		public GridExportTableOptions()
		{
			this.settings = new TableExportSettings();
		}

		/// <summary>
		/// Returns the field itself rather than a copy, so later property changes still reach
		/// whoever holds it.
		/// </summary>
		internal TableExportSettings GetInnerOptions()
		{
			return this.settings;
		}

		public DataTable DataTable
		{
			get
			{
				return this.settings.avfd();
			}
			set
			{
				this.settings.avfd(value);
			}
		}

		public bool ExportColumnName
		{
			get
			{
				return this.settings.avfe();
			}
			set
			{
				this.settings.avfd(value);
			}
		}

		public bool SkipErrorValue
		{
			get
			{
				return this.settings.avff();
			}
			set
			{
				this.settings.avfe(value);
			}
		}

		public bool PlotVisibleCells
		{
			get
			{
				return this.settings.avfg();
			}
			set
			{
				this.settings.avff(value);
			}
		}

		public bool PlotVisibleRows
		{
			get
			{
				return this.settings.avfh();
			}
			set
			{
				this.settings.avfg(value);
			}
		}

		public bool PlotVisibleColumns
		{
			get
			{
				return this.settings.avfi();
			}
			set
			{
				this.settings.avfh(value);
			}
		}

		public bool ExportAsString
		{
			get
			{
				return this.settings.avfj();
			}
			set
			{
				this.settings.avfi(value);
			}
		}

		public bool ExportAsHtmlString
		{
			get
			{
				return this.settings.avfk();
			}
			set
			{
				this.settings.avfj(value);
			}
		}

		public GridCellValueFormatStrategy FormatStrategy
		{
			get
			{
				return (GridCellValueFormatStrategy)this.settings.avfl();
			}
			set
			{
				this.settings.avfd((ValueFormatStrategy)value);
			}
		}

		public bool CheckMixedValueType
		{
			get
			{
				return this.settings.avfm();
			}
			set
			{
				this.settings.avfk(value);
			}
		}

		public bool IsVertical
		{
			get
			{
				return this.settings.avfo();
			}
			set
			{
				this.settings.avfn(value);
			}
		}

		public int[] Indexes
		{
			get
			{
				return this.settings.avfp();
			}
			set
			{
				this.settings.avfd(value);
			}
		}

		public GridRenameStrategy RenameStrategy
		{
			get
			{
				return (GridRenameStrategy)this.settings.avfq();
			}
			set
			{
				this.settings.avfd((RenameMode)value);
			}
		}
	}
}
