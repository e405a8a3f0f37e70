/*
 * Turns a typed metadata value into text for indexing; the base ValueAcceptor delivers each value
 * through the overload matching its type. Scalars and capped arrays become a string in one field,
 * while a single package, a package array and a property array are kept as they are in their own
 * fields. The four getters read these fields back. Each call overwrites only its own field, so
 * results from an earlier value linger until Reset is called between values.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Search.Options;

/// <summary>
/// Property accepter used in indexing.
/// </summary>
internal sealed class MetadataValueAcceptor : ValueAcceptor
{
    /// <summary>
    /// Supplies the separator and the per-type item caps for arrays; if it is null, every array
    /// overload throws when it reads these settings.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MetadataIndexingOptions options;

    public MetadataValueAcceptor(MetadataIndexingOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// Null means no scalar or array value was accepted since construction or Reset; AcceptNull
    /// sets an empty string instead, which keeps the two cases apart.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string accepted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MetadataPackage acceptedPack;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MetadataPackage[] acceptedPacks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PropertyValue[] acceptedProperties;

    public string GetIndexedValue()
    {
        return accepted;
    }

    public MetadataPackage GetSinglePackage()
    {
        return acceptedPack;
    }

    public MetadataPackage[] GetPackages()
    {
        return acceptedPacks;
    }

    public PropertyValue[] GetPropertyValues()
    {
        return acceptedProperties;
    }

    /// <summary>
    /// Call this before feeding the next value, so that a getter for a different kind of result
    /// does not return data left from an earlier value.
    /// </summary>
    public void Reset()
    {
        accepted = null;
        acceptedPack = null;
        acceptedPacks = null;
        acceptedProperties = null;
    }

    protected override void Accept(string value)
    {
        accepted = value;
    }

    protected override void Accept(bool value)
    {
        accepted = value.ToString(CultureInfo.InvariantCulture);
    }

    protected override void Accept(System.DateTime value)
    {
        accepted = value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// TimeSpan and Guid use their parameterless ToString, whose output does not depend on the
    /// current culture.
    /// </summary>
    protected override void Accept(System.TimeSpan value)
    {
        accepted = value.ToString();
    }

    protected override void Accept(int value)
    {
        accepted = value.ToString(CultureInfo.InvariantCulture);
    }

    protected override void Accept(long value)
    {
        accepted = value.ToString(CultureInfo.InvariantCulture);
    }

    protected override void Accept(double value)
    {
        accepted = value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike the other array overloads, strings are not capped, and a null separator becomes
    /// empty; for example, {"a","b"} with a null separator gives "ab".
    /// </summary>
    protected override void Accept(string[] value)
    {
        string separatorBetweenValues = options.SeparatorBetweenValues ?? string.Empty;
        accepted = string.Join(separatorBetweenValues, value);
    }

    protected override void Accept(byte[] value)
    {
        // Writes at most MaxBytesToIndexField items: with a cap of 2 and separator ",", {7, 8, 9}
        // gives "7,8". A cap of zero or less leaves the loop unrun and yields an empty string.
        int length = value.Length > options.MaxBytesToIndexField ? options.MaxBytesToIndexField : value.Length;
        string separatorBetweenValues = options.SeparatorBetweenValues;
        var sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            // A null separator is skipped rather than joined, so the items run together: {1, 23}
            // becomes "123".
            if (i > 0 && separatorBetweenValues != null)
            {
                sb.Append(separatorBetweenValues);
            }

            var b = value[i];
            var itemToAppend = b.ToString(CultureInfo.InvariantCulture);
            sb.Append(itemToAppend);
        }

        accepted = sb.ToString();
    }

    /// <summary>
    /// Uses the same capping and joining as the byte overload, with MaxDoublesToIndexField as the
    /// cap; invariant formatting writes 1.5 with a dot whatever the culture.
    /// </summary>
    protected override void Accept(double[] value)
    {
        int length = value.Length > options.MaxDoublesToIndexField ? options.MaxDoublesToIndexField : value.Length;
        string separatorBetweenValues = options.SeparatorBetweenValues;
        var sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            if (i > 0 && separatorBetweenValues != null)
            {
                sb.Append(separatorBetweenValues);
            }

            var b = value[i];
            var itemToAppend = b.ToString(CultureInfo.InvariantCulture);
            sb.Append(itemToAppend);
        }

        accepted = sb.ToString();
    }

    /// <summary>
    /// Uses the same pattern, capped by MaxIntsToIndexField.
    /// </summary>
    protected override void Accept(int[] value)
    {
        int length = value.Length > options.MaxIntsToIndexField ? options.MaxIntsToIndexField : value.Length;
        string separatorBetweenValues = options.SeparatorBetweenValues;
        var sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            if (i > 0 && separatorBetweenValues != null)
            {
                sb.Append(separatorBetweenValues);
            }

            var b = value[i];
            var itemToAppend = b.ToString(CultureInfo.InvariantCulture);
            sb.Append(itemToAppend);
        }

        accepted = sb.ToString();
    }

    /// <summary>
    /// Uses the same pattern, capped by MaxLongsToIndexField.
    /// </summary>
    protected override void Accept(long[] value)
    {
        int length = value.Length > options.MaxLongsToIndexField ? options.MaxLongsToIndexField : value.Length;
        string separatorBetweenValues = options.SeparatorBetweenValues;
        var sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            if (i > 0 && separatorBetweenValues != null)
            {
                sb.Append(separatorBetweenValues);
            }

            var b = value[i];
            var itemToAppend = b.ToString(CultureInfo.InvariantCulture);
            sb.Append(itemToAppend);
        }

        accepted = sb.ToString();
    }

    /// <summary>
    /// Packages and property arrays are stored by reference, are not turned into text and leave the
    /// indexed string untouched.
    /// </summary>
    protected override void Accept(MetadataPackage value)
    {
        acceptedPack = value;
    }

    protected override void Accept(MetadataPackage[] value)
    {
        acceptedPacks = value;
    }

    protected override void Accept(System.Guid value)
    {
        accepted = value.ToString();
    }

    protected override void Accept(PropertyValue[] value)
    {
        acceptedProperties = value;
    }

    protected override void AcceptNull()
    {
        accepted = string.Empty;
    }
}
