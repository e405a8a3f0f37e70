/*
 * Holds an immutable set of options for parsing simple values: a mode, an optional set of strings
 * and a trim flag. The mode is checked once in the constructor, and the getters return the stored
 * values unchanged.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Simple value parse options.
/// </summary>
internal sealed class SimpleValueParseOptions
{
    private readonly JsonSimpleValueBehavior mode;
    private readonly IEnumerable<string> values;
    private readonly bool trimValues;

    public SimpleValueParseOptions(JsonSimpleValueBehavior simpleValueParseMode = default(JsonSimpleValueBehavior), IEnumerable<string> values = null, bool trimValues = false)
    {
        // Only the mode values 0 and 1 are accepted, so a value cast from 2 throws
        // ArgumentOutOfRangeException.
        if ((int)simpleValueParseMode >= 0 && (int)simpleValueParseMode <= 1)
        {
            mode = simpleValueParseMode;
        }
        else
        {
            throw new ArgumentOutOfRangeException("simpleValueParseMode");
        }

        this.values = values;
        this.trimValues = trimValues;
    }

    /// <summary>
    /// Uses the default mode, null values and no trimming.
    /// </summary>
    public static readonly SimpleValueParseOptions Default = new SimpleValueParseOptions();

    /// <summary>
    /// Parse mode for converting strings to various types.
    /// </summary>
    public JsonSimpleValueBehavior GetMode()
    {
        return mode;
    }

    /// <summary>
    /// Null when no values were given.
    /// </summary>
    public IEnumerable<string> GetValues()
    {
        return values;
    }

    public bool GetTrimValues()
    {
        return trimValues;
    }
}
