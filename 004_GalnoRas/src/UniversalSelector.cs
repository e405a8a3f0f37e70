/*
 * Universal "*" selector with zero specificity. Equality is delegated to
 * SelectorEqualityComparer2, and a constant hash code puts every instance in the same hash bucket.
 */
using System;

internal struct UniversalSelector : ContentElement, ISelector, System.IEquatable<ISelector>
{
    public string SelectorText()
    {
        return "*";
    }

    public Specificity Total()
    {
        return Specificity.Zero;
    }

    public bool Equals(ISelector value)
    {
        return new SelectorEqualityComparer2().Equals(this, value);
    }

    public override bool Equals(object value)
    {
        return Equals(value as ISelector);
    }

    public override int GetHashCode()
    {
        return 0;
    }

    public override string ToString()
    {
        return "*";
    }
}
