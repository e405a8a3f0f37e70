using System;
using System.Collections;
using System.Data;
using System.Diagnostics;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Tables are added only through the internal AddTable and kept in insertion order. Nothing
	/// here removes a table.
	/// </summary>
	public class DocumentTableCollection : IEnumerable, INamedCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTableSet tableSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ArrayList tables = new ArrayList();

		internal DocumentTableCollection(DocumentTableSet owner)
		{
			tableSet = owner;
		}

		/// <summary>
		/// The index goes to the table itself. The position in this collection is set by the order
		/// of calls.
		/// </summary>
		internal DocumentTable AddTable(int index, DocumentTableRangeBase range)
		{
			DocumentTable table = new DocumentTable(index, this, range);
			tables.Add(table);
			return table;
		}

		/// <summary>
		/// Gets an enumerator over this DocumentTableCollection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return tables.GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether or not a table with the specified name exists in this collection.
		/// </summary>
		public bool Contains(string name)
		{
			return NameHelper.FindItem(this, name) != null;
		}

		/// <summary>
		/// Gets a value indicating whether or not the specified DocumentTable is in this collection.
		/// </summary>
		public bool Contains(DocumentTable table)
		{
			return tables.Contains(table);
		}

		/// <summary>
		/// Gets the zero-based index of the DocumentTable with the specified name in this collection.
		/// </summary>
		public int IndexOf(string name)
		{
			return NameHelper.IndexOfItem(this, name);
		}

		/// <summary>
		/// Gets the zero-based index of the specified DocumentTable in this collection.
		/// </summary>
		public int IndexOf(DocumentTable table)
		{
			return tables.IndexOf(table);
		}

		/// <summary>
		/// Gets the DocumentTable at the specified zero-based index in this collection.
		/// </summary>
		public DocumentTable this[int index] => (DocumentTable) tables[index];

        /// <summary>
        /// The explicit indexer lets name lookups reach tables through INamedCollection as INamed2.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[LabelAttribute2("Not needed in Java because of return type covariance.")]
		INamed2 INamedCollection.this[int value] => this[value];

        /// <summary>
		/// Gets the DocumentTable with the specified name in this collection.
		/// </summary>
		public DocumentTable this[string name] => (DocumentTable) NameHelper.FindItem(this, name);

        /// <summary>
		/// The number of DocumentTables in this collection.
		/// </summary>
		public int Count => tables.Count;

        internal DocumentTableSet GetTableSet() => tableSet;
    }

	/// <summary>
	/// A column keeps its document index and its cell flags for its whole life. Only the name and
	/// the target type can change.
	/// </summary>
	public class DocumentTableColumn : INamed2
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTableColumnCollection columns;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly int indexInDocument;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly CellFlags flags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Type dataType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string columnName;

		internal DocumentTableColumn(DocumentTableColumnCollection owner, int indexInDocument, CellFlags columnType, string name, string defaultName)
		{
			columns = owner;
			this.indexInDocument = indexInDocument;
			flags = columnType;
			// The stored type starts as the cell's base type, so ToStoredValue returns values
			// unchanged until Type is set to something else.
			dataType = GetBaseType();
			SetName(name, defaultName);
		}

		private void SetName(string name, string defaultName)
		{
			// This runs from the constructor before AddColumn appends the column, so uniqueness is
			// checked only against columns already in the collection.
			SetUniqueName(name);
			if (string.IsNullOrEmpty(columnName)) SetUniqueName(defaultName);
			if (string.IsNullOrEmpty(columnName))
			{
				string text = "Column";
				// The generated name is one-based, so the column at document index 2 becomes
				// "Column3".
				int number = indexInDocument + 1;
				SetUniqueName(text + number.ToString());
			}
			// Names are tried in order: the given name, then the default name, then "Column" plus
			// the one-based document index. Each is made unique first, so an empty result means
			// none of them gave a usable name.
			if (string.IsNullOrEmpty(columnName)) throw new InvalidOperationException();
		}

		private void SetUniqueName(string name)
		{
			this.columnName = NameHelper.MakeUnique(name, this.columns);
		}

		internal DataColumn CreateDataColumn()
		{
			// Nullability comes only from the cell flags and cannot be changed through this class.
			return new DataColumn(columnName, dataType) {AllowDBNull = this.AllowsNull};
		}

		internal object ToStoredValue(object value)
		{
            // A null value becomes the DB null value whatever the column type. A non-null value is
            // converted only when the chosen type differs from the base type.
            if (value == null)
				return TypeConversionHelper.DbNullValue;
			else if (dataType == GetBaseType())
				return value;
			// The conversion is picked by the cell's base type, not by the target type. Every type
			// that CanConvertTo accepts for a base type must be handled by the matching branch
			// here.
			switch (flags & CellFlags.BaseTypeMask)
			{
				case CellFlags.String: return TypeConversionHelper.ConvertValue(value, dataType);
				case CellFlags.DateTime: return TypeConversionHelper.CoerceValue(value, dataType);
				case CellFlags.Number: return TypeConversionHelper.ConvertNumericValue(value, dataType);
				case CellFlags.Boolean: return TypeConversionHelper.ConvertFromBoolean(value, dataType);
				default: throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// This must accept the same set of types that ToStoredValue can convert, or the Type
		/// setter would allow types that later fail at store time.
		/// </summary>
		private bool CanConvertTo(Type type)
		{
			if (type == GetBaseType()) return true;
			else
			{
				switch (flags & CellFlags.BaseTypeMask)
				{
					case CellFlags.String: return TypeConversionHelper.IsConvertibleType(type);
					case CellFlags.DateTime: return TypeConversionHelper.IsDateOrString(type);
					case CellFlags.Number: return TypeConversionHelper.IsNotDateSimpleType(type);
					case CellFlags.Boolean: return TypeConversionHelper.IsNotDateType(type);
					default: throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Flags outside the four base types throw here. The constructor calls this, so such a
		/// column can never be built.
		/// </summary>
		private Type GetBaseType()
		{
			switch (flags & CellFlags.BaseTypeMask)
			{
				case CellFlags.String: return typeof(string);
				case CellFlags.DateTime: return TypeConversionHelper.DateType;
				case CellFlags.Number: return typeof(double);
				case CellFlags.Boolean: return typeof(bool);
				default: throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Gets or sets the name of this column.
		/// </summary>
		public string Name
		{
			get { return columnName; }
            set
			{
				// Validation comes first, and the table is renamed using the old name before the
				// field changes. If either call throws, the column keeps its old name.
				NameHelper.ValidateName(columnName, value, columns, "column", "value");
				GetTable().RenameColumn(columnName, value);
				columnName = value;
			}
		}

		/// <summary>
		/// Gets the index of this column in the associated table's collection of columns.
		/// </summary>
		public int IndexInDocument => indexInDocument;

        /// <summary>
		/// Gets or sets the type of data this column will contain.
		/// </summary>
		public Type Type
		{
			get { return dataType; }
            set
			{
				ArgumentGuard.CheckNotNull(value, nameof(value));
				if (this.CanConvertTo(value))
				{
					// The table check runs before the assignment, so if it throws the column keeps
					// its previous type.
					GetTable().ValidateColumnChange();
					dataType = value;
				}
				else
					throw new ArgumentException(string.Format("Can not convert values of type '{0}' to type '{1}'.", this.GetBaseType(), value), nameof(value));
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not this column can contain Nothing/null/DBNull values.
		/// </summary>
		public bool AllowsNull => (flags & CellFlags.AllowNull) != 0;

        internal DocumentTable GetTable() => columns.GetTable();

        internal CellFlags GetFlags() => flags;
	}

	/// <summary>
	/// Columns are added only through the internal AddColumn, in the order they are created.
	/// </summary>
	public class DocumentTableColumnCollection : IEnumerable, INamedCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTable table;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ArrayList columns = new ArrayList();

		internal DocumentTableColumnCollection(DocumentTable owner)
		{
			table = owner;
		}

		internal DocumentTableColumn AddColumn(int i, CellFlags type, string name, string defaultName)
		{
			DocumentTableColumn column = new DocumentTableColumn(this, i, type, name, defaultName);
			columns.Add(column);
			return column;
		}

		/// <summary>
		/// Gets an enumerator over this DocumentTableColumnCollection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether or not a column with the specified name exists in this collection.
		/// </summary>
		public bool Contains(string name)
		{
			return NameHelper.FindItem(this, name) != null;
		}

		/// <summary>
		/// Gets a value indicating whether or not the specified DocumentTableColumn is in this collection.
		/// </summary>
		public bool Contains(DocumentTableColumn column)
		{
			return columns.Contains(column);
		}

		/// <summary>
		/// Gets the zero-based index of the DocumentTableColumn with the specified name in this collection.
		/// </summary>
		public int IndexOf(string name)
		{
			return NameHelper.IndexOfItem(this, name);
		}

		/// <summary>
		/// Gets the zero-based index of the specified DocumentTableColumn in this collection.
		/// </summary>
		public int IndexOf(DocumentTableColumn column)
		{
			return columns.IndexOf(column);
		}

		/// <summary>
		/// Gets the DocumentTableColumn at the specified zero-based index in this collection.
		/// </summary>
		public DocumentTableColumn this[int index] => (DocumentTableColumn) columns[index];

        /// <summary>
        /// The explicit indexer lets name lookups reach columns through INamedCollection as
        /// INamed2.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[LabelAttribute2("Not needed in Java because of return type covariance.")]
		INamed2 INamedCollection.this[int value] => this[value];

        /// <summary>
		/// Gets the DocumentTableColumn with the specified name in this collection.
		/// </summary>
		public DocumentTableColumn this[string name] => (DocumentTableColumn) NameHelper.FindItem(this, name);

        /// <summary>
		/// The number of DocumentTableColumns in this collection.
		/// </summary>
		public int Count => columns.Count;

        internal DocumentTable GetTable() => table;
	}

	public class DocumentTableLoadArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly int tableIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private DocumentTableOptions options;
		/// <summary>
		/// Tables load unless a handler sets this to false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isLoaded = true;

		internal DocumentTableLoadArgs(int tableIndex)
		{
			this.tableIndex = tableIndex;
		}

		/// <summary>
		/// Gets the zero-based index of the table being loaded.
		/// </summary>
		public int TableIndex => tableIndex;

        /// <summary>
		/// Gets or sets a value indicating whether or not the table should be loaded.
		/// The default is true.
		/// </summary>
		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; }
		}

		/// <summary>
		/// Gets or sets options controlling how data will be read from the table.
		/// </summary>
		public DocumentTableOptions Options
		{
			get { return options; }
			set { options = value; }
		}
	}

	public class DocumentTableOptions : IRangeBounds
	{
		/// <summary>
		/// -1 on any bound means that bound is not limited.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int minRowIndex = -1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int maxRowIndex = -1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int minColumnIndex = -1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int maxColumnIndex = -1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool firstRowContainsColumnNames = false;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private object tag;

		/// <summary>
		/// Gets or sets the minimum zero-based index of the row to load or -1 to read all rows.
		/// The default is -1.
		/// </summary>
		public int MinRowIndex
		{
			get { return minRowIndex; }
			set { minRowIndex = value; }
		}

		/// <summary>
		/// Gets or sets the maximum zero-based index of the row to load or -1 to read all rows.
		/// The default is -1.
		/// </summary>
		public int MaxRowIndex
		{
			get { return maxRowIndex; }
			set { maxRowIndex = value; }
		}

		/// <summary>
		/// Gets or sets the minimum zero-based index of the column to load or -1 to read all columns.
		/// The default is -1.
		/// </summary>
		public int MinColumnIndex
		{
			get { return minColumnIndex; }
			set { minColumnIndex = value; }
		}

		/// <summary>
		/// Gets or sets the maximum zero-based index of the column to load or -1 to read all columns.
		/// The default is -1.
		/// </summary>
		public int MaxColumnIndex
		{
			get { return maxColumnIndex; }
			set { maxColumnIndex = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not the first row contains column names.
		/// </summary>
		public bool FirstRowContainsColumnNames
		{
			get { return firstRowContainsColumnNames; }
			set { firstRowContainsColumnNames = value; }
		}

        /// <summary>
        /// The tag is held for internal use and is never read by the public members.
        /// </summary>
        internal object GetTag() => tag;

        internal void SetTag(object value) => tag = value;
	}

	/// <summary>
	/// A relation only pairs two columns. Checks and registration with the table set happen in
	/// DocumentTableRelationCollection.Add.
	/// </summary>
	public class DocumentTableRelation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTableColumn parentColumn;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTableColumn childColumn;

		internal DocumentTableRelation(DocumentTableColumn parentColumn, DocumentTableColumn childColumn)
		{
			this.parentColumn = parentColumn;
			this.childColumn = childColumn;
		}

		/// <summary>
		/// The parent tables column.
		/// </summary>
		public DocumentTableColumn ParentColumn => parentColumn;

        /// <summary>
		/// The child tables column.
		/// </summary>
		public DocumentTableColumn ChildColumn => childColumn;
	}

	/// <summary>
	/// Represents a collection of DocumentTableRelation objects within as associated DocumentTableSet.
	/// </summary>
	public class DocumentTableRelationCollection : IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly DocumentTableSet tableSet;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ArrayList relations = new ArrayList();

		internal DocumentTableRelationCollection(DocumentTableSet owner)
		{
			tableSet = owner;
		}

		/// <summary>
		/// Relates two DocumentTableColumns together.
		/// </summary>
		/// <param name="parentColumn">The parent DocumentTableColumn</param>
		/// <param name="childColumn">The child DocumentTableColumn</param>
		/// <returns>The newly created DocumentTableRelation object</returns>
		public DocumentTableRelation Add(DocumentTableColumn parentColumn, DocumentTableColumn childColumn)
		{
			ArgumentGuard.CheckNotNull(parentColumn, "parentColumn");
			ArgumentGuard.CheckNotNull(childColumn, "childColumn");
			// A relation needs two distinct column objects, both in tables of this table set. Two
			// columns of the same table are accepted.
			if (parentColumn == childColumn) throw new ArgumentException("Parent and child columns must be represented by separate objects.");
			else if (parentColumn.GetTable().GetTableSet() != tableSet || childColumn.GetTable().GetTableSet() != tableSet)
				throw new ArgumentException("Parent and child columns must belong to tables of the same table set.");
			else
			{
				foreach (DocumentTableRelation relation in relations)
				{
					// The check runs in both directions, so after adding A to B, adding B to A is
					// also rejected as a duplicate.
					if (relation.ParentColumn == parentColumn && relation.ChildColumn == childColumn ||
					    relation.ParentColumn == childColumn && relation.ChildColumn == parentColumn) throw new ArgumentException("A relation with the specified parent and child columns already exists in the collection.");
				}
				DocumentTableRelation relation2 = new DocumentTableRelation(parentColumn, childColumn);
				// The table set is updated before the local list. If CreateRelation throws, the
				// list is unchanged. Both lists grow in the same order, and RemoveAt relies on
				// that when it uses one index for both.
				tableSet.CreateRelation(relation2);
				relations.Add(relation2);
				return relation2;
			}
		}

		/// <summary>
		/// Removes the specified relation from this collection.
		/// </summary>
		/// <param name="relation">The relation to remove</param>
		public void Remove(DocumentTableRelation relation)
		{
			int i = IndexOf(relation);
			// Removing a relation that is not in the collection does nothing.
			if (i != -1) RemoveAt(i);
		}

		/// <summary>
		/// Removes the relation from this collection with the specified index.
		/// </summary>
		/// <param name="index">The index of the relation to remove</param>
		public void RemoveAt(int index)
		{
			// The bounds are 0 and Count - 1, so on an empty collection the upper bound is -1 and
			// every index is rejected.
			ArgumentGuard.CheckInRange(index, 0, Count - 1, "index");
			// The table set entry at the same index is removed first, which keeps the two lists
			// aligned.
			tableSet.RemoveRelationAt(index);
			relations.RemoveAt(index);
		}

		/// <summary>
		/// Clears all relations from this collection.
		/// </summary>
		public void Clear()
		{
			// Both lists are cleared so they stay aligned.
			tableSet.ClearRelations();
			relations.Clear();
		}

		/// <summary>
		/// Gets an enumerator over this DocumentTableRelationCollection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return relations.GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether or not the specified DocumentTableRelation is in this collection.
		/// </summary>
		public bool Contains(DocumentTableRelation relation)
		{
			return relations.Contains(relation);
		}

		/// <summary>
		/// Gets the zero-based index of the specified DocumentTableRelation in this collection.
		/// </summary>
		public int IndexOf(DocumentTableRelation relation)
		{
			return relations.IndexOf(relation);
		}

		/// <summary>
		/// Gets the DocumentRelation at the specified zero-based index in this collection.
		/// </summary>
		public DocumentTableRelation this[int index] => (DocumentTableRelation) relations[index];

        /// <summary>
		/// The number of DocumentRelations in this collection.
		/// </summary>
		public int Count => relations.Count;
	}
}
