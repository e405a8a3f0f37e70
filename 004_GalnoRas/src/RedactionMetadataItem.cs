/*
 * A metadata item that carries a stored value and a key prefix, builds its dictionary key from the
 * prefix and the original name, clones itself field by field, and reads its ActualValue as
 * numbers, booleans or dates.
 */
using System;

using GalnoRas.Redaction.Integration;

internal sealed class RedactionMetadataItem : MetadataItem
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string storedValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string keyPrefix;

    public string StoredValue()
    {
        return this.storedValue;
    }

    public void StoredValue(string value)
    {
        this.storedValue = value;
    }

    public string KeyPrefix()
    {
        return this.keyPrefix;
    }

    public void KeyPrefix(string value)
    {
        this.keyPrefix = value;
    }

    public override string DictionaryKey
    {
        get
        {
            // For prefix "exif" and name "Make" the key is "exif-Make"; a null prefix gives
            // "-Make".
            return string.Format("{0}-{1}", this.KeyPrefix(), this.OriginalName);
        }
    }

    public override MetadataItem CreateClone()
    {
        RedactionMetadataItem clone = new RedactionMetadataItem();
        clone.StoredValue(this.StoredValue());
        clone.KeyPrefix(this.KeyPrefix());
        clone.OriginalName = this.OriginalName;
        clone.Filter = this.Filter;
        clone.IsCustom = this.IsCustom;
        // The values are added to the clone's own list, so the two lists are separate but hold the
        // same elements.
        clone.Values.AddRange(this.Values);
        return clone;
    }

    /// <summary>
    /// Each parser returns a default (0, false or DateTime.MinValue) for a null or empty value.
    /// Otherwise it parses with the current culture and throws on unreadable text or an
    /// out-of-range number, such as "300" for a byte.
    /// </summary>
    internal int ParseInt()
    {
        if (string.IsNullOrEmpty(this.ActualValue))
            return 0;

        return int.Parse(this.ActualValue);
    }

    internal byte ParseByte()
    {
        if (string.IsNullOrEmpty(this.ActualValue))
            return 0;

        return byte.Parse(this.ActualValue);
    }

    internal bool ParseBool()
    {
        // bool.Parse accepts only true or false, in any letter case, so "1" throws.
        return bool.Parse(string.IsNullOrEmpty(this.ActualValue) ? "false" : this.ActualValue);
    }

    internal DateTime ParseDateTime()
    {
        if (string.IsNullOrEmpty(this.ActualValue))
            return DateTime.MinValue;

        return DateTime.Parse(this.ActualValue);
    }

    internal double ParseDouble()
    {
        if (string.IsNullOrEmpty(this.ActualValue))
            return 0;

        return double.Parse(this.ActualValue);
    }
}
