/*
 * Defines one table to extract by upper-cased name, located either by detector parameters or by a
 * fixed layout, with an optional page index.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class TemplateTable
	{
		private readonly string tableName;
		/// <summary>
		/// Null means no page was given.
		/// </summary>
		private readonly int? pageIndex;
		private readonly TableAreaDetectorParameters detectorParameters;
		private readonly TableAreaLayout tableAreaLayout;

		/// <summary>
		/// Each public constructor sets exactly one of DetectorParameters and TableAreaLayout; the
		/// other stays null from the private constructor.
		/// </summary>
		public TemplateTable(string tableName, TableAreaDetectorParameters detectorParameters)
			: this(tableName)
		{
		    if (detectorParameters == null)
		    {
		        throw new ArgumentNullException("detectorParameters");
		    }
			this.detectorParameters = detectorParameters;
		}

		/// <summary>
		/// Validates the name and parameters first, then stores the page index as given, with no
		/// range check.
		/// </summary>
		public TemplateTable(string tableName, int pageIndex, TableAreaDetectorParameters detectorParameters)
			: this(tableName, detectorParameters)
		{
			this.pageIndex = pageIndex;
		}

		/// <summary>
		/// Same checks as the detector form, with a layout in place of the parameters.
		/// </summary>
		public TemplateTable(string tableName, TableAreaLayout tableAreaLayout)
			: this(tableName)
		{
		    if (tableAreaLayout == null)
		    {
		        throw new ArgumentNullException("tableAreaLayout");
		    }
			this.tableAreaLayout = tableAreaLayout;
		}

		public TemplateTable(string tableName, int pageIndex, TableAreaLayout tableAreaLayout)
			: this(tableName, tableAreaLayout)
		{
			this.pageIndex = pageIndex;
		}

		/// <summary>
		/// Shared first step: rejects null or whitespace-only names and upper-cases the rest, so
		/// DocumentTemplate's duplicate-name check ignores case.
		/// </summary>
		private TemplateTable(string tableName)
		{
		    if (tableName == null || tableName.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "tableName");
		    }
			this.tableName = tableName.ToUpperInvariant();
			pageIndex = null;
			tableAreaLayout = null;
			detectorParameters = null;
		}

		public string TableName
		{
		    get
		    {
		        return tableName;
		    }
		}

		public int? PageIndex
		{
		    get
		    {
		        return pageIndex;
		    }
		}

		public TableAreaDetectorParameters DetectorParameters
		{
		    get
		    {
		        return detectorParameters;
		    }
		}

		public TableAreaLayout TableAreaLayout
		{
		    get
		    {
		        return tableAreaLayout;
		    }
		}
	}
}
