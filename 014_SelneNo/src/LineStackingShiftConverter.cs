/// <summary>
/// Converts the two LineStackingShift values to and from keyword strings held in StringTable, using
/// the same two strings in both directions. ToString throws ArgumentException for any other value,
/// and TryParse throws ArgumentException for unmatched text instead of returning false.
/// </summary>
internal sealed class LineStackingShiftConverter : EnumConverterBase<Aspose.Css.Model.Type.LineStackingShift>
{
    public LineStackingShiftConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.LineStackingShift value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.LineStackingShift.ConsiderShifts:
                {
                    return StringTable.GetString(1522940318);
                }

            case Aspose.Css.Model.Type.LineStackingShift.DisregardShifts:
                {
                    return StringTable.GetString(1522940020);
                }

            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.LineStackingShift result)
    {
        // Only the input is lowered before the exact comparison, and a null text throws when
        // ToLower is called on it.
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522940318))
        {
            result = Aspose.Css.Model.Type.LineStackingShift.ConsiderShifts;
            return true;
        }

        if (lower == StringTable.GetString(1522940020))
        {
            result = Aspose.Css.Model.Type.LineStackingShift.DisregardShifts;
            return true;
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
