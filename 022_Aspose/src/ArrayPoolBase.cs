/*
 * Base for array pools: chooses a concrete pool by mode and grows arrays through EnsureLength,
 * filling new slots from an optional item factory.
 */
using System;


internal abstract class ArrayPoolBase<T0> : IBufferPool<T0>
{
    protected readonly Provider<T0> itemFactory;

    public abstract T0[] Rent(int length);

    public abstract void Clear();

    protected ArrayPoolBase(Provider<T0> itemFactory)
    {
        this.itemFactory = itemFactory;
    }

    public static IBufferPool<T0> Create(ArrayPoolMode mode)
    {
        return ArrayPoolBase<T0>.CreateWithFactory(mode, null);
    }

    /// <summary>
    /// ExactSize yields CachedArrayFactory and ExactOrGreaterSize yields ArrayBuffer; any other
    /// mode throws NotSupportedException.
    /// </summary>
    public static IBufferPool<T0> CreateWithFactory(ArrayPoolMode mode, Provider<T0> factory)
    {
        ArrayPoolMode poolMode = mode;
        switch (poolMode)
        {
            case ArrayPoolMode.ExactSize:
                return new CachedArrayFactory<T0>(factory);
            case ArrayPoolMode.ExactOrGreaterSize:
                return new ArrayBuffer<T0>(factory);
            default:
                throw new NotSupportedException(StringTable.DecodeString(2109490529) + mode);
        }
    }

    /// <summary>
    /// Allocates when array is null and resizes only when it is shorter, keeping existing elements;
    /// a longer array is left as it is.
    /// </summary>
    protected void EnsureLength(ref T0[] array, int length)
    {
        var oldLength = 0;
        if (array == null)
        {
            array = new T0[length];
        }
        else
        {
            oldLength = array.Length;
            if (oldLength < length)
            {
                Array.Resize<T0>(ref array, length);
            }
        }
        // Only slots from oldLength up are filled: a length-3 array grown to 5 gets factory items
        // at 3 and 4.
        if (itemFactory != null && oldLength < length)
        {
            for (int i = oldLength; i < length; i++)
            {
                array[i] = itemFactory();
            }
        }
    }
}
