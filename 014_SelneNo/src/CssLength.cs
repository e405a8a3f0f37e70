internal sealed partial class CssLength : SizedStyleKey
{
    /// <summary>
    /// isAuto and isNone are set only by CreateAuto and CreateNone, whose number is a placeholder 0
    /// in CssUnit.Number. Every other instance leaves both false.
    /// </summary>
    private bool isAuto;
    private bool isNone;

    public bool IsAuto()
    {
        return isAuto;
    }

    public bool IsNone()
    {
        return isNone;
    }

    public override string ToString()
    {
        // The flags are checked before the base, so a keyword length prints its keyword text
        // instead of the placeholder number.
        if (IsAuto())
        {
            return StringDecoder.DecodeString(312694298);
        }

        if (IsNone())
        {
            return StringDecoder.DecodeString(312695084);
        }

        return base.ToString();
    }

    internal static CssLength CreateAuto()
    {
        CssLength length = new CssLength(0f, CssUnit.Number);
        length.isAuto = true;
        return length;
    }

    internal static CssLength CreateNone()
    {
        CssLength length = new CssLength(0f, CssUnit.Number);
        length.isNone = true;
        return length;
    }

    internal static CssLength FromLayoutValue(SizedStyleKey value)
    {
        return new CssLength(value.GetSize(), value.GetStyle());
    }

    internal static CssLength FromCssValue(UnsupportedDataReader value)
    {
        // Each listed code picks a unit and reads the float slot with that same code; for example,
        // code 5 reads GetFloatValue(5) as Px. Codes 18 to 27 and any other unlisted code fall to
        // the default, which reads slot 1 as a unitless number.
        switch (value.GetCode2())
        {
        case 2:
            return new CssLength(value.GetFloatValue(2), CssUnit.Percent);
        case 3:
            return new CssLength(value.GetFloatValue(3), CssUnit.Ems);
        case 4:
            return new CssLength(value.GetFloatValue(4), CssUnit.Exs);
        case 5:
            return new CssLength(value.GetFloatValue(5), CssUnit.Px);
        case 6:
            return new CssLength(value.GetFloatValue(6), CssUnit.Cm);
        case 7:
            return new CssLength(value.GetFloatValue(7), CssUnit.Mm);
        case 8:
            return new CssLength(value.GetFloatValue(8), CssUnit.In);
        case 9:
            return new CssLength(value.GetFloatValue(9), CssUnit.Pt);
        case 10:
            return new CssLength(value.GetFloatValue(10), CssUnit.Pc);
        case 11:
            return new CssLength(value.GetFloatValue(11), CssUnit.Deg);
        case 12:
            return new CssLength(value.GetFloatValue(12), CssUnit.Rad);
        case 13:
            return new CssLength(value.GetFloatValue(13), CssUnit.Grad);
        case 14:
            return new CssLength(value.GetFloatValue(14), CssUnit.Ms);
        case 15:
            return new CssLength(value.GetFloatValue(15), CssUnit.S);
        case 16:
            return new CssLength(value.GetFloatValue(16), CssUnit.Hz);
        case 17:
            return new CssLength(value.GetFloatValue(17), CssUnit.Khz);
        case 28:
            return new CssLength(value.GetFloatValue(28), CssUnit.Dpi);
        case 29:
            return new CssLength(value.GetFloatValue(29), CssUnit.Dpcm);
        case 30:
            return new CssLength(value.GetFloatValue(30), CssUnit.Dppx);
        default:
            return new CssLength(value.GetFloatValue(1), CssUnit.Number);
        }
    }

    internal static CssLength FromCssValueOrKeyword(ValueBase value)
    {
        // The same object is viewed as a LineStyleBase here and as an UnsupportedDataReader below,
        // so value must be castable to both.
        LineStyleBase keyword = (LineStyleBase)(object)value;
        if (keyword.GetCode2() == 23)
        {
            // Keywords are matched by reference against the shared catalog instances, so a
            // separate but equal object does not match.
            if ((object)ValueCatalog.StandardProperties.bvjg == (object)keyword)
            {
                return CreateAuto();
            }

            if ((object)ValueCatalog.StandardProperties.bvvj == (object)keyword)
            {
                // This keyword becomes an unbounded length: positive infinity with no unit.
                return new CssLength(float.PositiveInfinity, CssUnit.Number);
            }

            if ((object)ValueCatalog.StandardProperties.bvjh == (object)keyword)
            {
                return CreateNone();
            }
        }

        // A code 23 value that matches none of the three keywords also lands here, and through the
        // default case it becomes a unitless number from slot 1.
        return FromCssValue((UnsupportedDataReader)(object)value);
    }
}
