using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A sequence of values iterated one element at a time.
/// </summary>
/// <typeparam name="T0"></typeparam>
internal abstract class ValueSequence<T0>
{
	/// <summary>
	/// The current pointer inside collection elements.
	/// </summary>
	protected int pointer;

	/// <summary>
	/// The single element, used while the collection holds no more than one.
	/// </summary>
	protected T0 Single;

	/// <summary>
	/// The element list.
	/// </summary>
	protected IList<T0> cloneList;

	/// <summary>
	/// Whether the iteration was reset.
	/// </summary>
	protected bool isReset;

	/// <summary>
	/// The collection name.
	/// </summary>
	protected string collectionName;

	/// <summary>
	/// The accessor.
	/// </summary>
	protected IDynamicAccessor accessor;

	/// <summary>
	/// Initializes a new instance of the <see cref="ValueSequence{T0}"/> class.
	/// </summary>
	/// <param name="accessor">The accessor.</param>
	/// <param name="collectionType">The name of the collection</param>
	public ValueSequence(IDynamicAccessor accessor, string collectionType)
	{
		this.collectionName = collectionType ;
		this.accessor = accessor ;
	}

	/// <summary>Initializes a new instance of the <see cref="ValueSequence{T0}"/> class.</summary>
	/// <param name="accessor">The accessor.</param>
	/// <param name="collectionType">The name of the collection</param>
	/// <param name="firstClone">The first element.</param>
	public ValueSequence(IDynamicAccessor accessor, string collectionType, T0 firstClone) : this(accessor, collectionType) => Add(firstClone);

	/// <summary>Initializes a new instance of the <see cref="ValueSequence{T0}"/> class.</summary>
	/// <param name="accessor">The accessor.</param>
	/// <param name="collectionType">The name of the collection</param>
	/// <param name="cloneList">The element list.</param>
	public ValueSequence(IDynamicAccessor accessor, string collectionType, IList<T0> cloneList) : this(accessor, collectionType)
	{
		Single = default(T0);
		this.cloneList = cloneList;
	}

	/// <summary>Initializes a new instance of the <see cref="ValueSequence{T0}"/> class.</summary>
	/// <param name="accessor">The accessor.</param>
	/// <param name="collectionType">The name of the collection</param>
	/// <param name="cloneCollection">The elements to copy.</param>
	[Obsolete("This constructor is for internal use only and might be phased out soon. Use instead the one with IList<T>.")]
	public ValueSequence(IDynamicAccessor accessor, string collectionType, IList cloneCollection) : this(accessor, collectionType)
	{
		T0 item = default;
		Single = default(T0);
		cloneList = new List<T0>();
		if (cloneCollection != null)
		{
			foreach (T0 cloneObj in cloneCollection)
			{
				item = cloneObj;
				cloneList.Add(item);
			}
		}
	}

	/// <summary>Adds the element.</summary>
	/// <param name="elem">The element to add.</param>
	public void Add(T0 elem)
	{
		// Null elements are ignored, so the count never includes them.
		if (elem == null)
		{
			return;
		}
		if (cloneList != null)
		{
			cloneList.Add(elem);
			return;
		}
		// One non-null element is kept in Single without allocating a list. The second element
		// moves both into a list.
		if (Single == null)
		{
			Single = elem;
			return;
		}
		cloneList = new List<T0>(5);
		cloneList.Add(Single);
		Single = default(T0);
		cloneList.Add(elem);
	}

	/// <summary>Resets the collection iteration.</summary>
	public virtual void Reset()
	{
		pointer = 0;
		isReset = true;
	}

	/// <summary>Indicates if current collection has consecutive elements.</summary>
	/// <returns>true, if current collection has consecutive elements; otherwise returns false.</returns>
	public bool HasNext()
	{
		// Single is yielded once. After that, only the list, if any, decides.
		if (Single != null && pointer < 1)
		{
			return true;
		}
		if (cloneList == null)
		{
			return false;
		}
		return pointer < cloneList.Count;
	}

	/// <summary>Gets the next element in collection.</summary>
	/// <returns>Next element in collection.</returns>
	public virtual object GetNext()
	{
		return NextItem();
	}

	/// <summary>
	/// Generic element processing routine.
	/// </summary>
	/// <returns>The current element.</returns>
	protected object NextItem()
	{
		// An empty sequence throws rather than returning null.
		int cloneCount = GetCount();
		if (cloneCount == 0)
		{
			throw new EmptySequenceException(collectionName);
		}
		// Reading past the end repeats the only element when there is one. Otherwise it throws.
		if (pointer >= cloneCount)
		{
			if (cloneCount == 1)
			{
				return ConvertItem(Single != null ? Single : cloneList[0]);
			}
			throw new CustomMessageException(collectionName);
		}
		if (Single != null)
		{
			pointer++;
			return ConvertItem(Single);
		}
		return ConvertItem(cloneList[pointer++]);
	}

	/// <summary>Default element conversion method.</summary>
	/// <param name="cloneObj">A collection's element.</param>
	/// <returns>The element as an object.</returns>
	protected virtual object ConvertItem(T0 cloneObj)
	{
		return cloneObj;
	}

	/// <summary>Counts collection's elements.</summary>
	/// <returns>A number of element in collection.</returns>
	public int GetCount()
	{
		// Single and the list are never both populated through Add, so this count is exact in that
		// case.
		if (Single != null)
		{
			return 1;
		}
		if (cloneList != null)
		{
			return cloneList.Count;
		}
		return 0;
	}

	/// <summary>The get collection name.</summary>
	/// <returns>The collection name.</returns>
	public string GetName()
	{
		return collectionName;
	}
}
