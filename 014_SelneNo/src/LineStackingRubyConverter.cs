using Aspose.Css.Model.Type;

/// <summary>
/// Used for serialization of CSS values that represent line-stacking-ruby property value.
/// </summary>
sealed class LineStackingRubyConverter : EnumConverterBase<LineStackingRuby>
{
    /// <summary>
    /// Gets String definition of specified CSS property value.
    /// </summary>
    /// <param name="type">CSS property value.</param>
    /// <returns>String definition of specified CSS property value.</returns>
    public override string ToString(LineStackingRuby type)
    {
        switch (type)
        {
            case LineStackingRuby.ExcludeRuby:
                return StringTable.GetString(1522940336);
            case LineStackingRuby.IncludeRuby:
                return StringTable.GetString(1522940333);
        }

        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }

    /// <summary>
    /// Gets specified CSS property value.
    /// </summary>
    /// <param name="str">String definition of CSS property value.</param>
    /// <param name="value">Specified CSS property value. The parameter is passed uninitialized.</param>
    /// <returns>True, if property value succeeded to get; otherwise False.</returns>
    public override bool TryParse(string str, out LineStackingRuby value)
    {
        var lower = str.ToLower();
        if (lower == StringTable.GetString(1522940336))
        {
            value = LineStackingRuby.ExcludeRuby;
            return true;
        }

        if (lower == StringTable.GetString(1522940333))
        {
            value = LineStackingRuby.IncludeRuby;
            return true;
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
