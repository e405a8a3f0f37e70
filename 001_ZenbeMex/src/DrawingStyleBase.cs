/*
 * Holds a drawing style's fill and line format and resolves the fill actually in effect. Brush
 * creates a default fill on first use, IsTransparentFill reads opacity from that fill, and
 * GetEffectiveFill passes a NoBorderStyle fill up to the parent shape's style source.
 * CloneSettings gives each clone the results of copying both members.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Base for drawing styles that hold a fill and a line format.
/// </summary>
internal abstract class DrawingStyleBase : CloneableNode3, IColorSource
{
    private FillStyle3 fill;
    protected ContainerNode lineFormat;

    protected DrawingStyleBase()
    {
    }

    internal override CloneableNode3 CloneSettings(bool deep, INodeReplacer replacer)
    {
        // Each non-null member is replaced on the clone by its Copy or Clone result; null members
        // stay as the base clone left them.
        DrawingStyleBase clone = (DrawingStyleBase)base.CloneSettings(deep, replacer);
        if (fill != null)
        {
            clone.fill = fill.Copy();
        }

        if (lineFormat != null)
        {
            clone.lineFormat = lineFormat.Clone();
        }

        return clone;
    }

    /// <summary>
    /// Creates a DefaultFillFormat on first call, so a null assigned through Assign is replaced on
    /// the next read.
    /// </summary>
    public FillStyle3 Brush()
    {
        if (fill == null)
        {
            fill = new DefaultFillFormat();
        }

        return fill;
    }

    public void Assign(FillStyle3 value)
    {
        fill = value;
    }

    public virtual ContainerNode Table()
    {
        return lineFormat;
    }

    public virtual void Assign(ContainerNode value)
    {
        lineFormat = value;
    }

    public virtual bool IsTransparentFill
    {
        get
        {
            if (Brush() == null || Brush().GetFillType() == FillKind.None)
            {
                return false;
            }

            // A fill of kind None never counts as transparent; otherwise a fore opacity or offset
            // below 1 does, such as 0.5.
            return Brush().ForeOpacity() < 1d || Brush().GetOffset() < 1d;
        }
    }

    /// <summary>
    /// Recurses through parent shapes whose style source is an IColorSource and returns null when
    /// the chain ends with no such source.
    /// </summary>
    FillStyle3 IColorSource.GetEffectiveFill()
    {
        if (!(Brush() is NoBorderStyle))
        {
            return Brush();
        }

        ShapeBase shape = GetParentNode() as ShapeBase;
        if (shape != null && shape.GetStyleSource() is IColorSource)
        {
            return ((IColorSource)shape.GetStyleSource()).GetEffectiveFill();
        }

        return null;
    }
}
