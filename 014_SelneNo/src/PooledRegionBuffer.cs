/*
 * Holds a rectangular region, an index, capacity, count and flags, plus an int list and a float
 * list. Dispose clears the arrays behind those lists and keeps them in a per-instance pool capped
 * at 1,048,576 elements in total. It then disposes and drops both lists. Rent takes a pooled array
 * of the requested element type and minimum length and wraps it back into a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class PooledRegionBuffer : IDisposable
{
	protected PooledRegionBuffer()
	{
	}

	/// <summary>
	/// Runs Dispose from the finalizer and discards any exception, since an exception escaping a
	/// finalizer ends the process.
	/// </summary>
	~PooledRegionBuffer()
	{
		try
		{
			this.Dispose();
		}
		catch
		{
		}
	}

	public int GetLeft()
	{
		return this.left;
	}

	public void SetLeft(int value)
	{
		this.left = value;
	}

	public int GetTop()
	{
		return this.top;
	}

	public void SetTop(int value)
	{
		this.top = value;
	}

	public int GetRight()
	{
		return this.right;
	}

	public void SetRight(int value)
	{
		this.right = value;
	}

	public int GetBottom()
	{
		return this.bottom;
	}

	public void SetBottom(int value)
	{
		this.bottom = value;
	}

	/// <summary>
	/// Multiplies width by height in int and then reinterprets the result as uint, so edges
	/// (0,0,100,50) give 5000.
	/// </summary>
	public uint GetArea()
	{
		return (uint)((this.GetRight() - this.GetLeft()) * (this.GetBottom() - this.GetTop()));
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		this.index = value;
	}

	public uint GetCapacity()
	{
		return this.capacity;
	}

	public void SetCapacity(uint value)
	{
		this.capacity = value;
	}

	public uint GetCount()
	{
		return this.count;
	}

	public void SetCount(uint value)
	{
		this.count = value;
	}

	public IList<int> GetIntData()
	{
		return this.intData;
	}

	private void SetIntData(IList<int> value)
	{
		this.intData = value;
	}

	public IList<float> GetFloatData()
	{
		return this.floatData;
	}

	private void SetFloatData(IList<float> value)
	{
		this.floatData = value;
	}

	public uint GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(uint value)
	{
		this.flags = value;
	}

	/// <summary>
	/// Each list goes through the same three steps: recycle its backing array if it has one,
	/// dispose the list if possible, then clear the field. SuppressFinalize then stops the
	/// finalizer from repeating this work.
	/// </summary>
	public void Dispose()
	{
		int[] intArray;
		if (ArrayCopier.TryGetIntArray(this.GetIntData(), out intArray))
		{
			this.Recycle(intArray);
		}
		ArrayCopier.DisposeIfPossible<int>(this.GetIntData());
		this.SetIntData(null);
		float[] floatArray;
		if (ArrayCopier.TryGetFloatArray(this.GetFloatData(), out floatArray))
		{
			this.Recycle(floatArray);
		}
		ArrayCopier.DisposeIfPossible<float>(this.GetFloatData());
		this.SetFloatData(null);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// An array is pooled only if the running total stays within 1,048,576 elements. With 1,000,000
	/// already pooled, a 100,000-element array is refused and left uncleared, and the method
	/// returns false. Accepted arrays are zeroed first.
	/// </summary>
	private bool Recycle(Array array)
	{
		int newLength = this.pooledLength + array.Length;
		if (newLength <= 1048576)
		{
			Array.Clear(array, 0, array.Length);
			this.pool.Add(array);
			this.pooledLength = newLength;
		}
		return newLength <= 1048576;
	}

	/// <summary>
	/// T must be IList&lt;int&gt; or IList&lt;float&gt;, otherwise ArgumentException is thrown. The
	/// first pooled array of exactly that array type with enough length is removed and wrapped.
	/// When none fits, every pooled array of that type is discarded and null is returned.
	/// </summary>
	private T Rent<T>(long minLength) where T : class
	{
		PooledRegionBuffer.ArrayMatcher<T> matcher = new PooledRegionBuffer.ArrayMatcher<T>();
		matcher.MinLength = minLength;
		matcher.ArrayType = null;
		if (typeof(T) == typeof(IList<int>))
		{
			matcher.ArrayType = typeof(int[]);
		}
		else if (typeof(T) == typeof(IList<float>))
		{
			matcher.ArrayType = typeof(float[]);
		}
		else
		{
			throw new ArgumentException(string.Format(StringTable.GetString(1522705656), typeof(T)));
		}
		Array array = this.pool.Find(new Predicate<Array>(matcher.IsSuitable));
		if (array != null)
		{
			this.pool.Remove(array);
		}
		else
		{
			this.pool.RemoveAll(new Predicate<Array>(matcher.IsSameType));
		}
		if (array != null)
		{
			int[] intArray = array as int[];
			if (intArray != null)
			{
				return (T)((object)ArrayCopier.Wrap(intArray));
			}
			float[] floatArray = array as float[];
			if (floatArray != null)
			{
				return (T)((object)ArrayCopier.Wrap(floatArray));
			}
		}
		return default(T);
	}

	private const int MaxPooledLength = 1048576;

	private int pooledLength;

	private int left;

	private int top;

	private int right;

	private int bottom;

	private int index;

	private uint capacity;

	private uint count;

	private IList<int> intData;

	private IList<float> floatData;

	private uint flags;

	private readonly List<Array> pool = new List<Array>();

	/// <summary>
	/// Carries the type and length criteria into the List predicates. IsSuitable needs both an
	/// exact type match and enough length, while IsSameType checks the type only.
	/// </summary>
	private sealed class ArrayMatcher<T0> where T0 : class
	{
		public ArrayMatcher()
		{
		}

		internal bool IsSuitable(Array array)
		{
			return array.GetType() == this.ArrayType && (long)array.Length >= this.MinLength;
		}

		internal bool IsSameType(Array array)
		{
			return array.GetType() == this.ArrayType;
		}

		public long MinLength;

		public Type ArrayType;
	}
}
