/*
 * Two lookups over UnitType: GetUnitScale returns a fixed per-unit scale from LookupScale's table,
 * and GetConversionRatio returns the factor that turns a length in one unit into another. The
 * ratio path describes each unit through GetUnitInfo as meters or inches, then bridges the two
 * systems with fixed inch and meter constants; Unitless, Undefined and unlisted values fall back
 * to 1.
 */
using SelneNo.FileFormats.Dxf.Cad.ImageOptions;

[Tag]
internal static class UnitConverter
{
    /// <summary>
    /// Unitless returns 1 before the lookup; LookupScale would also leave 1 for it.
    /// </summary>
    public static double GetUnitScale(UnitType unit)
    {
        if (unit == UnitType.Unitless) return 1;
        double scale = 1;
        LookupScale(unit, out scale);
        return scale;
    }

    /// <summary>
    /// Each listed case writes its constant and returns at once; Unitless, Undefined and unlisted
    /// values keep the initial 1.
    /// </summary>
    private static void LookupScale(UnitType unit, out double scale)
    {
        // From Parsec to Mile each value is 1/72 inch expressed in that unit. Examples: Inch
        // 1/72 = 0.013889, Millimeter 25.4/72 = 0.352778, Foot 1/864.
        scale = 1;
        switch (unit)
        {
            case UnitType.Unitless:
            case UnitType.Undefined:
                return;
            // Metric entries equal 0.0254 / 72 = 0.000352778 divided by the unit's size in meters
            // from GetUnitInfo, e.g. Kilometer 0.000352778 / 1000 = 3.53e-07; imperial entries are
            // 1/72 divided by the inch size, e.g. Mile 1 / (72 × 63360).
            case UnitType.Parsec:
                scale = 1.1432666097733992e-20;
                return;
            case UnitType.LightYear:
                scale = 3.7288760639041275e-20;
                return;
            case UnitType.AstronomicalUnit:
                scale = 2.3581402257872846e-15;
                return;
            case UnitType.Gigameter:
                scale = 3.527777777777778e-13;
                return;
            case UnitType.Kilometer:
                scale = 3.527777777777778e-07;
                return;
            case UnitType.Meter:
                scale = 0.00035277777777777776;
                return;
            case UnitType.Centimenter:
                scale = 0.035277777777777776;
                return;
            case UnitType.Decimeter:
                scale = 0.0035277777777777772;
                return;
            case UnitType.Decameter:
                scale = 3.527777777777778e-05;
                return;
            case UnitType.Hectometer:
                scale = 3.5277777777777775e-06;
                return;
            case UnitType.Millimeter:
                scale = 0.35277777777777775;
                return;
            case UnitType.Micrometer:
                scale = 352.77777777777777;
                return;
            case UnitType.Nanometer:
                scale = 352777.77777777775;
                return;
            case UnitType.Angstrom:
                scale = 3.5277777777777775e+06;
                return;
            case UnitType.Inch:
                scale = 0.013888888888888888;
                return;
            case UnitType.Mil:
                scale = 13.888888888888888;
                return;
            case UnitType.MicroInch:
                scale = 13888.888888888889;
                return;
            case UnitType.Foot:
                scale = 0.0011574074074074073;
                return;
            case UnitType.Yard:
                scale = 0.00038580246913580245;
                return;
            case UnitType.Mile:
                scale = 2.1920594837261502e-07;
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Multiply a length in from by the result to express it in to. Identical units, or any target
    /// of Unitless, return 1 before any lookup.
    /// </summary>
    public static double GetConversionRatio(UnitType from, UnitType to)
    {
        double coef = 1;
        if (to == UnitType.Unitless) return 1;
        if (from == to) return 1;
        double basef;
        double destb;
        bool isMetr;
        // A from of Unitless has no case in GetUnitInfo, so it counts as one inch: Unitless to
        // Millimeter is 1 × 0.0254 / 0.001 = 25.4.
        GetUnitInfo(from, out isMetr, out basef);
        bool toMetr;
        GetUnitInfo(to, out toMetr, out destb);
        // Cross-system factors are 39.3701 inches per meter and 0.0254 meters per inch; they are
        // not exact inverses, so Meter to Inch to Meter multiplies by about 1.00000054.
        if (isMetr && !toMetr)
        {
            // Example: Meter to Inch is 1 × 39.3701 / 1 = 39.3701.
            coef = basef * 39.3701 / destb;
        }
        else if (!isMetr && toMetr)
        {
            // Example: Foot to Millimeter is 12 × 0.0254 / 0.001 = 304.8.
            coef = basef * 0.0254 / destb;
        }
        else
        {
            // Same system divides base sizes directly: Kilometer to Meter is 1000 / 1 = 1000, Foot
            // to Inch 12 / 1 = 12.
            coef = basef / destb;
        }

        return coef;
    }

    /// <summary>
    /// Metric units report their size in meters, all others in inches; Parsec, LightYear and
    /// AstronomicalUnit count as metric. Anything not listed, including Unitless, leaves factor 1
    /// and isMetric false.
    /// </summary>
    private static void GetUnitInfo(UnitType unit, out bool isMetric, out double factor)
    {
        isMetric = false;
        factor = 1;
        switch (unit)
        {
            case UnitType.Undefined:
                return;
            case UnitType.Parsec:
                factor = 3.0857e+16;
                isMetric = true;
                return;
            case UnitType.LightYear:
                factor = 9.4607e+15;
                isMetric = true;
                return;
            case UnitType.AstronomicalUnit:
                factor = 149600000000.0;
                isMetric = true;
                return;
            case UnitType.Gigameter:
                factor = 1e9;
                isMetric = true;
                return;
            case UnitType.Kilometer:
                factor = 1e3;
                isMetric = true;
                return;
            case UnitType.Decameter:
                isMetric = true;
                factor = 1e1;
                return;
            case UnitType.Hectometer:
                isMetric = true;
                factor = 1e2;
                return;
            case UnitType.Meter:
                isMetric = true;
                factor = 1e0;
                return;
            case UnitType.Centimenter:
                isMetric = true;
                factor = 1e-2;
                return;
            case UnitType.Decimeter:
                isMetric = true;
                factor = 1e-1;
                return;
            case UnitType.Millimeter:
                isMetric = true;
                factor = 1e-3;
                return;
            case UnitType.Micrometer:
                isMetric = true;
                factor = 1e-6;
                return;
            case UnitType.Nanometer:
                isMetric = true;
                factor = 1e-9;
                return;
            case UnitType.Angstrom:
                isMetric = true;
                factor = 1e-010;
                return;
            case UnitType.Inch:
                factor = 1.0;
                return;
            case UnitType.MicroInch:
                factor = 0.000001;
                return;
            case UnitType.Mil:
                factor = 0.001;
                return;
            case UnitType.Foot:
                factor = 12.0;
                return;
            case UnitType.Yard:
                factor = 36.0;
                return;
            case UnitType.Mile:
                factor = 63360.0;
                return;
        }
    }
}
