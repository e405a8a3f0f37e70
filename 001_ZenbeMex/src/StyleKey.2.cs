/*
 * Value key for a style, holding an original name, a normalized name derived from it and an active
 * flag. SetName always sets both names together. Equals compares all three fields, using ordinal
 * comparison for the names, and GetHashCode combines all three.
 */
using System;

internal sealed class StyleKey
{
    private string mOriginalName;

    private string mNormalizedName;

    private bool mActive = true;

    public StyleKey()
    {
    }

    /// <summary>
    /// Clone this object
    /// </summary>
    internal StyleKey Clone()
    {
        // MemberwiseClone makes a shallow copy; since the fields are strings and a bool, later Set
        // calls on either object do not affect the other.
        return (StyleKey)MemberwiseClone();
    }

    public override bool Equals(object obj)
    {
        if (obj == (object)this)
        {
            return true;
        }

        // A false result from byjo means not equal; otherwise obj is cast to StyleKey.
        if (!ArgumentGuard.byjo(this, obj))
        {
            return false;
        }

        StyleKey styleKey = (StyleKey)obj;
        // byjn is tried first; otherwise the names must be non-null and equal under ordinal
        // comparison.
        if (ArgumentGuard.byjn(GetNormalizedName(), styleKey.GetNormalizedName()) || GetNormalizedName() != null && GetNormalizedName().Equals(styleKey.GetNormalizedName(), StringComparison.Ordinal))
        {
            if (ArgumentGuard.byjn(GetOriginalName(), styleKey.GetOriginalName()) || GetOriginalName() != null && GetOriginalName().Equals(styleKey.GetOriginalName(), StringComparison.Ordinal))
            {
                return IsActive() == styleKey.IsActive();
            }

            return false;
        }

        return false;
    }

    public override int GetHashCode()
    {
        int num = 0;
        if (GetNormalizedName() != null)
        {
            num ^= GetNormalizedName().GetHashCode();
        }

        if (GetOriginalName() != null)
        {
            num ^= GetOriginalName().GetHashCode();
        }

        // The result is the XOR of the field hashes; with both names null, only the flag's hash
        // remains, for example 1 for true.
        num ^= IsActive().GetHashCode();
        return num;
    }

    internal string GetNormalizedName()
    {
        return mNormalizedName;
    }

    internal void SetName(string value)
    {
        mOriginalName = value;
        mNormalizedName = NameNormalizer.euch(value);
    }

    internal bool IsActive()
    {
        return mActive;
    }

    internal void SetActive(bool value)
    {
        mActive = value;
    }

    internal string GetOriginalName()
    {
        return mOriginalName;
    }
}
