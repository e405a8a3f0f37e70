/*
 * Converts length strings that carry an optional unit suffix or percent marker into floats. It
 * uses unit factors read from DisplayMetrics when an instance is built, plus a viewport size set
 * through the accessors. The ParseLength overloads all end in the RectangleF one, which splits the
 * number from its suffix and scales it by the matching factor. For percent or relative values it
 * then maps the result onto the width, height or diagonal of a reference rectangle chosen by the
 * id lists. Failures inside it return 0 or PageRenderer3.DefaultSize rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

[ConfigurationAttribute(FormatKind.Json)]
internal class UnitConverter
{
    [Serialized]
    private float logicalDpi = DisplayMetrics.GetLogicalDpi();

    [Serialized]
    private float unitsPerInch = DisplayMetrics.GetUnitsPerInch();

    [Serialized]
    private float unitsPerCentimeter = DisplayMetrics.GetUnitsPerCentimeter();

    [Serialized]
    private float unitsPerMillimeter = DisplayMetrics.GetUnitsPerMillimeter();

    [Serialized]
    private float unitsPerPica = DisplayMetrics.GetUnitsPerPica();

    [Serialized]
    private float unitsPerPoint = DisplayMetrics.GetUnitsPerPoint();

    /// <summary>
    /// The viewport is the reference rectangle when no page rectangle is given. It stays 0 until
    /// set, so percent values for ids in the three lists resolve to 0 against it.
    /// </summary>
    private float viewportWidth;
    private float viewportHeight;

    /// <summary>
    /// These lists choose which dimension of the reference rectangle a percent or relative value is
    /// measured against. An id in none of them leaves the value unscaled by the rectangle.
    /// </summary>
    private readonly List<string> horizontalIds = new List<string>(new[] { StringTable.GetString(1523047070), StringTable.GetString(1522934845), StringTable.GetString(1522559551) });
    private readonly List<string> verticalIds = new List<string>(new[] { StringTable.GetString(1523047046), StringTable.GetString(1522935915), StringTable.GetString(1522559510) });
    private readonly List<string> diagonalIds = new List<string>(new[] { StringTable.GetString(1522910419) });

    public UnitConverter()
    {
    }

    /// <summary>
    /// Shared instance, so viewport values set on it are seen by every caller that uses Default.
    /// </summary>
    public static readonly UnitConverter Default = new UnitConverter();

    #region Synthetic Accessors

    public float GetViewportWidth()
    {
        return viewportWidth;
    }

    public void SetViewportWidth(float value)
    {
        viewportWidth = value;
    }

    public float GetViewportHeight()
    {
        return viewportHeight;
    }

    public void SetViewportHeight(float value)
    {
        viewportHeight = value;
    }

    #endregion

    /// <summary>
    /// Allows only sign, decimal point and exponent under the invariant culture. "1e3" gives 1000,
    /// while leading spaces or group separators fall back to the default.
    /// </summary>
    public static float ParseOrDefault(string value, float defalutValue)
    {
        float f;
        return float.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out f) ? f : defalutValue;
    }

    internal float ParseLength(string valueStr, string raearId, ConfigNode xFrom)
    {
        return ParseLength(valueStr, raearId, xFrom, SizeF.Empty, false);
    }

    internal float ParseLength(string valueStr, string raearId, ConfigNode xFrom, SizeF pageSize, bool indicatePercent)
    {
        return ParseLength(valueStr, raearId, xFrom, new RectangleF(PointF.Empty, pageSize), indicatePercent);
    }

    internal float ParseLength(string valueStr, string raearId, ConfigNode xFrom, RectangleF pageRect, bool indicatePercent)
    {
        // This comparison runs before the try block, so a null valueStr throws here instead of
        // being logged and turned into 0.
        if (valueStr.Equals(StringTable.GetString(1522559496), StringComparison.OrdinalIgnoreCase))
        {
            return 0;
        }

        try
        {
            var multiple2 = string.Empty;

            var currentSegment = valueStr;
            int percentIndex = valueStr.IndexOf(StringTable.GetString(1522929370));
            var computePercent = percentIndex >= 0;
            var scale = raearId == StringTable.GetString(1522938718);
            indicatePercent |= computePercent && !scale;
            // A two-character tail that does not parse as a number, after trimming dots, is taken
            // as the unit suffix and cut off. This parse uses the current culture, unlike the
            // invariant parse below.
            if (valueStr.Length >= 3)//Avoid cause error at blow code.
            {
                int cutLength = valueStr.Length - 2;
                var unitStr = valueStr.Substring(cutLength, 2).Trim(new[] { '.' });
                if (!float.TryParse(unitStr, out var parseValue))
                {
                    multiple2 = unitStr;
                    currentSegment = valueStr.Substring(0, cutLength);
                }
            }

            // A percent marker overrides any suffix found above. The unit becomes the single
            // character at the marker and the number is everything before it, so text after the
            // marker is ignored.
            if (computePercent)
            {
                multiple2 = valueStr.Substring(percentIndex, 1);
                currentSegment = valueStr.Substring(0, percentIndex);
            }

            if (currentSegment.Equals(StringTable.GetString(1522559730), StringComparison.OrdinalIgnoreCase))
            {
                return scale || valueStr == StringTable.GetString(1522928250) ? PageRenderer3.DefaultSize : 0;
            }

            // An empty or non-numeric segment lands here; the scale id, or the one exact valueStr
            // tested here, gets the default size and everything else gets 0.
            if (!decimal.TryParse(currentSegment, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal currentValue))
            {
                return scale || valueStr == StringTable.GetString(1522928250) ? PageRenderer3.DefaultSize : 0;
            }

            var floatValue = (float)currentValue;

            if (multiple2 == StringTable.GetString(1522925897))
            {
                floatValue *= unitsPerPoint;
            }
            else if (multiple2 == StringTable.GetString(1522925939))
            {
                // The ratio stays 1 when xFrom is null or lacks the scale property. The recursive
                // call passes the scale id, so its !scale guard stops it from reading the property
                // again.
                var scaleRatio = 1f;
                if (!scale)
                {
                    //Calculate the scale ratio(Current precent/100).
                    if (xFrom != null && xFrom.Properties.TryGetValue(StringTable.GetString(1522938718), out var currentScale))
                    {
                        scaleRatio = ParseLength(currentScale, StringTable.GetString(1522938718), xFrom);
                    }
                }
                floatValue *= scaleRatio;
            }
            else if (multiple2 == StringTable.GetString(1522925946))
            {
                floatValue /= 4.30554f;
            }
            else if (multiple2 == StringTable.GetString(1522929370))
            {
                // Under the scale id, a percent becomes a fraction of the default size: 50 gives
                // 50 * DefaultSize / 100.
                if (raearId == StringTable.GetString(1522938718))
                {
                    floatValue *= PageRenderer3.DefaultSize / 100f;
                }
            }
            else if (multiple2 == StringTable.GetString(1522925894))
            {
                floatValue *= unitsPerInch;
            }
            else if (multiple2 == StringTable.GetString(1522925908))
            {
                floatValue *= unitsPerCentimeter;
            }
            else if (multiple2 == StringTable.GetString(1522925919))
            {
                floatValue *= unitsPerMillimeter;
            }
            else if (multiple2 == StringTable.GetString(1522925872))
            {
                floatValue *= unitsPerPica;
            }
            // Relative mapping runs for a percent, or for a caller-flagged relative value when
            // pageRect is non-empty. Ratio 0.01 turns a percent into a fraction, while ratio 1
            // treats the value as a fraction already.
            if (computePercent || (indicatePercent && !pageRect.IsEmpty))
            {
                var refLength = pageRect.IsEmpty ? new RectangleF(0f, 0f, GetViewportWidth(), GetViewportHeight()) : pageRect;
                var ratio = computePercent ? 0.01f : 1f;
                // Example: 50 with the percent marker, against a rectangle at X 10 with width 200,
                // gives 50 * 200 * 0.01 + 10 = 110.
                if (horizontalIds.Contains(raearId))
                {
                    floatValue *= refLength.Width * ratio;
                    floatValue += refLength.X;
                }
                else if (verticalIds.Contains(raearId))
                {
                    floatValue *= refLength.Height * ratio;
                    floatValue += refLength.Y;
                }
                else if (diagonalIds.Contains(raearId))
                {
                    //Calculate the dial/2 length.
                    floatValue *= (float)(Math.Sqrt(refLength.Width * refLength.Width + refLength.Height * refLength.Height) / Math.Sqrt(2)) * ratio;
                    // The scale above is the diagonal over √2, the root mean square of width and
                    // height: width 300 and height 400 give about 353.6 per unit. The offset is
                    // the origin's distance from zero over √2.
                    floatValue += (float)(Math.Sqrt(refLength.X * refLength.X + refLength.Y * refLength.Y) / Math.Sqrt(2));
                }
            }
            return floatValue;
        }
        catch (Exception exc)
        {
            // Any exception inside the try is logged and reported as 0, which callers cannot tell
            // apart from a real zero length.
            ErrorLogger2.LogException(exc);
            return 0;
        }
    }

    /// <summary>
    /// Width or height divided by 100 and multiplied by percent, with no origin offset, unlike
    /// ParseLength; width 200 and percent 25 give 50.
    /// </summary>
    internal static float PercentOf(RectangleF pageRect, float percent, bool checkHight)
    {
        return (checkHight ? pageRect.Height : pageRect.Width) / 100 * percent;
    }
}
