/*
 * Stores string values under normalized names and formats them as text. SetValue and GetValue both
 * reject null or empty names and pass the name through KeyNormalizer, so a stored value is found
 * by any name that normalizes to the same key. The constructor seeds one entry through SetValue.
 * DescribeContents lists every stored pair between fixed header and footer text.
 */
using System;
using System.Text;

internal sealed class ParameterSet : AttributeSet, DescriptorBase
{
    public ParameterSet()
    {
        // Uses SetValue, so the seeded entry goes through the same validation and normalization as
        // other entries.
        this.SetValue(ResourceCache.Lookup(596773756), ResourceCache.Lookup(596806610));
    }

    public void SetValue(string name, string parts)
    {
        // A null name and an empty name are rejected with the same exception.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596773740), ResourceCache.Lookup(596773715));
        }

        // An empty value is refused as well as a null one.
        if (string.IsNullOrEmpty(parts))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596773556), ResourceCache.Lookup(596773715));
        }

        var nameKey = KeyNormalizer.Normalize(name);
        this.SetAttribute(nameKey, parts);
    }

    public string GetValue(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596773563), ResourceCache.Lookup(596773715));
        }

        var nameKey = KeyNormalizer.Normalize(name);
        return this.GetAttribute(nameKey);
    }

    /// <summary>
    /// Writes a newline and a formatted header, then one formatted line per pair in the enumeration
    /// order of attributes, then closing text.
    /// </summary>
    public string DescribeContents()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append('\n');
        stringBuilder.AppendFormat(ResourceCache.Lookup(596773550), ResourceCache.Lookup(596806624));
        foreach (var pair in this.attributes)
        {
            stringBuilder.AppendFormat(ResourceCache.Lookup(596773525), pair.Key, pair.Value);
        }

        stringBuilder.Append(ResourceCache.Lookup(596773516));
        stringBuilder.Append('\n');
        stringBuilder.AppendLine(ResourceCache.Lookup(596773114));
        stringBuilder.AppendFormat(ResourceCache.Lookup(596775325), ResourceCache.Lookup(596806624));
        return stringBuilder.ToString();
    }
}
