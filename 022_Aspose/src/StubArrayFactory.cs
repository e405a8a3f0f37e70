/*
 * An IBufferFactory that uses plain managed arrays. GetCount returns the requested count
 * unchanged, and Allocate returns a new T[] of default values and rejects negative sizes.
 */
using System;

internal sealed class StubArrayFactory : IBufferFactory
{
    public StubArrayFactory()
    { }

    public long GetCount<T>(long numberOfElements) => numberOfElements;

    public T[] Allocate<T>(long numberOfElements)
    {
        if (numberOfElements < 0)
            throw new ArgumentOutOfRangeException("numberOfElements", "numberOfElements can not be negative");

        var res = new T[numberOfElements];

        return res;
    }
}
