/*
 * Base for layers that hold a resource block plus opacity, visibility and a fill color. The
 * parameterless constructor builds a default block and sets opacity 100, visible and the Smart
 * fill. The other constructor adopts a given block and initializes from it. Both Accept overloads
 * hand a one-element layer array to FilterApplier.
 */
using System;

[StringValue]
internal abstract partial class BaseLayer : ICloneable
{
    protected readonly PsdResourceBlock resourceBlock;
    private double opacity;
    private bool visible;
    private ArgbColor4 fill;

    public abstract string Label();

    public abstract int Index();

    internal BaseLayer()
    {
        // The default block gets a one-byte zeroed name and no container segments.
        resourceBlock = new PsdResourceBlock(new CadName(new byte[1]), new CadName(ResourceStrings2.GetString(-923789769)), ResourceStrings2.GetString(-923292694), new ContainerSegment[0]);
        SetOpacity(100.0);
        SetVisible(true);
        SetFill(ArgbColor4.Smart);
    }

    internal BaseLayer(PsdResourceBlock block)
    {
        resourceBlock = block;
        InitializeFromBlock();
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public double GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(double value)
    {
        // Opacity is a percentage, so 0 and 100 pass and 100.5 or -1 throw.
        if (value < 0.0 || value > 100.0)
            throw new ArgumentException(ResourceStrings2.GetString(-923789768));
        opacity = value;
    }

    public ArgbColor4 GetFill()
    {
        return fill;
    }

    public void SetFill(ArgbColor4 value)
    {
        fill = value;
    }

    public virtual void Accept(RasterCanvas canvas)
    {
        // The single layer is wrapped in an array so it can use the same filter entry point as a
        // layer list.
        FilterApplier.ApplyFilters(canvas, new BaseLayer[] { this });
    }

    public virtual void Accept(ImageSource source)
    {
        FilterApplier.ApplyFiltersToImage(source, new BaseLayer[] { this });
    }

    public BaseLayer Duplicate()
    {
        // MemberwiseClone makes a shallow copy, so the duplicate shares its resource block with
        // the original.
        return (BaseLayer)MemberwiseClone();
    }

    object ICloneable.Clone() => MemberwiseClone();
}
