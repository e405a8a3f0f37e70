/*
 * Base proxy whose getters all return null and whose setters all throw NotSupportedException.
 * Subclasses override only the members they actually support, so unsupported writes fail loudly
 * rather than being silently ignored.
 */
using System;

internal class ObjectProxy
{
    public virtual object GetPayload()
    {
        return null;
    }

    public virtual void SetPayload(object value)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923329140));
    }

    public virtual object GetMetadata()
    {
        return null;
    }

    public virtual void SetMetadata(object value)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923329140));
    }

    public virtual object GetContext()
    {
        return null;
    }

    public virtual void SetContext(object value)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923329140));
    }

    public virtual object GetOwner()
    {
        return null;
    }
}
