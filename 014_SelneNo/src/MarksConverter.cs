/*
 * Maps the three Marks values to and from strings taken from the string table, using the same
 * table entry in both directions.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class MarksConverter : EnumConverterBase<Marks>
{
    public override string ToString(Marks value)
    {
        switch (value)
        {
            case Marks.Crop:
                return StringTable.GetString(1522940614);
            case Marks.Cross:
                return StringTable.GetString(1522940619);
            case Marks.None:
                return StringTable.GetString(1522926715);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Marks value)
    {
        // The input is lower-cased before comparing, so a match needs the table string to equal
        // the lower-cased text; null text throws here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522940614))
        {
            value = Marks.Crop;
            return true;
        }

        if (lowered == StringTable.GetString(1522940619))
        {
            value = Marks.Cross;
            return true;
        }

        if (lowered == StringTable.GetString(1522926715))
        {
            value = Marks.None;
            return true;
        }

        // Unknown text throws ArgumentException instead of returning false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
