/*
 * Implements the data source by returning lengths unchanged and allocating default-filled arrays
 * of the requested length.
 */
using System;

internal sealed class ArrayFactory : IDataSource
{
    public ArrayFactory()
    {
    }

    public long ConvertToLong<T>(long value)
    {
        return value;
    }

    public T[] ReadArray<T>(long length)
    {
        // A negative length throws before anything is allocated.
        if (length < 0L)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405832194), ResourceStrings.GetString(-1405832443));
        }

        return new T[length];
    }
}
