/*
 * Base for shape layouts: CreateLayout picks a subclass builder from the pen's arbg(), and helpers
 * give subclasses a size from the path options, scaled by the pen unless ebtw() is true, and a
 * solid fill from the options' color, optionally transformed.
 */
using System.Drawing;

internal abstract class ShapeLayoutBase
{
    protected readonly ScaledPen ChildNodes;
    private readonly PathOptions options;
    private readonly IShapeTransform transform;
    private readonly ContextOptions2 context;
    private DrawingShape cachedFill;

    protected abstract DrawingShape BuildSingleLayout();

    protected abstract DrawingShape BuildMultiLayout();

    protected ShapeLayoutBase(ScaledPen pen, PathOptions options, IShapeTransform transform, ContextOptions2 context)
    {
        this.ChildNodes = pen;
        this.options = options;
        this.transform = transform;
        this.context = context;
    }

    /// <summary>
    /// A null pen or an arbg() of 0 yields an empty DrawingShape and neither builder runs; 1
    /// selects BuildSingleLayout, and any other value selects BuildMultiLayout.
    /// </summary>
    internal DrawingShape CreateLayout()
    {
        if ((this.ChildNodes == null) || (this.ChildNodes.arbg() == 0))
        {
            return new DrawingShape();
        }

        if (this.ChildNodes.arbg() == 1)
        {
            return this.BuildSingleLayout();
        }

        return this.BuildMultiLayout();
    }

    protected SizeF ComputeSize()
    {
        // The pen is read only when ebtw() is false, so a null pen is tolerated here only when
        // ebtw() is true; for example, converted sizes 10 and 5 at scale 2 give 20 by 10.
        float scale = this.options.ebtw() ? 1f : this.ChildNodes.GetScale();
        float width = (float)UnitConverter2.ConvertToUnits((float)this.options.ebtp(), this.options.ebtx(), this.context);
        float height = (float)UnitConverter2.ConvertToUnits((float)this.options.ebtq(), this.options.ebty(), this.context);
        if (!this.options.ebtw())
        {
            return new SizeF(width * scale, height * scale);
        }

        return new SizeF(width, height);
    }

    private static ColorValue2 GetFillColor(PathOptions options)
    {
        if (options.ebtt() == FieldKind3.clfz)
        {
            return new ColorValue2(127, options.ebtr());
        }

        return options.ebtr();
    }

    protected DrawingShape GetCachedFill()
    {
        // Built on first use and then reused, so every caller, GetTransformedFill included, gets
        // the same DrawingShape instance.
        if (this.cachedFill == null)
        {
            this.cachedFill = new DrawingShape();
            this.cachedFill.dbyc(new SolidFill(ShapeLayoutBase.GetFillColor(this.options)));
        }

        return this.cachedFill;
    }

    protected ContextOptions2 GetUnitConverter()
    {
        return this.context;
    }

    protected DrawingShape GetTransformedFill()
    {
        if (this.transform == null)
        {
            return this.GetCachedFill();
        }

        return this.transform.ConvertDocument(this.GetCachedFill());
    }
}
