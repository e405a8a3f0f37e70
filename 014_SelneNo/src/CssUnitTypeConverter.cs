/*
 * Converts between CssUnitType values and their text suffixes for serializing CSS values with
 * units. ToString maps each named unit to a string-table entry and serializes Number as the empty
 * string. Any other enum value gets an ArgumentException. TryParse lowercases the input, picks a
 * branch by string length, then narrows to one or a few candidates by a single character before
 * comparing the whole string. An input matching nothing throws rather than yielding false.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// Used for serialization of values with CSS units.
/// </summary>
sealed class CssUnitTypeConverter : EnumConverterBase<CssUnitType>
{
    /// <summary>
    /// Gets String value of specified CSS unit.
    /// </summary>
    /// <param name="unit">CSS unit.</param>
    /// <returns>String definition of the specified unit.</returns>        
    public override string ToString(CssUnitType unit)
    {
        // Most units map to the same string-table key that TryParse compares against, so editing a
        // key here also changes what parses.
        switch (unit)
        {
            case CssUnitType.Ems:
                return StringTable.GetString(1522925939);
            case CssUnitType.Exs:
                return StringTable.GetString(1522925946);
            case CssUnitType.Px:
                return StringTable.GetString(1522925933);
            case CssUnitType.Cm:
                return StringTable.GetString(1522925908);
            case CssUnitType.Mm:
                return StringTable.GetString(1522925919);
            case CssUnitType.In:
                return StringTable.GetString(1522925894);
            case CssUnitType.Pt:
                return StringTable.GetString(1522925897);
            case CssUnitType.Pc:
                return StringTable.GetString(1522925872);
            case CssUnitType.Deg:
                return StringTable.GetString(1522925883);
            case CssUnitType.Rad:
                return StringTable.GetString(1522925869);
            case CssUnitType.Grad:
                return StringTable.GetString(1522925847);
            case CssUnitType.Ms:
                return StringTable.GetString(1522925848);
            case CssUnitType.S:
                return StringTable.GetString(1522925827);
            case CssUnitType.Hz:
                return StringTable.GetString(1522925835);
            case CssUnitType.Khz:
                return StringTable.GetString(1522926066);
            case CssUnitType.Dpi:
                return StringTable.GetString(1522926052);
            case CssUnitType.Dpcm:
                return StringTable.GetString(1522926062);
            case CssUnitType.Dppx:
                return StringTable.GetString(1522926035);
            case CssUnitType.Percent:
                return StringTable.GetString(1522929370);
            // Number has no suffix, so it serializes as the empty string; TryParse maps an empty
            // string back to Number.
            case CssUnitType.Number:
                return string.Empty;
        }

        // Reached by any value without a case above, including an integer cast to CssUnitType
        // outside the listed members.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }

    /// <summary>
    /// Gets specified CSS unit.
    /// </summary>
    /// <param name="str">String definition of CSS unit.</param>
    /// <param name="unit">Specified CSS unit.</param>
    /// <returns>Returns True if unit is found; otherwise - False.</returns>        
    public override bool TryParse(string str, out CssUnitType unit)
    {
        // Lowercasing first makes the match case-insensitive. A null str throws
        // NullReferenceException here, before any unit is tried.
        string lower = str.ToLower();
        // Dispatching on length keeps each branch to a few comparisons. A length with no case,
        // such as five or more, drops straight to the ArgumentException at the end.
        switch (lower.Length)
        {
            // An empty suffix means a bare number with no unit.
            case 0:
                unit = CssUnitType.Number;
                return true;
            case 1:
                // Single-character suffixes are matched on the character itself rather than
                // through the string table. Any other single character falls through to the
                // exception.
                switch (lower[0])
                {
                    case '%':
                        unit = CssUnitType.Percent;
                        return true;
                    case 's':
                        unit = CssUnitType.S;
                        return true;
                }
                break;
            case 2:
                // Two-letter units are grouped by their second character, so the 'm' group holds
                // Ems, Cm and Mm. Each candidate is then confirmed by a full comparison; a string
                // that passes the character test but matches no candidate breaks out to the
                // exception.
                switch (lower[1])
                {
                    case 'm':
                        if (lower == StringTable.GetString(1522925939))
                        {
                            unit = CssUnitType.Ems;
                            return true;
                        }
                        if (lower == StringTable.GetString(1522925908))
                        {
                            unit = CssUnitType.Cm;
                            return true;
                        }
                        if (lower == StringTable.GetString(1522925919))
                        {
                            unit = CssUnitType.Mm;
                            return true;
                        }
                        break;
                    case 'x':
                        if (lower == StringTable.GetString(1522925946))
                        {
                            unit = CssUnitType.Exs;
                            return true;
                        }
                        if (lower == StringTable.GetString(1522925933))
                        {
                            unit = CssUnitType.Px;
                            return true;
                        }
                        break;
                    case 'n':
                        if (lower == StringTable.GetString(1522925894))
                        {
                            unit = CssUnitType.In;
                            return true;
                        }
                        break;
                    case 't':
                        if (lower == StringTable.GetString(1522925897))
                        {
                            unit = CssUnitType.Pt;
                            return true;
                        }
                        break;
                    case 'c':
                        if (lower == StringTable.GetString(1522925872))
                        {
                            unit = CssUnitType.Pc;
                            return true;
                        }
                        break;
                    case 's':
                        if (lower == StringTable.GetString(1522925848))
                        {
                            unit = CssUnitType.Ms;
                            return true;
                        }
                        break;
                    case 'z':
                        if (lower == StringTable.GetString(1522925835))
                        {
                            unit = CssUnitType.Hz;
                            return true;
                        }
                        break;
                }
                break;
            case 3:
                // Three-letter units are grouped by their middle character, and each group has a
                // single candidate to compare.
                switch (lower[1])
                {
                    case 'a':
                        if (lower == StringTable.GetString(1522925869))
                        {
                            unit = CssUnitType.Rad;
                            return true;
                        }
                        break;
                    case 'e':
                        if (lower == StringTable.GetString(1522925883))
                        {
                            unit = CssUnitType.Deg;
                            return true;
                        }
                        break;
                    case 'h':
                        if (lower == StringTable.GetString(1522926020))
                        {
                            unit = CssUnitType.Khz;
                            return true;
                        }
                        break;
                    case 'p':
                        if (lower == StringTable.GetString(1522926052))
                        {
                            unit = CssUnitType.Dpi;
                            return true;
                        }
                        break;
                }
                break;
            case 4:
                // Four-letter units differ in their third character, which selects the one
                // candidate to compare.
                switch (lower[2])
                {
                    case 'a':
                        if (lower == StringTable.GetString(1522925847))
                        {
                            unit = CssUnitType.Grad;
                            return true;
                        }
                        break;
                    case 'c':
                        if (lower == StringTable.GetString(1522926062))
                        {
                            unit = CssUnitType.Dpcm;
                            return true;
                        }
                        break;
                    case 'p':
                        if (lower == StringTable.GetString(1522926035))
                        {
                            unit = CssUnitType.Dppx;
                            return true;
                        }
                        break;
                }
                break;
        }

        // Every unmatched input ends here, so TryParse never returns false. Callers must catch
        // ArgumentException rather than test the result.
        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}
