/*
 * Abstract key around a Type whose equality and hash are sealed to object identity, so two keys
 * for one type differ.
 */
using System;

internal abstract class TypeKey
{
    internal readonly Type type;

    internal TypeKey(Type type)
    {
        this.type = type;
    }

    internal Type GetTargetType()
    {
        return type;
    }

    public sealed override bool Equals(object obj)
    {
        return this == obj;
    }

    public sealed override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
