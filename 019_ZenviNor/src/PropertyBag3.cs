/*
 * Keeps a map from clause to value that derived bags fill through SetValue and read through
 * GetValue. It compares two bags by content and copies one into a new instance of the same runtime
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Keys compare without regard to case, so "A" and "a" name one entry. Equality also ignores case
/// in values, and the hash ignores case in both to stay consistent with it.
/// </summary>
internal abstract class PropertyBag3 : IEquatable<PropertyBag3>
{
    protected readonly Dictionary<string, string> values;

    protected PropertyBag3()
    {
        this.values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public virtual void SetValue(string clause, string value)
    {
        if (!this.values.ContainsKey(clause))
        {
            this.values.Add(clause, value);
            return;
        }
        this.values[clause] = value;
    }

    public virtual string GetValue(string clause)
    {
        // A missing clause returns null rather than throwing.
        if (this.values.ContainsKey(clause))
        {
            return this.values[clause];
        }
        return null;
    }

    public virtual void ClearValues()
    {
        this.values.Clear();
    }

    public bool Equals(PropertyBag3 other)
    {
        if (other == null)
        {
            return false;
        }
        // Bags sharing one dictionary are equal without walking it. Otherwise, equal counts plus
        // every key of this bag being found in the other prove that both hold the same keys.
        if (ReferenceEquals(this.values, other.values))
        {
            return true;
        }
        if (this.values.Count == other.values.Count)
        {
            if (this.values.Count == 0)
            {
                return true;
            }
            foreach (KeyValuePair<string, string> keyValuePair in this.values)
            {
                if (!other.values.ContainsKey(keyValuePair.Key))
                {
                    return false;
                }
                string value = other.values[keyValuePair.Key];
                if (!keyValuePair.Value.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return this.Equals(obj as PropertyBag3);
    }

    public override int GetHashCode()
    {
        int num = 13;
        // Addition makes the result independent of the order in which the dictionary yields its
        // entries, so equal bags hash alike.
        foreach (KeyValuePair<string, string> keyValuePair in this.values)
        {
            num += StringComparer.OrdinalIgnoreCase.GetHashCode(keyValuePair.Key)
                + StringComparer.OrdinalIgnoreCase.GetHashCode(keyValuePair.Value);
        }
        return num + ResourceStrings2.GetString(-923404820).GetHashCode();
    }

    internal virtual void CopyFrom(PropertyBag3 other)
    {
        // Clearing first makes this an overwrite, not a merge. Because both maps ignore case, Add
        // meets no duplicate key.
        this.values.Clear();
        foreach (KeyValuePair<string, string> keyValuePair in other.values)
        {
            this.values.Add(keyValuePair.Key, keyValuePair.Value);
        }
    }

    internal PropertyBag3 Clone()
    {
        // The runtime type needs a public parameterless constructor, or CreateInstance throws.
        // With the base CopyFrom, the copy gets its own dictionary, so a later SetValue on either
        // bag does not reach the other.
        PropertyBag3 copy = (PropertyBag3)Activator.CreateInstance(this.GetType());
        copy.CopyFrom(this);
        return copy;
    }
}
