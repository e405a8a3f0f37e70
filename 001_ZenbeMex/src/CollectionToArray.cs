using System;
using System.Collections.Generic;

/// <summary>
/// Gives access to the items of an entire collection.
/// </summary>
internal sealed class CollectionToArray<T0, T1>
{
	/// <summary>
	/// The collection whose items are returned.
	/// </summary>
	private readonly ICollection<T1> collection;


	/// <summary>
	/// Initializes a new instance of the <see cref="CollectionToArray{T0, T1}"/> with a specified collection.
	/// </summary>
	/// <param name="collection">The collection whose items are returned.</param>
	public CollectionToArray(ICollection<T1> collection)
	{
		// Null is rejected here, so ToArray never sees a null collection.
		this.collection = collection ?? throw new ArgumentNullException(StringTable2.Lookup(-2077862748));
	}


	/// <summary>
	/// Copies all items of the collection into a new array of the same size.
	/// </summary>
	/// <returns>Array that contains all items of the collection.</returns>
	public T1[] ToArray()
	{
		// Count is read before CopyTo, so the collection must not change size in between. An empty
		// collection gives an empty array.
		T1[] result = new T1[this.collection.Count];
		this.collection.CopyTo(result, 0);
		return result;
	}
}
