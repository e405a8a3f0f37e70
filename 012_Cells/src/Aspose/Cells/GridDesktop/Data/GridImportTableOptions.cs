/*
 * Collects options for importing table data into the grid by forwarding every property get and set
 * to one DataImportOptions kept in impl, created by the constructor. Internal import code obtains
 * those settings through GetTableSettings. Array-valued options such as NumberFormats, IsFormulas,
 * ColumnIndexes and DefaultValues are passed through as given, with no null or length checks in
 * this wrapper.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridImportTableOptions
	{
		/// <summary>
		/// Assigned only in the constructor, so all accessors share the same settings. The
		/// attribute hides the field from debugger views.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DataImportOptions impl;

		/// <summary>
		/// Hands internal import code the settings in impl as they stand, without validation. The
		/// constructor ensures the field is set before any caller can reach this.
		/// </summary>
		internal DataImportOptions GetTableSettings()
		{
			return impl;
		}

		public bool ConvertGridStyle
		{
			get
			{
				return impl.ConvertGridStyle;
			}
			set
			{
				impl.ConvertGridStyle = value;
			}
		}

		public bool ConvertNumericData
		{
			get
			{
				return impl.ConvertNumericData;
			}
			set
			{
				impl.ConvertNumericData = value;
			}
		}

		public bool InsertRows
		{
			get
			{
				return impl.InsertRows;
			}
			set
			{
				impl.InsertRows = value;
			}
		}

		public bool ShiftFirstRowDown
		{
			get
			{
				return impl.ShiftFirstRowDown;
			}
			set
			{
				impl.ShiftFirstRowDown = value;
			}
		}

		public bool IsFieldNameShown
		{
			get
			{
				return impl.IsFieldNameShown;
			}
			set
			{
				impl.IsFieldNameShown = value;
			}
		}

		public bool ExportCaptionAsFieldName
		{
			get
			{
				return impl.ExportCaptionAsFieldName;
			}
			set
			{
				impl.ExportCaptionAsFieldName = value;
			}
		}

		public string DateFormat
		{
			get
			{
				return impl.DateFormat;
			}
			set
			{
				impl.DateFormat = value;
			}
		}

		/// <summary>
		/// Stored and returned as given. No check here ties its length to TotalColumns or
		/// ColumnIndexes.
		/// </summary>
		public string[] NumberFormats
		{
			get
			{
				return impl.NumberFormats;
			}
			set
			{
				impl.NumberFormats = value;
			}
		}

		public bool[] IsFormulas
		{
			get
			{
				return impl.IsFormulas;
			}
			set
			{
				impl.IsFormulas = value;
			}
		}

		public int TotalRows
		{
			get
			{
				return impl.TotalRows;
			}
			set
			{
				impl.TotalRows = value;
			}
		}

		public int TotalColumns
		{
			get
			{
				return impl.TotalColumns;
			}
			set
			{
				impl.TotalColumns = value;
			}
		}

		public int[] ColumnIndexes
		{
			get
			{
				return impl.ColumnIndexes;
			}
			set
			{
				impl.ColumnIndexes = value;
			}
		}

		public object[] DefaultValues
		{
			get
			{
				return impl.DefaultValues;
			}
			set
			{
				impl.DefaultValues = value;
			}
		}

		public bool IsHtmlString
		{
			get
			{
				return impl.IsHtmlString;
			}
			set
			{
				impl.IsHtmlString = value;
			}
		}

		public bool CheckMergedCells
		{
			get
			{
				return impl.CheckMergedCells;
			}
			set
			{
				impl.CheckMergedCells = value;
			}
		}

		/// <summary>
		/// The only assignment of impl, so every property can forward immediately after
		/// construction.
		/// </summary>
		public GridImportTableOptions()
		{
			impl = new DataImportOptions();
		}
	}
}
