/*
 * Converts the ImeMode enum to and from its lowercase keyword: auto, normal, active, inactive or
 * disabled.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class ImeModeConverter : EnumConverterBase<ImeMode>
{
    public ImeModeConverter()
    {
    }

    public override string ToString(ImeMode value)
    {
        switch (value)
        {
            case ImeMode.Auto:
                return "auto";
            case ImeMode.Normal:
                return "normal";
            case ImeMode.Active:
                return "active";
            case ImeMode.Inactive:
                return "inactive";
            case ImeMode.Disabled:
                return "disabled";
            default:
                // Any value other than the five named members throws instead of producing text.
                throw new ArgumentException("ImeMode = " + value);
        }
    }

    public override bool TryParse(string text, out ImeMode value)
    {
        // ToLower uses the current culture and makes the match case-insensitive. A null text
        // throws NullReferenceException.
        var temp = text.ToLower();
        if (temp == "auto")
        {
            value = ImeMode.Auto;
            return true;
        }

        if (temp == "normal")
        {
            value = ImeMode.Normal;
            return true;
        }

        if (temp == "active")
        {
            value = ImeMode.Active;
            return true;
        }

        if (temp == "inactive")
        {
            value = ImeMode.Inactive;
            return true;
        }

        if (temp == "disabled")
        {
            value = ImeMode.Disabled;
            return true;
        }

        // Unknown text throws ArgumentException rather than returning false, so this method never
        // returns false.
        throw new ArgumentException("ImeMode = " + text);
    }
}
