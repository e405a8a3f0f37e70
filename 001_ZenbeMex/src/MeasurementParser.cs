/*
 * Splits a measurement string into a leading number and a trailing unit, then reports which unit
 * group it belongs to and converts it to points, EMUs or scaled integers. The constructor fixes
 * all state once, and every query reads only value, isValid and unit. Units are compared to
 * StringTable entries by exact, case-sensitive string equality.
 */
using ZenbeMex;

internal sealed class MeasurementParser
{
    private readonly string text;

    private readonly double value;

    private readonly bool isValid;

    private readonly string unit = string.Empty;

    internal MeasurementParser(string text)
        : this(text, string.Empty)
    {
    }

    internal MeasurementParser(string text, string defaultUnit)
    {
        this.text = text;
        // Empty text returns early with value 0, isValid false and an empty unit, so the default
        // unit is not applied. Null text reaches text.Length below and throws.
        if (text == string.Empty)
        {
            return;
        }
        int i;
        // Scans back to the last digit. For "12.5 xy", i stops at index 3, giving number "12.5"
        // and unit "xy". With no digit, i is -1 and the whole trimmed text becomes the unit.
        for (i = text.Length - 1; i >= 0 && (text[i] < '0' || text[i] > '9'); i--)
        {
        }
        string number = text.Substring(0, i + 1);
        this.value = DateFormatter2.dwoj(number);
        // A NaN result from DateFormatter2.dwoj marks the measurement invalid, but the unit is
        // still stored.
        this.isValid = !double.IsNaN(this.value);
        this.unit = text.Substring(i + 1, text.Length - i - 1).Trim();
        // If the remaining unit has no content, the default unit is used instead; with the
        // one-argument constructor it stays empty.
        if (!TextUtilities.HasContent(this.unit))
        {
            this.unit = defaultUnit;
        }
    }

    internal bool IsFinalRelease()
    {
        if (this.isValid)
        {
            if (!(this.unit == StringTable.cgza(1247386919)) && !(this.unit == StringTable.cgza(1247024241)))
            {
                return this.HasNoUnit();
            }
            return true;
        }
        return false;
    }

    internal bool IsAbsoluteOrUnitless()
    {
        if (this.isValid)
        {
            if (!this.IsAbsoluteUnit() && !this.HasNoUnit())
            {
                return this.IsZeroWithoutUnit();
            }
            return true;
        }
        return false;
    }

    internal bool IsPointsOrUnitless()
    {
        if (this.isValid)
        {
            if (!(this.unit == StringTable.cgza(1247024241)))
            {
                return this.HasNoUnit();
            }
            return true;
        }
        return false;
    }

    internal bool IsWholeUnit()
    {
        if (this.isValid)
        {
            if (!(this.unit == StringTable.cgza(1247031633)))
            {
                return this.IsZeroWithoutUnit();
            }
            return true;
        }
        return false;
    }

    internal bool HasNoUnit()
    {
        return this.unit == string.Empty;
    }

    internal int GetEmus()
    {
        return MathUtil.adym(this.GetPoints() * 12700.0);
    }

    private bool IsZeroWithoutUnit()
    {
        if (this.value == 0.0)
        {
            return this.HasNoUnit();
        }
        return false;
    }

    private bool IsValidWithoutUnit()
    {
        if (this.isValid)
        {
            return this.HasNoUnit();
        }
        return false;
    }

    private bool IsAbsoluteUnit()
    {
        if (!(this.unit == StringTable.cgza(1247139157)) && !(this.unit == StringTable.cgza(1247104912)) && !(this.unit == StringTable.cgza(1247037521)) && !(this.unit == StringTable.cgza(1247086736)))
        {
            return this.unit == StringTable.cgza(1247139166);
        }
        return true;
    }

    internal double GetPoints()
    {
        string text = this.unit;
        if (text == string.Empty)
        {
            return this.value;
        }
        if (text == StringTable.cgza(1247104912))
        {
            return PointConverter.dosa(this.value);
        }
        if (text == StringTable.cgza(1247037521))
        {
            return this.value;
        }
        if (text == StringTable.cgza(1247139157))
        {
            return PointConverter.dose(this.value);
        }
        if (text == StringTable.cgza(1247086736))
        {
            return PointConverter.dors(this.value);
        }
        if (text == StringTable.cgza(1247139166))
        {
            return PointConverter.dosd(this.value);
        }
        // An unrecognised unit gives 0.0, and isValid is not checked here.
        return 0.0;
    }

    internal FlaggedValue GetFixedPoints()
    {
        return new FlaggedValue(PointConverter.dosp(this.GetPoints()), false);
    }

    internal int GetFixedBits()
    {
        string text = this.unit;
        if (!(text == StringTable.cgza(1247386919)) && !(text == StringTable.cgza(1247024241)))
        {
            if (!(text == string.Empty))
            {
                return 0;
            }
            // Unitless values are scaled by 65536, so 1.5 becomes 98304 before MathUtil.adym. The
            // two listed units pass the value unscaled, and any other unit gives 0.
            return MathUtil.adym(this.value * 65536.0);
        }
        return MathUtil.adym(this.value);
    }

    internal int GetWholeUnits()
    {
        // Invalid or non-matching input gives 0; a unitless 0 also passes IsWholeUnit and gives 0.
        if (this.IsWholeUnit())
        {
            return MathUtil.adym(this.value);
        }
        return 0;
    }

    internal int GetFixedOrWhole()
    {
        if (this.IsPointsOrUnitless())
        {
            // Unitless values are scaled by 65536, so 2 gives 131072. A value with the matching
            // unit passes unscaled, and any other input gives 0.
            if (this.IsValidWithoutUnit())
            {
                return MathUtil.adym(this.value * 65536.0);
            }
            return MathUtil.adym(this.value);
        }
        return 0;
    }
}
