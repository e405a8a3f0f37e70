using Aspose.Css.Model.Type;

/// <summary>
/// Converts a RubyOverhang to a string and vice versa.
/// </summary>
internal sealed class RubyOverhangConverter : EnumConverterBase<RubyOverhang>
{
    /// <summary>
    /// Converts a enum value to a string.
    /// </summary>
    /// <param name="val">The enum value.</param>
    /// <returns>A string equivalent to a enum value. If no equivalent is found, an exception is thrown.</returns>
    public override string ToString(RubyOverhang val)
    {
        switch (val)
        {
            case RubyOverhang.Auto:
                return "auto";
            case RubyOverhang.Start:
                return "start";
            case RubyOverhang.End:
                return "end";
            case RubyOverhang.None:
                return "none";
        }
        throw new System.ArgumentException("Undefined value.");
    }

    /// <summary>
    /// Converts a string into enum value.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="val">The enum value.</param>
    /// <returns>True if the conversion is succeeded; otherwise an exception is thrown.</returns>
    public override bool TryParse(string str, out RubyOverhang val)
    {
        string value = str.ToLower();
        if (value == "auto")
        {
            val = RubyOverhang.Auto;
            return true;
        }

        if (value == "start")
        {
            val = RubyOverhang.Start;
            return true;
        }

        if (value == "end")
        {
            val = RubyOverhang.End;
            return true;
        }

        if (value == "none")
        {
            val = RubyOverhang.None;
            return true;
        }

        throw new System.ArgumentException("Undefined value.");
    }
}
