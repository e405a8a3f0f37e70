/// <summary>
/// Base for CSS property rules: each supplies its name, kind, inheritance flag, resolution and
/// default, and may use the shared helpers to build codec errors, test keyword codes and expand one
/// to four box values into four.
/// </summary>
internal abstract class PropertyRule
{
    public abstract string GetName();
    public abstract CssProperty2 GetBreakKind();
    public abstract bool IsInherited();
    public abstract ValueCodeBase Resolve(INodeTree node, StyleResolver resolver);
    public abstract ValueCodeBase GetDefaultValue();
    /// <summary>
    /// Falls back to the default only when no value was given; the other arguments are not used
    /// here.
    /// </summary>
    public virtual ValueCodeBase ResolveValue(StyleNode styleNode, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase value, int index)
    {
        if (value == null)
        {
            return GetDefaultValue();
        }

        return value;
    }

    protected CodecException2 CreateName(string value)
    {
        return ErrorFactory.GetName(value);
    }

    protected CodecException2 CreateShort(short value)
    {
        return ErrorFactory.GetShortValue(value);
    }

    protected CodecException2 CreateKeyword(INodeTree ruleSingleValue)
    {
        return ErrorFactory.GetKeyword(ruleSingleValue.ToString());
    }

    protected CodecException2 CreateKeyword(string value)
    {
        return ErrorFactory.GetKeyword(value);
    }

    protected CodecException2 CreateString(string value)
    {
        return ErrorFactory.GetStringValue(value);
    }

    protected bool IsSpecialCode(ValueCodeBase styleRuleValue)
    {
        if (styleRuleValue.GetCode() != 1)
        {
            return false;
        }

        // Reached only when the first code is 1; the value must then be a TypedRecord, or the cast
        // throws.
        return ((TypedRecord)(object)styleRuleValue).GetCode2() == 23;
    }

    /// <summary>
    /// Same test as IsSpecialCode with the expected second code passed in.
    /// </summary>
    protected bool HasCode(ValueCodeBase styleRuleValue, short keywordValue)
    {
        if (styleRuleValue.GetCode() != 1)
        {
            return false;
        }

        return ((TypedRecord)(object)styleRuleValue).GetCode2() == keywordValue;
    }

    /// <summary>
    /// quad size retriever of property
    /// </summary>
    /// <typeparam name="T">value type interface of quad size collection</typeparam>
    /// <param name="value">property value</param>
    /// <returns>returns set of quad sizes.</returns>
    protected static System.Collections.Generic.IList<T> PadToFour<T>(global::System.Collections.Generic.IList<T> value)
    {
        //To expand values in Margin, Padding and BorderSize from Top-Right, Top-Bottom-Right & Top-Right-Bottom-Left to respective TopLeft, TopRight, BottomLeft, BottomRight
        T[] values = new T[4];
        // CopyTo throws when value has more than four items, since the target holds four.
        value.CopyTo(values, 0);
        // Worked examples: [a, b] gives [a, b, a, b]; [a, b, c] gives [a, b, c, b]; one item fills
        // all four; four pass through; none leaves four default values.
        switch (value.Count)
        {
            case 1:
                values[2] = values[3] = values[1] = values[0] = value[0];
                break;
            case 2:
                values[2] = value[0];
                values[3] = value[1];
                break;
            case 3:
                values[3] = value[1];
                break;
        }
        return values;
    }
}
