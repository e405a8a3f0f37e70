internal sealed partial class CssLength : WeightedOwner
{
    /// <summary>
    /// Set only by CreateAuto, which leaves the numeric part at 0 with unit Number.
    /// </summary>
    private bool isAuto;

    /// <summary>
    /// Set only by CreateInherit, which also leaves the value at 0 with unit Number.
    /// </summary>
    private bool isInherit;

    public bool IsAuto()
    {
        return isAuto;
    }

    public bool IsInherit()
    {
        return isInherit;
    }

    /// <summary>
    /// Auto is checked before inherit; the factories shown each set only one flag. The auto text
    /// uses the same resource key that OverflowXProperty registers for its Auto keyword.
    /// </summary>
    public override string ToString()
    {
        if (IsAuto())
        {
            return ResourceStrings2.GetString(-923524676);
        }

        if (IsInherit())
        {
            return ResourceStrings2.GetString(-923326288);
        }

        return base.ToString();
    }

    internal static CssLength CreateAuto()
    {
        CssLength length = new CssLength(0f, CssUnit.Number);
        length.isAuto = true;
        return length;
    }

    internal static CssLength CreateInherit()
    {
        CssLength length = new CssLength(0f, CssUnit.Number);
        length.isInherit = true;
        return length;
    }

    /// <summary>
    /// Copies weight and owner from any WeightedOwner into a new CssLength, leaving both flags
    /// false.
    /// </summary>
    internal static CssLength FromSource(WeightedOwner source)
    {
        return new CssLength(source.Weight(), source.Owner());
    }

    /// <summary>
    /// Each listed code reads the float stored at the index equal to the code and pairs it with
    /// that code's unit. For example, code 5 reads GetFloatValue(5) and yields a Px length. Codes
    /// 18 to 27 and every other unlisted code fall to the default.
    /// </summary>
    internal static CssLength FromValue(UnsupportedRecordBase value)
    {
        switch (value.GetCode2())
        {
            case 2:
                {
                    return new CssLength(value.GetFloatValue(2), CssUnit.Percent);
                }
            case 3:
                {
                    return new CssLength(value.GetFloatValue(3), CssUnit.Ems);
                }
            case 4:
                {
                    return new CssLength(value.GetFloatValue(4), CssUnit.Exs);
                }
            case 5:
                {
                    return new CssLength(value.GetFloatValue(5), CssUnit.Px);
                }
            case 6:
                {
                    return new CssLength(value.GetFloatValue(6), CssUnit.Cm);
                }
            case 7:
                {
                    return new CssLength(value.GetFloatValue(7), CssUnit.Mm);
                }
            case 8:
                {
                    return new CssLength(value.GetFloatValue(8), CssUnit.In);
                }
            case 9:
                {
                    return new CssLength(value.GetFloatValue(9), CssUnit.Pt);
                }
            case 10:
                {
                    return new CssLength(value.GetFloatValue(10), CssUnit.Pc);
                }
            case 11:
                {
                    return new CssLength(value.GetFloatValue(11), CssUnit.Deg);
                }
            case 12:
                {
                    return new CssLength(value.GetFloatValue(12), CssUnit.Rad);
                }
            case 13:
                {
                    return new CssLength(value.GetFloatValue(13), CssUnit.Grad);
                }
            case 14:
                {
                    return new CssLength(value.GetFloatValue(14), CssUnit.Ms);
                }
            case 15:
                {
                    return new CssLength(value.GetFloatValue(15), CssUnit.Seconds);
                }
            case 16:
                {
                    return new CssLength(value.GetFloatValue(16), CssUnit.Hertz);
                }
            case 17:
                {
                    return new CssLength(value.GetFloatValue(17), CssUnit.Kilohertz);
                }
            case 28:
                {
                    return new CssLength(value.GetFloatValue(28), CssUnit.Dpi);
                }
            case 29:
                {
                    return new CssLength(value.GetFloatValue(29), CssUnit.Dpcm);
                }
            case 30:
                {
                    return new CssLength(value.GetFloatValue(30), CssUnit.Dppx);
                }
            // Unlisted codes are read from index 1 and treated as a unitless Number.
            default:
                {
                    return new CssLength(value.GetFloatValue(1), CssUnit.Number);
                }
        }
    }

    /// <summary>
    /// Expects a KeyedPropertyBase. Keyword primitives with code 23 are matched by reference
    /// against the shared catalog instances, not by content.
    /// </summary>
    internal static CssLength FromAny(CodedValue value)
    {
        KeyedPropertyBase keyed = (KeyedPropertyBase)value;
        if (keyed.GetCode2() == 23)
        {
            if (ReferenceEquals(StyleCatalog.Primitives2.Auto, keyed))
            {
                return CreateAuto();
            }

            if (ReferenceEquals(StyleCatalog.Primitives2.Infinity, keyed))
            {
                // The shared Infinity primitive becomes a plain Number length of positive
                // infinity, not a flagged value.
                return new CssLength(float.PositiveInfinity, CssUnit.Number);
            }

            if (ReferenceEquals(StyleCatalog.Primitives2.Inherit, keyed))
            {
                return CreateInherit();
            }
        }

        // Reached for every code other than 23 and for a code-23 value that is none of the three
        // primitives. The value must then also be an UnsupportedRecordBase, or the cast throws.
        return FromValue((UnsupportedRecordBase)value);
    }
}
