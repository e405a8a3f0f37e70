/*
 * Exposes either a generic collection or a non-generic IList through both the generic and the
 * non-generic collection interfaces. Exactly one of genericCollection and list is set, and an
 * IList that also implements ICollection<T> is stored as the generic one. Each member forwards to
 * whichever field is set. Index-based IList members work only on the non-generic list and throw
 * otherwise. Values that arrive through object-typed members are checked against T before they are
 * cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

internal sealed class CollectionWrapper<T> : ICollection<T>, ICollection, IList, fed
{
    private readonly IList list;
    private readonly ICollection<T> genericCollection;
    private object syncRoot;

    public CollectionWrapper(IList values)
    {
		// The argument check runs first. An IList that also implements ICollection<T> is kept as
		// generic, so every later call takes the generic path.
		ArgumentCheck.agsu(values, nameof (values));
		ICollection<T> collection = values as ICollection<T>;
		if (collection == null)
		{
			this.list = values;
			return;
		}
		this.genericCollection = collection;
	}

    public CollectionWrapper(ICollection<T> values)
    {
		ArgumentCheck.agsu(values, nameof (values));
		this.genericCollection = values;
	}

    public void Add(T item)
    {
        if (this.genericCollection != null)
        {
            this.genericCollection.Add(item);
            return;
        }
        this.list.Add(item);
    }

    public void Clear()
    {
        if (this.genericCollection != null)
        {
            this.genericCollection.Clear();
            return;
        }
        this.list.Clear();
    }

    public bool Contains(T item)
    {
		if (this.genericCollection != null)
		{
			return this.genericCollection.Contains(item);
		}
		return this.list.Contains(item);
	}

    public void CopyTo(T[] array, int arrayIndex)
    {
		if (this.genericCollection != null)
		{
			this.genericCollection.CopyTo(array, arrayIndex);
			return;
		}
		this.list.CopyTo(array, arrayIndex);
	}

    public int Count
    {
        get
        {
            if (this.genericCollection != null)
            {
                return this.genericCollection.Count;
            }
            return this.list.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            if (this.genericCollection != null)
            {
                return this.genericCollection.IsReadOnly;
            }
            return this.list.IsReadOnly;
        }
    }

    public bool Remove(T item)
    {
        if (this.genericCollection != null)
        {
            return this.genericCollection.Remove(item);
        }
        // The non-generic Remove returns nothing, so Contains is checked first to produce the bool
        // result, which searches the list twice.
        bool flag = this.list.Contains(item);
        if (flag)
        {
            this.list.Remove(item);
        }
        return flag;
    }

    public IEnumerator<T> GetEnumerator()
    {
        if (this.genericCollection != null)
        {
            return this.genericCollection.GetEnumerator();
        }
        // Cast<T> throws InvalidCastException while enumerating if an element is not a T.
        return this.list.Cast<T>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        IEnumerable enumerable = (IEnumerable)this.genericCollection ?? (IEnumerable)this.list;
        return enumerable.GetEnumerator();
    }

    int IList.Add(object value)
    {
		CollectionWrapper<T>.VerifyValueType(value);
		this.Add((T)value);
		// Assumes the item was appended at the end. For example, a wrapper holding 3 items has a
		// Count of 4 after the add and returns index 3.
		return this.Count - 1;
	}

    bool IList.Contains(object value)
    {
		// An incompatible value, such as a string when T is int, gives false instead of a cast
		// exception.
		return CollectionWrapper<T>.IsCompatibleObject(value) && this.Contains((T)value);
	}

    int IList.IndexOf(object value)
    {
        if (this.genericCollection != null)
        {
			throw new InvalidOperationException("Cannot call IndexOf on a ReadOnlyCollection<T> wrapping a Collection<T>");
		}
		if (CollectionWrapper<T>.IsCompatibleObject(value))
		{
			return this.list.IndexOf((T)value);
		}
		return -1;
	}

    void IList.RemoveAt(int index)
    {
		if (this.genericCollection != null)
		{
			throw new InvalidOperationException("Cannot call RemoveAt on a ReadOnlyCollection<T> wrapping a Collection<T>");
		}
		this.list.RemoveAt(index);
	}

    void IList.Insert(int index, object value)
    {
		if (this.genericCollection != null)
		{
			throw new InvalidOperationException("Cannot call Insert on a ReadOnlyCollection<T> wrapping a Collection<T>");
		}
		CollectionWrapper<T>.VerifyValueType(value);
		this.list.Insert(index, (T)value);
	}

    bool IList.IsFixedSize
    {
        get
        {
            if (this.genericCollection != null)
            {
                // A generic collection has no fixed-size flag, so its read-only flag is reported
                // instead.
                return this.genericCollection.IsReadOnly;
            }
            return this.list.IsFixedSize;
        }
    }

    void IList.Remove(object value)
    {
		// Incompatible values are ignored without throwing.
		if (CollectionWrapper<T>.IsCompatibleObject(value))
		{
			this.Remove((T)value);
		}
	}

    object IList.this[int index]
    {
        get
        {
			if (this.genericCollection != null)
			{
				throw new InvalidOperationException("Cannot set value on a ReadOnlyCollection<T> wrapping a Collection<T>");
			}
			return this.list[index];
		}
        set
        {
			if (this.genericCollection != null)
			{
				throw new InvalidOperationException("Cannot set value on a ReadOnlyCollection<T> wrapping a Collection<T>");
			}
			CollectionWrapper<T>.VerifyValueType(value);
			this.list[index] = (T)value;
		}
    }

    void ICollection.CopyTo(Array array, int arrayIndex)
    {
        // The cast needs a T[]; any other array type throws InvalidCastException.
        this.CopyTo((T[])array, arrayIndex);
    }

    bool ICollection.IsSynchronized
    {
        get
        {
			return false;
		}
    }

    object ICollection.SyncRoot
    {
        get
        {
            if (this.syncRoot == null)
            {
                // CompareExchange stores the new object only while the field is still null, so
                // concurrent first calls all return the same instance.
                Interlocked.CompareExchange(ref this.syncRoot, new object(), null);
            }
            return this.syncRoot;
        }
    }

    private static void VerifyValueType(object value)
	{
		if (!CollectionWrapper<T>.IsCompatibleObject(value))
		{
			throw new ArgumentException(KeyComparisons.pyr(@"识Ҹ⺝榜複뚞войોце낅鰼ڪ舮䱛맽䜿웁劃訅젍棚䩱渕錐诽즏៑Ⴉ뜍䆛Ⳉ솳㲙鰻ᅽᪿ┩੿譙爛䝝痟ﮡٝ꫟", CultureInfo.InvariantCulture, value, typeof(T)), @"湥㡥捥⽴返✷敳㡤慷施灢敨析⹬ǳ㫲넲㨲툀妲쾀咲푀紲璀");
		}
	}

    private static bool IsCompatibleObject(object value)
	{
		// Accepts any T. Null is accepted unless T is a value type for which NullableHelper.mpl
		// returns false. For example, with T = string, null passes because string is not a value
		// type.
		if (!(value is T) && (value != null || (TypeReflectionExtensions.IsValueTypeOf(typeof(T)) && !NullableHelper.mpl(typeof(T)))))
		{
			return false;
		}
		return true;
	}

	public object GetInnerCollection()
	{
		// Returns whichever backing collection is set, preferring the generic one.
		object collection = this.genericCollection;
		if (collection == null)
		{
			collection = this.list;
		}
		return collection;
	}
}
