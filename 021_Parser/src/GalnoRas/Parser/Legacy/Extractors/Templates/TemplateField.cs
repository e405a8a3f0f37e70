/*
 * Defines one field to extract: an upper-cased name, how to locate the field, and optionally the
 * page to look on.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class TemplateField
	{
		private readonly string fieldName;
		/// <summary>
		/// Null means no page was given.
		/// </summary>
		private readonly int? pageIndex;
		private readonly TemplateFieldPosition fieldPosition;

		/// <summary>
		/// Only null or whitespace-only names are rejected; the name isn't trimmed, so " total"
		/// becomes " TOTAL".
		/// </summary>
		public TemplateField(string fieldName, TemplateFieldPosition fieldPosition)
		{
		    if (fieldName == null || fieldName.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "fieldName");
		    }
		    if (fieldPosition == null)
		    {
		        throw new ArgumentNullException("fieldPosition");
		    }
			this.fieldName = fieldName.ToUpperInvariant();
			this.fieldPosition = fieldPosition;
			pageIndex = null;
		}

		/// <summary>
		/// The chained constructor checks the name and position first; then a negative page throws,
		/// while 0 is accepted.
		/// </summary>
		public TemplateField(string fieldName, int pageIndex, TemplateFieldPosition fieldPosition)
			: this(fieldName, fieldPosition)
		{
		    if (pageIndex < 0)
		    {
		        throw new ArgumentOutOfRangeException("pageIndex");
		    }
			this.pageIndex = pageIndex;
		}

		public string FieldName
		{
		    get
		    {
		        return fieldName;
		    }
		}

		public int? PageIndex
		{
		    get
		    {
		        return pageIndex;
		    }
		}

		public TemplateFieldPosition FieldPosition
		{
		    get
		    {
		        return fieldPosition;
		    }
		}
	}
}
