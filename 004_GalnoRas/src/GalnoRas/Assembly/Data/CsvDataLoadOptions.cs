using System.Diagnostics;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents CSV data loading configuration.
	/// </summary>
	public class CsvDataLoadOptions
	{
		#region Fields

		/// <summary>
		/// Defaults are no header row, comma delimiter, double-quote quoting and '#' for comment
		/// lines.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool hasHeaders;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char delimiter = ',';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char quoteChar = '"';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char commentChar = '#';

		#endregion //Fields

		#region Methods

		/// <summary>
		/// Initializes a new instance of <see cref="CsvDataLoadOptions"/>.
		/// </summary>
		public CsvDataLoadOptions()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="CsvDataLoadOptions"/>.
		/// </summary>
		/// <param name="hasHeaders"><c>True</c> if data has headers.</param>
		public CsvDataLoadOptions(bool hasHeaders)
			: this()
		{
			HasHeaders = hasHeaders;
		}

		/// <summary>
		/// Built once from a fresh instance, so it always reflects the field defaults and is
		/// unaffected by changes to any other instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly CsvOptions DefaultLoadOptions = new CsvDataLoadOptions().ToParserOptions();

		/// <summary>
		/// The current values are copied into a new CsvOptions, so later changes to this object do
		/// not reach parser options that were already created.
		/// </summary>
		internal CsvOptions ToParserOptions()
		{
			return new CsvOptions(hasHeaders, delimiter, quoteChar, commentChar);
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Gets or sets value indicating whether CSV has headers.
		/// </summary>
		public bool HasHeaders
		{
			get { return hasHeaders; }
			set { hasHeaders = value; }
		}

		/// <summary>
		/// Gets the character used to delimit fields.
		/// </summary>
		public char Delimiter
		{
			get { return delimiter; }
			set { delimiter = value; }
		}

		/// <summary>
		/// Gets the character used to delimit text.
		/// </summary>
		public char QuoteChar
		{
			get { return quoteChar; }
			set { quoteChar = value; }
		}

		/// <summary>
		/// Gets the character used to indicate the start of a comment line.
		/// </summary>
		public char CommentChar
		{
			get { return commentChar; }
			set { commentChar = value; }
		}

		#endregion //Properties
	}
}
