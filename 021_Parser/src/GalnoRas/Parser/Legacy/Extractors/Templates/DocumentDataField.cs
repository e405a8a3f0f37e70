/*
 * Holds one extracted field: an upper-cased name and a page index. When a value was found, it also
 * holds the text, its rectangle and an optional linked field.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class DocumentDataField
	{
		private readonly string fieldName;
		private readonly int pageIndex;
		private readonly string value;
		private readonly Rectangle rectangle;
		private readonly DocumentDataField relatedDataField;

		/// <summary>
		/// The value and the rectangle are required, and relatedDataField may be null. The chained
		/// constructor runs first, so a blank name throws before these checks.
		/// </summary>
		public DocumentDataField(string fieldName, int pageIndex, string value, Rectangle rectangle, DocumentDataField relatedDataField)
			: this(fieldName, pageIndex)
		{
		    if (value == null)
		    {
		        throw new ArgumentNullException("value");
		    }
		    if (rectangle == null)
		    {
		        throw new ArgumentNullException("rectangle");
		    }
			this.value = value;
			this.rectangle = rectangle;
			this.relatedDataField = relatedDataField;
		}

		/// <summary>
		/// Builds an empty field: Value, Rectangle and RelatedDataField stay null. The name is
		/// upper-cased but not trimmed, so " total" becomes " TOTAL". The page index has no range
		/// check.
		/// </summary>
		public DocumentDataField(string fieldName, int pageIndex)
		{
		    if (fieldName == null || fieldName.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "fieldName");
		    }
			this.fieldName = fieldName.ToUpperInvariant();
			this.pageIndex = pageIndex;
			value = null;
			rectangle = null;
			relatedDataField = null;
		}

		public string FieldName
		{
		    get
		    {
		        return fieldName;
		    }
		}

		public int PageIndex
		{
		    get
		    {
		        return pageIndex;
		    }
		}

		public string Value
		{
		    get
		    {
		        return value;
		    }
		}

		public Rectangle Rectangle
		{
		    get
		    {
		        return rectangle;
		    }
		}

		public DocumentDataField RelatedDataField
		{
		    get
		    {
		        return relatedDataField;
		    }
		}

		/// <summary>
		/// Only a null value counts as empty; an empty string passed to the full constructor does
		/// not.
		/// </summary>
		public bool IsEmpty
		{
		    get
		    {
		        return value == null;
		    }
		}
	}
}
