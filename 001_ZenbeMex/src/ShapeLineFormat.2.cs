using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using Size = System.Drawing.Size;

/// <summary>
/// Exposes the DrawingML style line properties on a shape.
/// </summary>
internal sealed class ShapeLineFormat : ILineFormat
{
    internal ShapeLineFormat(Shape shape)
    {
        this.shape = shape;
    }

    /// <summary>
    /// True if the line is visible otherwise false.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool Visible()
    {
        // The line counts as visible only when both flags are true. If either one is false, the
        // line is reported as hidden.
        return (bool)this.GetAttr(508) && (bool)this.GetAttr(380);
    }

    /// <summary>
    /// True if the line is visible otherwise false.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void Visible(bool value)
    {
        // Both flags are written to the same value, so the getter returns exactly what was set.
        this.SetAttr(508, value);
        this.SetAttr(380, value);
    }

    /// <summary>
    /// Gets or sets the weight of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double Weight()
    {
        // The weight is stored as an integer and converted to a double for callers. The setter
        // uses the reverse conversion, so round trips may be rounded.
        return UnitConverter.dpsa((int)this.GetAttr(459));
    }

    /// <summary>
    /// Gets or sets the weight of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void Weight(double value)
    {
        // Negative weights are rejected. Zero is accepted.
        if (value < 0)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815283));

        // The value is converted to the stored integer form before it is written.
        this.SetAttr(459, UnitConverter.dprz(value));
    }

    /// <summary>
    /// Gets or sets the color of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ColorValue2 Color()
    {
        return (ColorValue2)this.GetAttr(448);
    }

    /// <summary>
    /// Gets or sets the color of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void Color(ColorValue2 value)
    {
        this.SetAttr(448, value);
    }

    /// <summary>
    /// Gets the color of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ColorValue2 ColorValue()
    {
        // Another name for Color that reads the same attribute key.
        return this.Color();
    }

    /// <summary>
    /// Gets or sets the secondary color of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ColorValue2 SecondaryColor()
    {
        return (ColorValue2)this.GetAttr(450);
    }

    /// <summary>
    /// Gets or sets the secondary color of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SecondaryColor(ColorValue2 value)
    {
        this.SetAttr(450, value);
    }

    /// <summary>
    /// Gets or sets the dash style of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public DashStyle DashStyle()
    {
        return (DashStyle)this.GetAttr(462);
    }

    /// <summary>
    /// Gets or sets the dash style of the line.  
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void DashStyle(DashStyle value)
    {
        this.SetAttr(462, value);
    }

    /// <summary>
    /// Gets or sets the join style of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public JoinStyle JoinStyle()
    {
        return (JoinStyle)this.GetAttr(470);
    }

    /// <summary>
    /// Gets or sets the join style of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void JoinStyle(JoinStyle value)
    {
        this.SetAttr(470, value);
    }

    /// <summary>
    /// Gets or sets the end cap style of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public EndCap EndCap()
    {
        return (EndCap)this.GetAttr(471);
    }

    /// <summary>
    /// Gets or sets the end cap style of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void EndCap(EndCap value)
    {
        this.SetAttr(471, value);
    }

    /// <summary>
    /// Gets or sets the line style of a multi line line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ShapeLineStyle LineStyle()
    {
        return (ShapeLineStyle)this.GetAttr(461);
    }

    /// <summary>
    /// Gets or sets the line style of a multi line line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void LineStyle(ShapeLineStyle value)
    {
        this.SetAttr(461, value);
    }

    /// <summary>
    /// Gets or sets the type of arrow at the start of the line. 
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowType StartArrowType()
    {
        return (ArrowType)this.GetAttr(464);
    }

    /// <summary>
    /// Gets or sets the type of arrow at the start of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void StartArrowType(ArrowType value)
    {
        this.SetAttr(464, value);
    }

    /// <summary>
    /// Gets or sets the type of arrow at the end of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowType EndArrowType()
    {
        return (ArrowType)this.GetAttr(465);
    }

    /// <summary>
    /// Gets or sets the type of arrow at the end of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void EndArrowType(ArrowType value)
    {
        this.SetAttr(465, value);
    }

    /// <summary>
    /// Gets or sets the width of arrow at the start of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowWidth StartArrowWidth()
    {
        return (ArrowWidth)this.GetAttr(466);
    }

    /// <summary>
    /// Gets or sets the width of arrow at the start of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void StartArrowWidth(ArrowWidth value)
    {
        this.SetAttr(466, value);
    }

    /// <summary>
    /// Gets or sets the length of arrow at the start of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowLength StartArrowLength()
    {
        return (ArrowLength)this.GetAttr(467);
    }

    /// <summary>
    /// Gets or sets the length of arrow at the start of the line.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void StartArrowLength(ArrowLength value)
    {
        this.SetAttr(467, value);
    }

    /// <summary>
    /// Gets or sets the width of the line end.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowWidth EndArrowWidth()
    {
        return (ArrowWidth)this.GetAttr(468);
    }

    /// <summary>
    /// Gets or sets the width of the line end.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void EndArrowWidth(ArrowWidth value)
    {
        this.SetAttr(468, value);
    }

    /// <summary>
    /// Gets or sets the length of the line end.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public ArrowLength EndArrowLength()
    {
        return (ArrowLength)this.GetAttr(469);
    }

    /// <summary>
    /// Gets or sets the length of the line end.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void EndArrowLength(ArrowLength value)
    {
        this.SetAttr(469, value);
    }

    /// <summary>
    /// Gets or sets the opacity of the line between 0 and 1.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double Opacity()
    {
        // Opacity is stored as an integer and mapped back to the 0..1 range when read.
        return UnitConverter.dpsh((int)this.GetAttr(449));
    }

    /// <summary>
    /// Gets or sets the opacity of the line between 0 and 1.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void Opacity(double value)
    {
        // Values outside 0..1 are rejected before conversion. The endpoints 0 and 1 themselves are
        // allowed.
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815238));

        this.SetAttr(449, UnitConverter.dpsi(value));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] ImageBytes()
    {
        return (byte[])this.GetAttr(4111);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public OpaqueTier Fill()
    {
        return (OpaqueTier)this.GetAttr(452);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Fill(OpaqueTier value)
    {
        this.SetAttr(452, value);
    }

    /// <summary>
    /// This format exposes no FillStyle3, so the interface getter always returns null.
    /// </summary>
    FillStyle3 ILineFormat.emkf()
    {
        return null;
    }

    void ILineFormat.arhp(FillStyle3 value)
    {
        // Setting a FillStyle3 is not supported here and always throws.
        throw new InvalidOperationException(StringTable2.Lookup(-2076775837));
    }

    /// <summary>
    /// The result is cast unchecked by each caller, so the stored value must already have the
    /// matching type for that key.
    /// </summary>
    private object GetAttr(int key)
    {
        return this.shape.fekn(key);
    }

    private void SetAttr(int key, object value)
    {
        this.shape.fekm(key, value);
    }

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly Shape shape;
}
