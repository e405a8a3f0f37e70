using System;
using System.Collections;

/// <summary>
/// Provides a strong-typed collection of <c>ItemCollection</c> objects.
/// </summary>
/// <remarks>
/// <c>ChunkList</c> class derives from <c>System.Collections.CollectionBase</c>.
/// </remarks>
sealed class ChunkList : CollectionBase
{
	/// <summary>
	/// Initializes a new instance of the ChunkList class.
	/// </summary>
	public ChunkList()
	{
	}

	/// <summary>
	/// Adds an <c>ItemCollection</c> object at the end of the collection.
	/// </summary>
	public void Add(ItemCollection Value)
	{
		// Typed access keeps the list to ItemCollection. An item of another type added through
		// IList would make the indexer throw InvalidCastException.
		List.Add(Value);
	}

	/// <summary>
	/// Indexer of the ChunkList class.
	/// </summary>
	public ItemCollection this[Int32 Index]
	{
		get
		{
			return ((ItemCollection)(List[Index]));
		}
	}
}
