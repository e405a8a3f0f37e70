/*
 * Resolves each value to itself and returns a null disposable.
 */
using System;

internal sealed class NoOpScope : IResolver
{
    public T Resolve<T>(T value)
        where T : class
    {
        T result = value;
        return result;
    }

    public IDisposable __n14eddeacb322566ef583be5e() => null!;
}
