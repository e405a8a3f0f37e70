/*
 * Converts the Visibility enum to and from its lowercase keyword: collapse, hidden or visible.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class VisibilityConverter : EnumConverterBase<Visibility>
{
    public VisibilityConverter()
    {
    }

    public override string ToString(Visibility value)
    {
        switch (value)
        {
            case Visibility.Collapse:
                return "collapse";
            case Visibility.Hidden:
                return "hidden";
            case Visibility.Visible:
                return "visible";
            default:
                // Any value other than the three named members throws.
                throw new ArgumentException("Visibility = " + value);
        }
    }

    public override bool TryParse(string text, out Visibility value)
    {
        // Lowercasing with the current culture makes the match case-insensitive. A null text
        // throws NullReferenceException.
        var temp = text.ToLower();
        if (temp == "collapse")
        {
            value = Visibility.Collapse;
            return true;
        }

        if (temp == "hidden")
        {
            value = Visibility.Hidden;
            return true;
        }

        if (temp == "visible")
        {
            value = Visibility.Visible;
            return true;
        }

        // Unknown text returns false with the default Visibility value rather than throwing,
        // unlike the ImeMode converter.
        value = default(Visibility);
        return false;
    }
}
