/*
 * Reads and writes a cell drawing's shape settings as numbered entries in the property bag of the
 * cell's drawing context, which is fetched anew on every call. Each getter passes its own default
 * to the bag. Lengths are stored as integers and converted through UnitConverter3, and two flags
 * share one entry as separate bits.
 */
using System.Drawing;

internal sealed class ShapeFormatting
{
    [Tracked]
    private CellData cellData;

    public ShapeFormatting(CellData cellData)
    {
        this.cellData = cellData;
    }

    internal TagTable GetPropertyBag()
    {
        return cellData.GetDrawingContext().GetProperties();
    }

    public ShapeKind7 GetShapeKind()
    {
        // Stored as an integer with a default of 0, then cast to ShapeKind7.
        return (ShapeKind7)GetPropertyBag().GetInt(512, 0);
    }

    public void SetShapeKind(ShapeKind7 kind)
    {
        GetPropertyBag().Set(512, AccessMode.Integer, (int)kind);
    }

    internal Color GetFillColor()
    {
        Color defaultColor = Color.FromArgb(8421504);
        return GetPropertyBag().GetColor(513, defaultColor);
    }

    internal void SetFillColor(Color color)
    {
        GetPropertyBag().Set(513, AccessMode.Color, color);
    }

    internal Color GetLineColor()
    {
        Color defaultColor = Color.FromArgb(13355979);
        return GetPropertyBag().GetColor(514, defaultColor);
    }

    internal double GetOpacity()
    {
        return GetPropertyBag().GetFloat(516, 1f);
    }

    internal void SetOpacity(double opacity)
    {
        // Stored as a float, so the double is narrowed.
        GetPropertyBag().SetFloat(516, (float)opacity);
    }

    internal double GetMarginLeft()
    {
        // Margins are stored as integers, 25400 by default, and divided by
        // UnitConverter3.EmusPerPoint when read; the setters convert back with ToEmus.
        return GetPropertyBag().GetInt(517, 25400) / UnitConverter3.EmusPerPoint;
    }

    internal void SetMarginLeft(double margin)
    {
        int value = UnitConverter3.ToEmus(margin);
        GetPropertyBag().Set(517, AccessMode.Integer, value);
    }

    internal double GetMarginTop()
    {
        return GetPropertyBag().GetInt(518, 25400) / UnitConverter3.EmusPerPoint;
    }

    internal void SetMarginTop(double margin)
    {
        int value = UnitConverter3.ToEmus(margin);
        GetPropertyBag().Set(518, AccessMode.Integer, value);
    }

    internal double GetMarginRight()
    {
        return GetPropertyBag().GetInt(519, 25400) / UnitConverter3.EmusPerPoint;
    }

    internal double GetMarginBottom()
    {
        return GetPropertyBag().GetInt(520, 25400) / UnitConverter3.EmusPerPoint;
    }

    internal double GetScaleX()
    {
        return GetPropertyBag().GetFloat(521, 1f);
    }

    internal double GetRotation()
    {
        return GetPropertyBag().GetFloat(522, 0f);
    }

    internal double GetSkew()
    {
        return GetPropertyBag().GetFloat(523, 0f);
    }

    internal double GetScaleY()
    {
        return GetPropertyBag().GetFloat(524, 1f);
    }

    internal double GetOffsetX()
    {
        return GetPropertyBag().GetFloat(525, 0f);
    }

    internal double GetOffsetY()
    {
        return GetPropertyBag().GetFloat(526, 0f);
    }

    internal double GetRoundness()
    {
        // Returned as the raw integer, 256 when unset, with no unit conversion.
        return GetPropertyBag().GetInt(527, 256);
    }

    internal double GetLineWidth()
    {
        // Line width and shadow distance use the same integer-to-point conversion as the margins,
        // each defaulting to 0.
        return GetPropertyBag().GetInt(528, 0) / UnitConverter3.EmusPerPoint;
    }

    internal double GetShadowDistance()
    {
        return GetPropertyBag().GetInt(529, 0) / UnitConverter3.EmusPerPoint;
    }

    internal bool GetWordWrap()
    {
        // Word wrap reads bit 1 and auto-fit bit 0 of entry 575, each false when unset.
        return GetPropertyBag().GetBit(575, 1, false);
    }

    internal void SetWordWrap(bool value)
    {
        GetPropertyBag().SetBit(575, 1, value);
    }

    internal bool GetAutoFit()
    {
        return GetPropertyBag().GetBit(575, 0, false);
    }

    internal void SetAutoFit(bool value)
    {
        GetPropertyBag().SetBit(575, 0, value);
    }
}
