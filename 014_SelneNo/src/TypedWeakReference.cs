/*
 * Wraps a weak reference with a typed Target and with equality based on the referenced object. The
 * hash is fixed at construction, so it stays stable after the target is collected.
 */
using System;

internal sealed class TypedWeakReference<T> : WeakReference
{
    private readonly int hashCode;

    public TypedWeakReference() : base(null)
    {
        hashCode = 0;
    }

    public TypedWeakReference(T target) : base(target, true)
    {
        hashCode = target == null ? 0 : target.GetHashCode();
    }

    public new T Target
    {
        get { return (T)base.Target; }
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }

        if (obj is TypedWeakReference<T> other && Equals(other.Target, Target))
        {
            return true;
        }

        // Last, a reference also counts as equal to its own target object.
        return Equals(obj, Target);
    }

    public override int GetHashCode()
    {
        return hashCode;
    }
}
