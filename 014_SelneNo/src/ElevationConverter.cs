/*
 * Maps the five Elevation values to and from their lowercase keywords. ToString throws
 * ArgumentException for any other value. TryParse lowercases its input first, so "ABOVE" parses as
 * Above.
 */
using Aspose.Css.Model.Type;

internal sealed class ElevationConverter : EnumConverterBase<Elevation>
{
    public override string ToString(Elevation a)
    {
        switch (a)
        {
            case Elevation.Below:
                return "below";
            case Elevation.Level:
                return "level";
            case Elevation.Above:
                return "above";
            case Elevation.Higher:
                return "higher";
            case Elevation.Lower:
                return "lower";
            default:
                throw new System.ArgumentException("[EEE82F80-04EB-4A72-8ED5-365E9E631BC1]");
        }
    }

    public override bool TryParse(string a, out Elevation b)
    {
        // ToLower uses the current culture, and a null string throws before any comparison.
        string text = a.ToLower();
        if (text == "below")
        {
            b = Elevation.Below;
            return true;
        }
        if (text == "level")
        {
            b = Elevation.Level;
            return true;
        }
        if (text == "above")
        {
            b = Elevation.Above;
            return true;
        }
        if (text == "higher")
        {
            b = Elevation.Higher;
            return true;
        }
        if (text == "lower")
        {
            b = Elevation.Lower;
            return true;
        }
        throw new System.ArgumentException("[F3FC2950-A564-49BE-97AE-37DA40BE951D]");
    }
}
