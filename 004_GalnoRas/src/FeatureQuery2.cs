/*
 * Holds a feature query string that must not be blank, both at construction and when replaced
 * through the setter overload of Query. Equality compares the text ordinally, and FromItems builds
 * a query by joining component values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class FeatureQuery2: 
        IEquatable<FeatureQuery2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string query;

    internal FeatureQuery2(
        string query)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(
			query))
        {
            throw new System.ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Feature query"), "data");
        }

        this.query = query;
    }

    public string Query()
    {
        return query;
    }

    public void Query(string value)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            throw new System.ArgumentException(
				string.Format("{0} cannot be NULL, empty or whitespaces", "Feature query"), 
				"value");
        }

        query = value;
    }

    public bool Equals(FeatureQuery2 other)
    {
        if (object.ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        // Ordinal comparison is case-sensitive, so "Color" and "color" are different queries.
        return query.Equals(other.query, StringComparison.Ordinal);
    }

    public override bool Equals(
		object obj) => Equals(obj as FeatureQuery2);

    public override string ToString()
    {
        return query;
    }

    public static FeatureQuery2 FromItems(
        System.Collections.Generic.List<ComponentValue> features)
    {
        // A null or empty list yields null rather than an exception.
        if (CollectionExtensions.IsNullOrEmpty<ComponentValue>(features))
        {
            return null;
        }

        var sb = StringBuilderPool2.Rent();

        foreach (var feature in features)
        {
            sb.Append(feature.ToString());
        }

        // Each value's text is appended with no separator and only the ends are trimmed, so values
        // printing " a" and "b " give "ab", while spaces inside a value stay.
        return new FeatureQuery2(StringBuilderPool2.Return(sb).Trim());
    }
}
