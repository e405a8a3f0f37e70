using System;

internal sealed class NamedIndex : ValueFormatter
{
    private readonly string _string;

    private readonly int _value;

    /// <summary>
    /// Creates a new <see cref="NamedIndex"/>
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="value2">The value2.</param>
    /// <exception cref="ArgumentException">value</exception>
    public NamedIndex(String value, Int32 value2)
    {
        // Null or empty names throw ArgumentException.
        if (String.IsNullOrEmpty(value))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923362971));
        }

        _string = value;
        _value = value2;
    }

    /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override String ToString()
    {
        // Output text comes from a resource format with the name as {0} and the number as {1}.
        return String.Format(ResourceStrings2.GetString(-923342918), _string, _value);
    }
}
