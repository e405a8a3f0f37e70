/*
 * Represents one table read from a document by its index, with a set of columns and a name made
 * unique within its collection. Construction checks the index, loads the table range, fills the
 * columns from it and picks a name. The System.Data table is built only on the first GetDataTable
 * call, and after that the range is released. From then on, renames are mirrored into the built
 * table and ValidateColumnChange rejects type changes. GetContent hands out an adapter over this
 * instance.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents a table of document.
	/// </summary>
	public class DocumentTable : INamed2, IContentProvider2
	{
		#region Fields
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly int indexInDocument;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly DocumentTableCollection tables;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly DocumentTableColumnCollection columns;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DocumentTableRangeBase innerDocument;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		System.Data.DataTable innerTable;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// The stream opened from the path is closed in finally, even when loading throws.
		/// </summary>
		public DocumentTable(string documentPath, int indexInDocument, DocumentTableOptions options)
			: this(indexInDocument, null)
		{
			if (documentPath == null)
				throw new ArgumentNullException("documentPath");

			StreamSource4 stream = new StreamSource4(documentPath);
			try
			{
				LoadDocument(stream, documentPath, options);
			}
			finally
			{
				stream.GetStream().Close();
			}
		}

		public DocumentTable(System.IO.Stream documentStream, int indexInDocument, DocumentTableOptions options)
			: this(indexInDocument, null)
		{
			if (documentStream == null)
				throw new ArgumentNullException("documentStream");

			StreamSource4 stream = new StreamSource4(documentStream);
			// Unlike the path constructor, nothing here closes the caller's stream.
			LoadDocument(stream, null, options);
		}

		internal DocumentTable(int indexInDocument, DocumentTableCollection tables, DocumentTableRangeBase innerTable)
			: this(indexInDocument, tables)
		{
			LoadTable(innerTable);
		}

		/// <summary>
		/// Public constructors pass null tables, so a standalone table has no collection and
		/// GetTableSet returns null for it.
		/// </summary>
		DocumentTable(int indexInDocument, DocumentTableCollection tables)
		{
			const string paramName = "indexInDocument";
			if (indexInDocument < 0) throw new ArgumentOutOfRangeException(paramName);

			this.indexInDocument = indexInDocument;
			this.tables = tables;
			this.columns = new DocumentTableColumnCollection(this);
		}

		#endregion //Constructors

		#region Methods

		void LoadDocument(StreamSource4 document, string documentPath, DocumentTableOptions options)
		{
			LoadTable(DocumentConverter3.rgc(document, documentPath, indexInDocument, options));
		}

		void LoadTable(DocumentTableRangeBase doctype)
		{
			if (doctype == null)
				throw new InvalidOperationException(string.Format("A table with index {0} is not found in the specified document.", indexInDocument));

			// Columns must be filled before LoadMetadata runs, and the range is kept for
			// BuildInnerTable.
			innerDocument = doctype;
			innerDocument.FillColumns(columns);
			LoadMetadata();
		}

		void LoadMetadata()
		{
			// Names are tried in order: header label, then column label, then a default. Each
			// candidate passes through NameHelper.MakeUnique with the collection, and the next is
			// tried only if the result is null or empty.
			LoadDescription(innerDocument.GetHeaderLabel());
			if (string.IsNullOrEmpty(name))
				LoadDescription(innerDocument.GetColumnLabel());
			if (string.IsNullOrEmpty(name))
			{
				const string defaultNameBase = "Table";
				// With indexInDocument 0 the candidate is Table1, and with 2 it is Table3. The
				// loop body runs once.
				for (int i = indexInDocument + 1; ; i++)//"+ 1" for human readability of the default name if multiple tables are bound
				{
					LoadDescription(defaultNameBase + i);
					break;
				}
			}
			if (string.IsNullOrEmpty(name))
				throw new InvalidOperationException();
		}

		void LoadDescription(string description)
		{
			name = NameHelper.MakeUnique(description, tables);
		}

		internal void RenameColumn(string sourceName, string destName)
		{
			// Before the table is built there is nothing to rename; after that, this keeps the
			// built DataColumn's name in step.
			if (innerTable != null)
				innerTable.Columns[sourceName].ColumnName = destName;
		}

		internal void ValidateColumnChange()
		{
			if (innerTable != null)
				throw new InvalidOperationException("The type of a document table column can not be changed, after the table is passed as a data source.");
		}

		DataSourceHandle IContentProvider2.GetContent()
		{
			// Each call creates a new adapter over this same table.
			return new DocumentTableAdapter(this);
		}

		/// <summary>
		/// Its only caller is GetDataTable, whose null check keeps it from running twice. A second
		/// run would fail because innerDocument is cleared at the end.
		/// </summary>
		void BuildInnerTable()
		{
			innerTable = new System.Data.DataTable(name);
			foreach (DocumentTableColumn column in columns)
				innerTable.Columns.Add(column.CreateDataColumn());
			innerDocument.FillDataTable(innerTable, columns);
			innerDocument = null;
		}

		internal System.Data.DataTable GetDataTable()
		{
			if (innerTable == null)
				BuildInnerTable();
			return innerTable;
		}

		internal DocumentTableSet GetTableSet()
		{
			return tables == null ? null : tables.GetTableSet();
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Gets or sets the name of this table.
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				NameHelper.ValidateName(name, value, tables, "table", "value");
				// Keeps an already built DataTable's name in step with Name.
				if (innerTable != null)
					innerTable.TableName = value;
				name = value;
			}
		}

		/// <summary>
		/// Gets the index of this table in the document.
		/// </summary>
		public int IndexInDocument
		{
			get { return indexInDocument; }
		}

		/// <summary>
		/// Gets the columns of this table.
		/// </summary>
		public DocumentTableColumnCollection Columns
		{
			get { return columns; }
		}

		#endregion //Properties

		#region Nested Types

		sealed class DocumentTableAdapter : DataSourceHandle
		{
			readonly DocumentTable table;

			internal DocumentTableAdapter(DocumentTable table)
			{
				this.table = table;
			}
		}

		#endregion //Nested Types
	}
}
