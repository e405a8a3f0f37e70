/*
 * Exposes a shape's line formatting through IShapeLine by reading and writing the shape's numbered
 * properties. Getters cast what ferj returns, and setters pass values to feri. Weight and opacity
 * go through UnitConverter4 conversions in both directions. If a stored value is of a different
 * type than the cast expects, or is null where a value type is expected, the getter throws.
 */
using System;
using ZenbeMex.Drawing;

internal sealed class ShapeLineWrapper : IShapeLine
{
    private readonly Shape shape;

    internal ShapeLineWrapper(Shape shape)
    {
        this.shape = shape;
    }

    public bool IsVisible()
    {
        // Visible only when both keys hold true. && stops at the first false, so key 380 is read
        // only when key 508 is true.
        return (bool)this.GetProperty(508) && (bool)this.GetProperty(380);
    }

    public void SetVisible(bool value)
    {
        // Both keys are written, so IsVisible reads back the value just set.
        this.SetProperty(508, value);
        this.SetProperty(380, value);
    }

    public double GetWeight()
    {
        return UnitConverter4.dosx((int)this.GetProperty(459));
    }

    /// <summary>
    /// Negative weights throw before anything is written; zero is allowed and is stored after dosw
    /// conversion.
    /// </summary>
    public void SetWeight(double value)
    {
        if (value < 0.0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247246189));
        }
        this.SetProperty(459, UnitConverter4.dosw(value));
    }

    public ColorValue GetForeColor()
    {
        return (ColorValue)this.GetProperty(448);
    }

    public void SetForeColor(ColorValue value)
    {
        this.SetProperty(448, value);
    }

    /// <summary>
    /// Reads the same key as GetForeColor, so it reflects SetForeColor.
    /// </summary>
    public ColorValue GetPrimaryColor()
    {
        return this.GetForeColor();
    }

    public ColorValue GetBackColor()
    {
        return (ColorValue)this.GetProperty(450);
    }

    public void SetBackColor(ColorValue value)
    {
        this.SetProperty(450, value);
    }

    public DashStyle GetDashStyle()
    {
        return (DashStyle)this.GetProperty(462);
    }

    public void SetDashStyle(DashStyle value)
    {
        this.SetProperty(462, value);
    }

    public JoinStyle GetJoinStyle()
    {
        return (JoinStyle)this.GetProperty(470);
    }

    public void SetJoinStyle(JoinStyle value)
    {
        this.SetProperty(470, value);
    }

    public EndCap GetEndCap()
    {
        return (EndCap)this.GetProperty(471);
    }

    public void SetEndCap(EndCap value)
    {
        this.SetProperty(471, value);
    }

    public ShapeLineStyle GetLineStyle()
    {
        return (ShapeLineStyle)this.GetProperty(461);
    }

    public void SetLineStyle(ShapeLineStyle value)
    {
        this.SetProperty(461, value);
    }

    public ArrowType GetStartArrowType()
    {
        return (ArrowType)this.GetProperty(464);
    }

    public void SetStartArrowType(ArrowType value)
    {
        this.SetProperty(464, value);
    }

    public ArrowType GetEndArrowType()
    {
        return (ArrowType)this.GetProperty(465);
    }

    public void SetEndArrowType(ArrowType value)
    {
        this.SetProperty(465, value);
    }

    public ArrowWidth GetStartArrowWidth()
    {
        return (ArrowWidth)this.GetProperty(466);
    }

    public void SetStartArrowWidth(ArrowWidth value)
    {
        this.SetProperty(466, value);
    }

    public ArrowLength GetStartArrowLength()
    {
        return (ArrowLength)this.GetProperty(467);
    }

    public void SetStartArrowLength(ArrowLength value)
    {
        this.SetProperty(467, value);
    }

    public ArrowWidth GetEndArrowWidth()
    {
        return (ArrowWidth)this.GetProperty(468);
    }

    public void SetEndArrowWidth(ArrowWidth value)
    {
        this.SetProperty(468, value);
    }

    public ArrowLength GetEndArrowLength()
    {
        return (ArrowLength)this.GetProperty(469);
    }

    public void SetEndArrowLength(ArrowLength value)
    {
        this.SetProperty(469, value);
    }

    public double GetOpacity()
    {
        return UnitConverter4.dote((int)this.GetProperty(449));
    }

    /// <summary>
    /// The range is inclusive: 0 and 1 are accepted, 1.0001 throws, and nothing is written on
    /// failure.
    /// </summary>
    public void SetOpacity(double value)
    {
        if (value < 0.0 || value > 1.0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247246170));
        }
        this.SetProperty(449, UnitConverter4.dotf(value));
    }

    /// <summary>
    /// Read-only here, since no method in this class writes key 4111.
    /// </summary>
    public byte[] GetImageData()
    {
        return (byte[])this.GetProperty(4111);
    }

    public CommentKind GetImage()
    {
        return (CommentKind)this.GetProperty(452);
    }

    public void SetImage(CommentKind value)
    {
        this.SetProperty(452, value);
    }

    /// <summary>
    /// Line fill is not available through this wrapper: the getter always returns null and the
    /// setter always throws InvalidOperationException.
    /// </summary>
    FillFormat2 IShapeLine.cggx()
    {
        return null;
    }

    void IShapeLine.aewh(FillFormat2 value)
    {
        throw new InvalidOperationException(StringTable.cgza(1247268163));
    }

    private object GetProperty(int key)
    {
        return this.shape.ferj(key);
    }

    private void SetProperty(int key, object value)
    {
        this.shape.feri(key, value);
    }
}
