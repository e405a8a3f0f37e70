/*
 * Keeps a name-to-value map for subclasses in which names match without regard to case. Setting a
 * null value removes the name, and reading a missing name gives null. Equality first checks that
 * both sets have the same number of entries, then looks up each name in the other set. Clone
 * builds a new object of the same runtime type and fills it through CopyFrom.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Names are matched ignoring case. Equality also ignores case in values, and the hash ignores case
/// in both so that equal sets hash alike.
/// </summary>
internal abstract class AttributeSet : IEquatable<AttributeSet>
{
    /// <summary>
    /// GetAttributes returns this same dictionary, not a copy, so changes made through it change
    /// the set.
    /// </summary>
    protected readonly Dictionary<string, string> attributes;

    protected AttributeSet()
    {
        attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    internal Dictionary<string, string> GetAttributes()
    {
        return attributes;
    }

    public virtual void SetAttribute(string name, string value)
    {
        // A null value removes the name instead of being stored, so this method never stores null.
        // A removed name and one that was never set both read back as null from GetAttribute.
        if (value == null)
        {
            attributes.Remove(name);
            return;
        }

        attributes[name] = value;
    }

    public virtual string GetAttribute(string name)
    {
        string value;
        if (!attributes.TryGetValue(name, out value))
        {
            return null;
        }

        return value;
    }

    public virtual void ClearAttributes()
    {
        attributes.Clear();
    }

    public bool Equals(AttributeSet other)
    {
        if (other == null)
        {
            return false;
        }

        // Two sets that share one dictionary are equal without a scan.
        if (attributes == other.attributes)
        {
            return true;
        }

        // Keys match without regard to case and the counts are equal, so finding every key of this
        // set in the other with a matching value proves both hold the same names. For example,
        // {Color=Red} equals {COLOR=red}.
        if (attributes.Count == other.attributes.Count)
        {
            if (attributes.Count == 0)
            {
                return true;
            }

            foreach (KeyValuePair<string, string> pair in attributes)
            {
                string otherValue;
                if (!other.attributes.TryGetValue(pair.Key, out otherValue))
                {
                    return false;
                }

                if (!pair.Value.Equals(otherValue, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public override bool Equals(object arg)
    {
        if (arg == null)
        {
            return false;
        }

        // For an argument that is not an AttributeSet, the cast gives null, which the typed Equals
        // turns into false.
        return Equals(arg as AttributeSet);
    }

    public override int GetHashCode()
    {
        // Each entry adds to a sum, so enumeration order does not change the result. Both key and
        // value are hashed without regard to case, which keeps the hash consistent with Equals.
        int hash = 13;
        foreach (KeyValuePair<string, string> pair in attributes)
        {
            hash += StringComparer.OrdinalIgnoreCase.GetHashCode(pair.Key)
                + StringComparer.OrdinalIgnoreCase.GetHashCode(pair.Value);
        }

        hash += ResourceCache.Lookup(596773122).GetHashCode();
        return hash;
    }

    internal virtual void CopyFrom(AttributeSet source)
    {
        // The target is cleared first, so afterwards it holds exactly the source entries. Add
        // cannot hit a duplicate because both dictionaries use the same case-insensitive comparer.
        attributes.Clear();
        foreach (KeyValuePair<string, string> pair in source.attributes)
        {
            attributes.Add(pair.Key, pair.Value);
        }
    }

    internal AttributeSet Clone()
    {
        // Activator.CreateInstance needs a public parameterless constructor on the concrete
        // subclass and throws if there is none.
        AttributeSet copy = (AttributeSet) Activator.CreateInstance(GetType());
        copy.CopyFrom(this);
        return copy;
    }
}
