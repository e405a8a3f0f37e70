/*
 * Base for comparers that compare strings with string.Compare under a culture set after
 * construction. Subclasses may replace both the comparison and the sort-key creation.
 */
using System;
using System.Globalization;

internal abstract class CultureAwareComparer
{
    private CultureInfo culture;

    internal CultureInfo GetCulture()
    {
        return culture;
    }

    internal void SetCulture(CultureInfo value)
    {
        culture = value;
    }

    /// <summary>
    /// While no culture has been set, string.Compare receives null and falls back to the current
    /// culture.
    /// </summary>
    public virtual int CompareStrings(string first, string second, bool ignoreCase)
    {
        return string.Compare(first, second, ignoreCase, culture);
    }

    /// <summary>
    /// Unless a subclass overrides this, no sort key is produced.
    /// </summary>
    public virtual IComparable GetSortKey(string value, bool ignoreCase)
    {
        return null;
    }
}
