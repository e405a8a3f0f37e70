/// <summary>
/// Converts the Direction enum to and from two fixed strings, one for Ltr and one for Rtl.
/// </summary>
internal sealed class DirectionConverter : EnumConverterBase<Aspose.Css.Model.Type.Direction>
{
    public DirectionConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.Direction direction)
    {
        switch (direction)
        {
            case Aspose.Css.Model.Type.Direction.Ltr:
                return StringTable.GetString(1522925807);
            case Aspose.Css.Model.Type.Direction.Rtl:
                return StringTable.GetString(1522925777);
            default:
                // Any other enum value, such as a cast integer, throws ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.Direction direction)
    {
        // ToLower uses the current culture and makes the match case-insensitive; null text throws
        // NullReferenceException here.
        string lower = text.ToLower();
        if (!(lower == StringTable.GetString(1522925807)))
        {
            if (lower != StringTable.GetString(1522925777))
            {
                // Text that matches neither string throws instead of returning false, so the
                // method only ever returns true.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
            }
            else
            {
                direction = Aspose.Css.Model.Type.Direction.Rtl;
                return true;
            }
        }
        else
        {
            direction = Aspose.Css.Model.Type.Direction.Ltr;
            return true;
        }
    }
}
