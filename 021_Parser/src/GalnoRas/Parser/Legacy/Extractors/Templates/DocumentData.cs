/*
 * Holds the results of applying a template to a document: extracted fields and extracted tables.
 * Fields are kept twice, in an ordered list and in an index by upper-cased name. AddDataField is
 * the only place either is filled, so the list and the index stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class DocumentData
	{
		/// <summary>
		/// Maps a field name to every field added under it, since several fields may share one
		/// name; each list keeps insertion order.
		/// </summary>
		private readonly Dictionary<string, List<DocumentDataField>> dataFieldsByName;
		private readonly List<DocumentDataField> dataFields;
		private readonly List<DocumentDataTable> dataTables;

		public DocumentData()
		{
			dataFieldsByName = new Dictionary<string, List<DocumentDataField>>();
			dataFields = new List<DocumentDataField>();
			dataTables = new List<DocumentDataTable>();
		}

		public int Count
		{
		    get
		    {
		        return dataFields.Count;
		    }
		}

		public DocumentDataField this[int index]
		{
		    get
		    {
		        return dataFields[index];
		    }
		}

		/// <summary>
		/// Lookup ignores case because the key is upper-cased here and DocumentDataField
		/// upper-cases its own name, so "total" finds fields built as "Total". A null or unknown
		/// name gives a new empty list; a known name gives the list held in the index.
		/// </summary>
		public IList<DocumentDataField> GetDataFieldsByName(string fieldName)
		{
		    if (fieldName == null)
		    {
		        return new List<DocumentDataField>();
		    }
			var key = fieldName.ToUpperInvariant();
			if (!dataFieldsByName.ContainsKey(key))
			{
				return new List<DocumentDataField>();
			}
			return dataFieldsByName[key];
		}

		public void AddDataField(DocumentDataField dataField)
		{
		    if (dataField == null)
		    {
		        throw new ArgumentNullException("dataField");
		    }
			if (!dataFieldsByName.ContainsKey(dataField.FieldName))
			{
				dataFieldsByName[dataField.FieldName] = new List<DocumentDataField>();
			}
			dataFieldsByName[dataField.FieldName].Add(dataField);
			dataFields.Add(dataField);
		}

		/// <summary>
		/// Adds in order and throws at the first null element; fields before it stay added.
		/// </summary>
		public void AddDataFields(IEnumerable<DocumentDataField> dataFields)
		{
		    DocumentDataField dataField = null;
		    foreach (var x in dataFields)
		    {
		        dataField = x;
		        if (dataField == null)
		        {
		            throw new InvalidOperationException("InconsistentData");
		        }
		        AddDataField(dataField);
		    }
		}

		/// <summary>
		/// A read-only wrapper over the internal list: callers can't add through it, but they see
		/// tables added later.
		/// </summary>
		public IList<DocumentDataTable> GetDataTables()
		{
		    return new ReadOnlyCollection<DocumentDataTable>(dataTables);
		}

		public void AddDataTable(DocumentDataTable dataTable)
		{
		    if (dataTable == null)
		    {
		        throw new ArgumentNullException("dataTable");
		    }
		    dataTables.Add(dataTable);
		}
	}
}
