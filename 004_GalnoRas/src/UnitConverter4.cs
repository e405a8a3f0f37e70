/*
 * Converts single values and rectangles through ToPixels and FromPixels, which switch on an
 * ArgbColor2 value and mostly hand the value to a UnitConverter5 helper, some of them together
 * with the stored resolution. NotSet and Points return the input unchanged in both directions. An
 * enum value outside the listed cases throws ArgumentOutOfRangeException.
 */
using System;
using System.Drawing;

internal sealed class UnitConverter4
{
    /// <summary>
    /// Starts at 96; ResolutionX reads and writes it, and every helper call here that takes a
    /// resolution receives it.
    /// </summary>
    private double _defaultResolution = 96;
    private double _screenResolution = 96;

    public UnitConverter4()
    { }
    public double ToPixels(double value, ArgbColor2 unitType)
    {
        switch (unitType)
        {
            case ArgbColor2.NotSet:
                return value;
            case ArgbColor2.Points:
                return value;
            case ArgbColor2.Inches:
                return UnitConverter5.PixelsToPoints(value, _defaultResolution);
            case ArgbColor2.Pixels:
                return value;
            case ArgbColor2.Millimeters:
                return UnitConverter5.InchesToPoints(value);
            case ArgbColor2.Centimeters:
                // The input is divided by 300 before it goes to the same helper the Millimeters
                // case uses; e.g. 600 is passed on as 2.
                return UnitConverter5.InchesToPoints(value / 300);
            case ArgbColor2.Picas:
                return UnitConverter5.MillimetersToPoints(value);
        }
        throw new ArgumentOutOfRangeException("unitType");
    }

    public double FromPixels(double value, ArgbColor2 unitType)
    {
        switch (unitType)
        {
            case ArgbColor2.NotSet:
                return value;
            case ArgbColor2.Points:
                return value;
            case ArgbColor2.Inches:
                return value;
            case ArgbColor2.Pixels:
                return UnitConverter5.PointsToPixelsAtDpi(value, _defaultResolution);
            case ArgbColor2.Millimeters:
                return UnitConverter5.ScaleBy(value, _defaultResolution);
            case ArgbColor2.Centimeters:
                return UnitConverter5.ScaleBy(value / 300, _defaultResolution);
            case ArgbColor2.Picas:
                return UnitConverter5.MillimetersToPixels(value, _defaultResolution);
        }
        throw new ArgumentOutOfRangeException("unitType");
    }

    /// <summary>
    /// Each edge goes through FromPixels, and the result is rebuilt from left, top, right and
    /// bottom, so width and height follow from the converted edges.
    /// </summary>
    public RectangleF ToPixels(RectangleF rect, ArgbColor2 unitType)
    {
        var left = FromPixels(rect.Left, unitType);
        return RectangleF.FromLTRB((float)left, (float)FromPixels(rect.Top, unitType), (float)FromPixels(rect.Right, unitType), (float)FromPixels(rect.Bottom, unitType));
    }

    public double ResolutionX()
    {
        return this._defaultResolution;
    }

    public void ResolutionX(double value)
    {
        this._defaultResolution = value;
    }

    public double ResolutionY()
    {
        return this._screenResolution;
    }

    public void ResolutionY(double value)
    {
        this._screenResolution = value;
    }
}
