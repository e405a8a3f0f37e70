/*
 * Exception that can carry the collection and index involved, plus an inner exception that is kept
 * in its own field rather than passed to the base constructor.
 */
using System;
using System.Diagnostics;

[Serializable]
internal sealed class CollectionIndexException : AppException
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Exception innerException;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChainSource collection;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index = -1;

	public CollectionIndexException()
	{
	}

	public CollectionIndexException(string message)
		: base(message)
	{
	}

	public CollectionIndexException(string message, Exception inner)
		: base(message)
	{
		innerException = inner;
	}

	public CollectionIndexException(string message, Exception inner, ChainSource collection, int index)
		: base(message)
	{
		// Index -1 means no position; any other index needs a collection and must be below the
		// count of collection.aqgx(), or this constructor throws.
		if (collection == null && index != -1)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188365944));
		}
		if (index < -1 || (collection != null && index >= collection.aqgx().Count))
		{
			throw new IndexOutOfRangeException(StringPool.Lookup(-188366218));
		}
		innerException = inner;
		this.collection = collection;
		this.index = index;
	}

	/// <summary>
	/// Uses the inner exception's message only when the base message is null, and returns null when
	/// neither exists.
	/// </summary>
	public override string Message
	{
		get
		{
			string message = base.Message;
			if (message != null)
			{
				return message;
			}
			if (innerException != null)
			{
				return innerException.Message;
			}
			return null;
		}
	}

	public ChainSource GetCollection()
	{
		return collection;
	}

	public int GetIndex()
	{
		return index;
	}
}
