using System;
using System.Collections.Generic;
/// <summary>
/// Immutable generic pair with value equality. Two pairs are equal when both elements match under
/// their default equality comparers, and the hash combines the two element hashes in the same
/// order.
/// </summary>
internal sealed class Pair6<T0, T1>
{
    private readonly T0 first;
    private readonly T1 second;
    public Pair6(T0 first, T1 second)
    {
        this.first = first;
        this.second = second;
    }
    public T0 First()
    {
        return first;
    }
    public T1 Second()
    {
        return second;
    }

    public override bool Equals(object obj)
    {
        Pair6<T0, T1> other = obj as Pair6<T0, T1>;
        // Returns true when obj is this same instance. If obj is not a Pair6 of the same type
        // arguments, the cast gives null, so Equals returns false.
        if (this == other)
        {
            return true;
        }
        if (other != null && EqualityComparer<T0>.Default.Equals(first, other.first))
        {
            return EqualityComparer<T1>.Default.Equals(second, other.second);
        }
        return false;
    }

    public override int GetHashCode()
    {
        int hash = -1462473910;
        hash = (hash + EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295;
        return hash + EqualityComparer<T1>.Default.GetHashCode(second);
    }

    public override string ToString()
    {
        // Null elements are passed as null to string.Format, so they print as empty text.
        IFormatProvider provider = null;
        string format = "{{ <>h__TransparentIdentifier1 = {0}, startTag = {1} }}";
        string firstText = first != null ? first.ToString() : null;
        string secondText = second != null ? second.ToString() : null;
        return string.Format(provider, format, firstText, secondText);
    }
}
