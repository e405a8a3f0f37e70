using System;
using System.Collections;
using Aspose.Cells;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents the collection containing the Name objects.
	/// </summary>
	public class GridNameCollection
	{
		private NameList m_names;
		/// <summary>
		/// Each mutating method below calls tsx on this once, after the list has changed. Setting
		/// Text, RefersTo or SheetIndex on a GridName does not call it.
		/// </summary>
		private ChangeNotifier m_workbook;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="names">The underlying name list.</param>
		/// <param name="workbook">The object notified when the names change.</param>
		internal GridNameCollection(NameList names, ChangeNotifier workbook)
		{
			this.m_names = names;
			this.m_workbook = workbook;
		}

		/// <summary>
		/// Indexer of the GridNameCollection.
		/// </summary>
		public GridName this[int index]
		{
			get 
			{
				NameStorage name = m_names[index];

				// A new wrapper is made on every read, so two reads of one index give different
				// objects. A null entry yields null rather than a wrapper.
				return (name == null) ? null : new GridName(name);
			}
		}

		/// <summary>
		/// returns the count of names.
		/// </summary>
		public int Count
		{
			get
			{
				return m_names.Count;
			}
		}

		/// <summary>
		/// Implements the GetEnumerator() method supporting the foreach statement in C#.
		/// </summary>
		/// <returns>IEnumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			return new NameEnumerator(m_names.GetEnumerator());
		}

		/// <summary>
		/// Adds a new cell range name to the collection with the specified range refersTo(e.g. "A1", "A1:C3").
		/// If the collection already contains a name that matches text, the refersTo range would be overwritten.
		/// </summary>
		/// <param name="text">The text(name) of the corresponding cell range.</param>
		/// <param name="refersTo">The reference address of the corresponding cell range in A1 or R1C1 notation or ODF format.</param>
		/// <returns>The added name's index.</returns>
		public int Add(String text, String refersTo)
		{
			int nameIndex = m_names.bztq(text);
			// This needs a non-null entry at the index bztq returns, or this line throws.
			this[nameIndex].RefersTo = refersTo;
			this.m_workbook.tsx();
			return nameIndex;
		}

		/// <summary>
		/// Adds a new cell range name to the collection with the specified range refersTo(e.g. "A1", "A1:C3") and worksheet index(sheetIndex).
		/// If the collection already contains a name that matches text, the refersTo range would be overwritten.
		/// </summary>
		/// <param name="sheetIndex">The name's worksheet index.</param>
		/// <param name="text">The text(name) of the corresponding cell range.</param>
		/// <param name="refersTo">The reference address of the corresponding cell range in A1 or R1C1 notation or ODF format.</param>
		/// <returns>The added name's index.</returns>
		public int Add(int sheetIndex, String text, String refersTo)
		{
			int nameIndex = m_names.bztq(text);

			GridName name = this[nameIndex];
			name.RefersTo = refersTo;
			name.SheetIndex = sheetIndex;
			// Notify only after both fields are written, so the refresh sees the final reference
			// and sheet index.
			this.m_workbook.tsx();
			return nameIndex;
		}

		/// <summary>
		/// Removes a cell range name from the collection by its name array.
		/// </summary>
		/// <param name="names">the name array of the Name objects to be deleted.</param>
		public void Remove(string[] names)
		{
			// This is an overload of the same member Add uses, picked by the string[] argument.
			this.m_names.bztq(names);
			this.m_workbook.tsx();
		}

		/// <summary>
		/// Removes a cell range name from the collection by its order.
		/// </summary>
		/// <param name="index">Index of the Name object to be deleted.</param>
		public void RemoveAt(int index)
		{
			m_names.bztr(index);
			m_workbook.tsx();
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			m_names.bzts();
			m_workbook.tsx();
		}
	}
}
