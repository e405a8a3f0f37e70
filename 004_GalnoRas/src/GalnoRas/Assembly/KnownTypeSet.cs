using System;
using System.Collections;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Set of types well known to the document assembler.
	/// </summary>
	public class KnownTypeSet : IEnumerable
	{
		/// <summary>
		/// Add, Remove, Clear, enumeration and Count all go through this one collection, so the set
		/// keeps no state of its own.
		/// </summary>
		readonly MergeContext2 mergeContext;

		/// <summary>
		/// Cannot be created outside this assembly; each DocumentAssembler creates its own.
		/// </summary>
		internal KnownTypeSet()
		{
			this.mergeContext = new MergeContext2();
		}

		/// <summary>
		/// Adds a known type.
		/// </summary>
		/// <param name="type">Type to add.</param>
		public void Add(Type type)
		{
			mergeContext.GetKnownTypes().Add(type);
		}

		/// <summary>
		/// Removes a known type.
		/// </summary>
		/// <param name="type">Type to remove.</param>
		public void Remove(Type type)
		{
			mergeContext.GetKnownTypes().Remove(type);
		}

		/// <summary>
		/// Clears the set.
		/// </summary>
		public void Clear()
		{
			mergeContext.GetKnownTypes().Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return mergeContext.GetKnownTypes().GetEnumerator();
		}

		/// <summary>
		/// Gets a number of types in the set.
		/// </summary>
		public int Count
		{
			get { return mergeContext.GetKnownTypes().GetCount(); }
		}
	}
}
