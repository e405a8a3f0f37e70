/*
 * Wraps an ArrayView<object> with indexed access, typed getters and enumeration. Every public
 * constructor ends in the private one, which stores the view. The size, enumerable and params
 * forms first turn their input into an object array. The typed getters read through the indexer,
 * so they follow its range rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class ObjectArrayList : StyleNode2, IEnumerable<object>, IEnumerable
{
	private ArrayView<object> _list;

	private bool _isReadOnly;

	public ObjectArrayList(params object[] items)
		: this(new ArrayView<object>(items, 0, items.Length))
	{
	}

	public ObjectArrayList(ObjectArrayList collection, int index, int count)
		: this(new ArrayView<object>(collection.GetItems(), index, count))
	{
	}

	public ObjectArrayList(IEnumerable<object> collection)
		: this(CollectionExtensions2.ToObjectArray(collection))
	{
	}

	/// <summary>
	/// Reuses the view returned by the other list's GetItems instead of building a new array from
	/// its items.
	/// </summary>
	public ObjectArrayList(ObjectArrayList collection)
		: this(collection.GetItems())
	{
	}

	/// <summary>
	/// Binds to the params constructor, so a size of 3 gives three null slots and a Count of 3.
	/// </summary>
	public ObjectArrayList(int size)
		: this(new object[size])
	{
	}

	private ObjectArrayList(ArrayView<object> list)
		: base(false)
	{
		SetItems(list);
	}

	public ArrayView<object> GetItems()
	{
		return _list;
	}

	public void SetItems(ArrayView<object> value)
	{
		_list = value;
	}

	public bool IsReadOnly()
	{
		return _isReadOnly;
	}

	public void SetReadOnly(bool value)
	{
		_isReadOnly = value;
	}

	public int Count()
	{
		return GetItems().Length;
	}

	public object this[int index]
	{
		get
		{
			return GetItems()[index];
		}
		set
		{
			GetItems()[index] = value;
		}
	}

	public object GetItem(int index)
	{
		return this[index];
	}

	public int GetInt(int index)
	{
		// Convert.ToInt32 turns a null item into 0 and a string such as "42" into 42. Items it
		// can't convert raise an exception.
		return Convert.ToInt32(this[index]);
	}

	public float GetFloat(int index)
	{
		return Convert.ToSingle(this[index]);
	}

	public double GetDouble(int index)
	{
		return Convert.ToDouble(this[index]);
	}

	public string GetString(int index)
	{
		// A null item yields null instead of throwing.
		return GetItem(index)?.ToString();
	}

	public ObjectArrayList GetList(int index)
	{
		// Returns null when the item is null or isn't an ObjectArrayList. GetNode does the same
		// for PropertyDictionary.
		return GetItem(index) as ObjectArrayList;
	}

	public PropertyDictionary GetNode(int index)
	{
		return GetItem(index) as PropertyDictionary;
	}

	public void SetItem(int index, object value)
	{
		this[index] = value;
	}

	public T[] ToArray<T>()
	{
		return GetItems().ToArray<T>();
	}

	public void AddRange(ObjectArrayList collection, int index, int count)
	{
		if (collection == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522692497));
		}
		// The null check is the only work done here; the range itself is handed to the view's
		// CopyFrom.
		GetItems().CopyFrom(collection.GetItems(), index, count);
	}

	public void AddRange(object[] collection, int index, int count)
	{
		if (collection == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522692506));
		}
		GetItems().CopyFrom(collection, index, count);
	}

	public IEnumerator<object> GetEnumerator()
	{
		return GetItems().GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public Transform2D ToNativeList()
	{
		return AffineMatrixUtils.FromValueList(this);
	}
}
