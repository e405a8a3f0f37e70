using System;
using GalnoRas.Parser;
using GalnoRas.Parser.Data;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Represents the access point for a table of contents item of Database document.
/// </summary>
internal sealed class DatabaseTocItem : TocItem {

	/// <summary>
	/// The database parser.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DbTocSource databaseSource;

	/// <summary>
	/// Initializes a new instance of the <see cref="DatabaseTocItem"/> class.
	/// </summary>
	/// <param name="databaseParser">The database parser.</param>
	/// <param name="level">The level.</param>
	/// <param name="title">The title.</param>
	/// <param name="pageIndex">The page number that the table of contents item points to.</param>
	public DatabaseTocItem(DbTocSource databaseParser, int level, string title, int? pageIndex) : base(level, title, pageIndex) {
		// The source is required up front, so ExtractText can use it without a null check.
		if (databaseParser == null) {
			throw new ArgumentNullException(nameof(databaseParser));
		}
		databaseSource = databaseParser;
	}

	/// <summary>
	/// Extracts the text.
	/// </summary>
	/// <returns>The <see cref="T:System.IO.TextReader" /> object that extracts text.</returns>
	public override TextReader ExtractText() {
		// Only items that point to a page can be read; an item without a page index throws instead
		// of returning an empty reader.
		if (PageIndex == null) {
			throw new InvalidOperationException();
		}
		// The item title is passed as the single table name to read. The last argument is true
		// when the source has no provider factory.
		return new TableRowReader(databaseSource.OpenConnection(), new string[] { Text }, !databaseSource.HasProviderFactory());
	}

}
