/*
 * Loads the tables found in a document, given as a file path or a stream, into a collection of
 * tables and relations, and builds an ADO.NET DataSet copy of them only when GetDataSet is first
 * called. CreateRelation, RemoveRelationAt and ClearRelations change that DataSet only once it
 * exists. Before then they do nothing, and DataSetInit later adds every relation in the
 * collection. GetContent wraps the set in a TableSetView handle.
 */
using System;
using System.Data;
using System.IO;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Document table set containing tables and relations extracted from a given document.
	/// </summary>
	public class DocumentTableSet : IContentProvider2
	{
		readonly DocumentTableCollection tables;
		readonly DocumentTableRelationCollection relations;
		/// <summary>
		/// Stays null until GetDataSet runs DataSetInit; the relation methods check it so relation
		/// edits made earlier are not lost.
		/// </summary>
		DataSet dataSet;

		public DocumentTableSet(string documentPath, IDocumentTableLoadHandler loadHandler)
			: this()
		{
			if (documentPath == null)
				throw new ArgumentNullException("documentPath");

			var streamContainer = new StreamSource4(documentPath);
			// The path overload opens its own stream, so the finally closes it even when loading
			// throws; the stream overload below leaves the caller's stream open.
			try { LoadDocument(streamContainer, documentPath, loadHandler); }
			finally { streamContainer.GetStream().Close(); }
		}

		public DocumentTableSet(Stream documentStream, IDocumentTableLoadHandler loadHandler)
			: this()
		{
			if (documentStream == null)
				throw new ArgumentNullException("documentStream");

			var streamContainer = new StreamSource4(documentStream);
			LoadDocument(streamContainer, null, loadHandler);
		}

		DocumentTableSet()
		{
			// Both collections get a back-reference to this set.
			tables = new DocumentTableCollection(this);
			relations = new DocumentTableRelationCollection(this);
		}

		void LoadDocument(StreamSource4 streamContainer, string documentPath, IDocumentTableLoadHandler loadHandler)
		{
			DocumentConverter3.ImportDataTables(streamContainer, documentPath, tables, loadHandler);
		}

		internal void CreateRelation(DocumentTableRelation relation)
		{
			if (dataSet != null)
				DataSetAddRelation(relation);
		}

		internal void RemoveRelationAt(int index)
		{
			// Removes by position, so the DataSet's relation order must match the order of the
			// relations collection.
			if (dataSet != null)
				dataSet.Relations.RemoveAt(index);
		}

		internal void ClearRelations()
		{
			if (dataSet != null)
				dataSet.Relations.Clear();
		}

		DataSourceHandle IContentProvider2.GetContent()
		{
			return new TableSetView(this);
		}

		void DataSetInit()
		{
			dataSet = new DataSet();
			// Tables go in before relations because each relation looks up columns that must
			// already be in the DataSet.
			foreach (DocumentTable table in tables)
				dataSet.Tables.Add(table.GetDataTable());
			foreach (DocumentTableRelation relation in relations)
				DataSetAddRelation(relation);
		}

		void DataSetAddRelation(DocumentTableRelation relation)
		{
            // A null name lets the DataSet assign a default relation name, and false means no
            // unique or foreign key constraints are created.
            dataSet.Relations.Add(null, DataSetGetColumn(relation.ParentColumn), DataSetGetColumn(relation.ChildColumn), false);
		}

		static DataColumn DataSetGetColumn(DocumentTableColumn column)
		{
			// Maps by position, so a column at index 2 of its DocumentTable becomes Columns[2] of
			// that table's DataTable; both must keep columns in the same order.
			int index = column.GetTable().Columns.IndexOf(column);
			return column.GetTable().GetDataTable().Columns[index];
		}

		internal DataSet GetDataSet()
		{
			if (dataSet == null)
				DataSetInit();
			return dataSet;
		}

		/// <summary>
		/// Contains tables extracted from a given document.
		/// </summary>
		public DocumentTableCollection Tables
		{
			get { return tables; }
		}

		/// <summary>
		/// Contains relations between tables in the table set.
		/// </summary>
		public DocumentTableRelationCollection Relations
		{
			get { return relations; }
		}

		private sealed class TableSetView : DataSourceHandle
		{
			private readonly DocumentTableSet tableSet;

			internal TableSetView(DocumentTableSet tableSet)
			{
				this.tableSet = tableSet;
			}
		}
	}
}
