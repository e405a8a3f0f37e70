/*
 * Presents a ColumnFormatter2's fill and line settings as paired get and set accessors, each a
 * single call on the wrapped formatter, with no state kept here. Visibility is stored as the fill
 * kind, and transparency is stored as the complement of opacity.
 */
using System.Drawing;

internal sealed class TextLayout4
{
    private ColumnFormatter2 format;
    internal TextLayout4(ColumnFormatter2 format)
    {
        this.format = format;
    }
    public bool GetNotVisible()
    {
        // Returns true for any fill kind other than None, so Solid and Automatic both count.
        return this.format.aaam() != FillKind2.None;
    }
    public void SetVisible(bool visible)
    {
        // Turning on changes only a None fill, setting it to Solid and leaving other kinds such as
        // Automatic as they were; turning off always sets None.
        if (visible)
        {
            if (this.format.aaam() == FillKind2.None)
            {
                this.format.aaah(FillKind2.Solid);
                return;
            }
        }
        else
        {
            this.format.aaah(FillKind2.None);
        }
    }
    public CompoundBorder GetFormatData()
    {
        return this.format.aovg();
    }
    public void SetFormatData(CompoundBorder value)
    {
        this.format.aovh(value);
    }
    internal bool IsTransparent()
    {
        // Only the Automatic fill kind counts here, so Solid and None both return false.
        return this.format.aaam() == FillKind2.Automatic;
    }
    public Color GetPrimaryColor()
    {
        return this.format.aaah();
    }
    public void SetSecondaryColor(Color value)
    {
        this.format.aaai(value);
    }
    public Color GetSecondaryColor()
    {
        return this.format.aaaj();
    }
    public void SetPrimaryColor(Color value)
    {
        this.format.aaah(value);
    }
    public DashStyle2 GetEffect()
    {
        return this.format.aovi();
    }
    public void SetEffect(DashStyle2 value)
    {
        this.format.aovh(value);
    }
    public double GetTransparency()
    {
        // Example: an opacity of 0.75 reads as a transparency of 0.25, and setting a transparency
        // of 0.25 stores an opacity of 0.75.
        double result = 1.0 - this.GetOpacity();
        return result;
    }
    public void SetTransparency(double value)
    {
        this.SetOpacity(1.0 - value);
    }
    internal double GetOpacity()
    {
        return this.format.aaak();
    }
    internal void SetOpacity(double value)
    {
        this.format.aaai(value);
    }
    public double GetWeight()
    {
        return this.format.aovs();
    }
    public void SetWeight(double value)
    {
        this.format.aovh(value);
    }
    internal LineStyle3 GetLineStyle()
    {
        return this.format.aovl();
    }
    internal void SetLineStyle(LineStyle3 value)
    {
        this.format.aovh(value);
    }
    internal ArrowKind2 GetArrow()
    {
        return this.format.aovm();
    }
    internal void SetArrow(ArrowKind2 value)
    {
        this.format.aovh(value);
    }
    internal BrushKind2 GetBrush()
    {
        return this.format.aovn();
    }
    internal void SetBrush(BrushKind2 value)
    {
        this.format.aovh(value);
    }
    internal LineStyle3 GetDashStyle()
    {
        return this.format.aovo();
    }
    internal void SetDashStyle(LineStyle3 value)
    {
        // This setter and the two after it call the aovf overloads, while the earlier setters call
        // aovh, even where the value types match.
        this.format.aovf(value);
    }
    internal ArrowKind2 GetStartArrow()
    {
        return this.format.aovp();
    }
    internal void SetStartArrow(ArrowKind2 value)
    {
        this.format.aovf(value);
    }
    internal BrushKind2 GetEndArrow()
    {
        return this.format.aovq();
    }
    internal void SetEndArrow(BrushKind2 value)
    {
        this.format.aovf(value);
    }
}
