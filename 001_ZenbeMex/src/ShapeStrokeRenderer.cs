/*
 * Renders a shadow-format effect for a shape group. It takes a fill color and a scale-rotate
 * transform from the shadow. Depending on context flags and the shadow distance, it then either
 * renders the source as an image, returns the transformed paths as they are, builds soft-edged
 * shapes, or strokes the paths and passes them through a bitmap overlay filter.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

internal sealed class ShapeStrokeRenderer : ImageFilterBase
{
    private readonly ShadowFormat shadow;

    internal ShapeStrokeRenderer(ShadowFormat shape, FilterContext context)
        : base(context)
    {
        shadow = shape;
    }

    public override ShapeGroup Render(ShapeGroup source)
    {
        ColorValue2 fillColor = shadow.GetColor().fbvb(copt().aehq(), null);
        ICollection<DrawingShape> pathList;
        ScaleRotateTransform transform = new ScaleRotateTransform(shadow, copt().aehq());
        ShapeGroup group;
        // When aehz is set, or aeib is set with fill kind Db17, the source is rendered as an image
        // and the transform is appended to that result's matrix; no paths are built.
        if (copt().aehz() || (copt().aeib() && copt().aeia() == FillKind.Db17))
        {
            GraphicsRenderer geometry = new GraphicsRenderer(copt().aehs().abhg());
            ShapeGroup shadowGroup = ImageEffects.RenderImage(copt(), cops(source, geometry), cops(shadow.GetDistance()), fillColor, copu());
            shadowGroup.bcgj().elfp(transform.CreateTransform(copt().aehv()), MatrixOrder.Append);
            return shadowGroup;
        }
        bcu builder = new bcu(transform);
        pathList = builder.aijr(source, false);
        // When efpr holds for the distance, the transformed paths are returned in a new group with
        // no edge or overlay step.
        if (MathUtil.efpr(shadow.GetDistance()))
        {
            group = new ShapeGroup(null);
            foreach (DrawingShape item in pathList)
            {
                group.ahsr(item);
            }
            return group;
        }
        // copu selects soft edges unless eepr is set on the shadow; otherwise the stroked overlay
        // path is taken.
        if (copu() && !shadow.eepr())
        {
            return RenderSoftEdged(fillColor, pathList);
        }
        return RenderBlurred(pathList, fillColor);
    }

    private ShapeGroup RenderBlurred(ICollection<DrawingShape> pathList, ColorValue2 fillColor)
    {
        ShapeGroup group = new ShapeGroup(null);
        foreach (DrawingShape item2 in pathList)
        {
            // Pens are added or recolored only when copu is false. A new pen is a quarter of the
            // distance wide, so a distance of 8 gives width 2, and joins are always set to round.
            if (!copu())
            {
                if (item2.dbyc() == null)
                {
                    item2.dbyc(new NodeWriter2(fillColor, (float)shadow.GetDistance() / 4f));
                }
                else
                {
                    item2.dbyc()!.cedw(new SolidFill(fillColor));
                }
                item2.dbyc()!.cedw(LineJoin.Round);
            }
            group.ahsr(item2);
        }
        WrapperNode2 wrapper = new WrapperNode2();
        wrapper.ewyc(cops(shadow.GetDistance()));
        return ((IFilter)new BitmapOverlayFilter(wrapper, copt())).Filter(group);
    }

    private ShapeGroup RenderSoftEdged(ColorValue2 fillColor, ICollection<DrawingShape> pathList)
    {
        ShapeGroup group = new ShapeGroup(null);
        int num = (int)fillColor.dicf();
        // Shapes are built with the color remade with 255. The dicf value is applied afterwards
        // through ScaleShape, which is skipped when that value is already 255.
        ColorValue2 fillColor2 = new ColorValue2(255, fillColor);
        foreach (DrawingShape item in pathList)
        {
            group.ahsr(ShapeEffects.BuildSoftEdgeShape(item, shadow.GetDistance(), fillColor2, (ContextOptions2)12700, false, copt().aehu()));
        }
        group = ((num == 255) ? group : ShapeEffects.ScaleShape(group, num, (ContextOptions2)12700, copt().aehu()));
        return group;
    }
}
