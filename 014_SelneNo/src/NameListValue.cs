/*
 * Interprets a style value either as the shared sentinel or as a list of names taken from its
 * items. The sentinel test needs IsStretchValue and compares object references. Otherwise only
 * code 2 values fill names, and every other value leaves names null.
 */
using System;
using System.Collections.Generic;

internal sealed class NameListValue : StyleValueBase
{
    private readonly bool isSentinel;
    private readonly System.Collections.Generic.IList<string> names;
    private NameListValue(ValueCodeBase value) : base(value)
    {
        if (IsStretchValue() && (Object)CssValues.CssValueSet.Sentinel == (Object)value)
        {
            isSentinel = true;
        }
        else
        {
            if (value.GetCode() == 2)
            {
                names = new System.Collections.Generic.List<string>();
                foreach (ValueCodeBase item in (ValueList)(Object)value)
                {
                    // Each item must be a TypedRecord, or the cast throws.
                    names.Add(((TypedRecord)(Object)item).GetStringValue());
                }
            }
        }
    }
    internal static NameListValue Create(ValueCodeBase value)
    {
        return new NameListValue(value);
    }
    public bool IsSentinel()
    {
        return isSentinel;
    }
    public System.Collections.Generic.IList<string> GetNames()
    {
        return names;
    }
}
