/*
 * Builds array allocators and serves as their shared base. Create maps SizeMode.ExactSize and
 * ExactOrGreaterSize to the two concrete allocators and throws NotSupportedException for any other
 * mode. EnsureCapacity uses the optional element factory to fill newly added slots.
 */
using System;

internal abstract class ArrayAllocator2<T0> : IArrayAllocator<T0>
{
	public static IArrayAllocator<T0> Create(SizeMode mode)
	{
		return ArrayAllocator2<T0>.Create(mode, null);
	}

	public static IArrayAllocator<T0> Create(SizeMode mode, ElementFactory<T0> factory)
	{
		SizeMode sizeMode = mode;
		if (sizeMode == SizeMode.ExactSize)
		{
			return new ExactSizeAllocator<T0>(factory);
		}
		if (sizeMode != SizeMode.ExactOrGreaterSize)
		{
			throw new NotSupportedException(ResourceCache.Lookup(596686891) + mode.ToString());
		}
		return new GreaterSizeAllocator<T0>(factory);
	}

	protected ArrayAllocator2(ElementFactory<T0> factory)
	{
		this.elementFactory = factory;
	}

	public abstract T0[] Allocate(int size);

	public abstract void Reset();

	/// <summary>
	/// Grows the array but never shrinks it. Only slots from the old length upward get factory
	/// values; for example, growing from length 4 to size 6 fills indices 4 and 5, and a null array
	/// gets every slot filled.
	/// </summary>
	protected void EnsureCapacity(ref T0[] array, int size)
	{
		int oldLength = 0;
		if (array == null)
		{
			array = new T0[size];
		}
		else
		{
			oldLength = array.Length;
			if (oldLength < size)
			{
				Array.Resize<T0>(ref array, size);
			}
		}
		if (this.elementFactory != null && oldLength < size)
		{
			for (int i = oldLength; i < size; i++)
			{
				array[i] = this.elementFactory();
			}
		}
	}

	protected readonly ElementFactory<T0> elementFactory;
}
