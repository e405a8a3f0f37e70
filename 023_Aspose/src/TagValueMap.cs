using ValueTable = System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double>>;


using System.Collections.Generic;

/// <summary>
/// Holds lists of values keyed by id.
/// </summary>
internal sealed class TagValueMap
{
    private ValueTable dictionary = new ValueTable();

    /// <summary>
    /// Initializes a new instance of the <see cref="TagValueMap"/> class.
    /// </summary>
    /// <param name="values">The values.</param>
    internal TagValueMap(ValueTable values)
    {
        this.dictionary = values;
    }

    /// <summary>
    /// Gets the values stored under key 1230.
    /// </summary>
    /// <returns>
    /// The values, or null if absent.
    /// </returns>
    internal System.Collections.Generic.List<double> GetValues()
    {
        System.Collections.Generic.List<double> value;
        dictionary.TryGetValue(1230, out value);
        return value;
    }
}
