/*
 * Wraps a style value that must be a ValueList of TypedRecord items, copying each item's string
 * value into a list at construction; any other shape throws InvalidCastException from the casts.
 */
using System.Collections.Generic;

internal sealed class StyleStringList : StyleValueBase
{
    private IList<string> _values;

    private StyleStringList(ValueCodeBase value)
        : base(value)
    {
        _values = new List<string>();
        foreach (ValueCodeBase item in (ValueList)value)
        {
            _values.Add(((TypedRecord)item).GetStringValue());
        }
    }

    internal static StyleStringList Create(ValueCodeBase value)
    {
        return new StyleStringList(value);
    }

    public IList<string> GetValues()
    {
        return _values;
    }
}
