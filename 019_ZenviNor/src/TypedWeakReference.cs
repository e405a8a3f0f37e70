using System;

internal sealed partial class TypedWeakReference<T> : WeakReference
{
    /// <summary>
    /// Returns default(T) once the target has been collected; the cast throws if the target is not
    /// a T.
    /// </summary>
    public T Get()
    {
        return (T)Target;
    }
}
