/*
 * Visits a node tree and forwards each node to one of two writers chosen at construction.
 * ExportScaled computes the tree's bounding box, picks the largest power of ten that keeps the box
 * corners within Int32 range, gives that scale to the writer, then visits the tree. Finish resets
 * the writer afterwards. Most visit overrides hand the node to the writer's GetColor object. Text
 * is turned into a shape group and visited again through this exporter.
 */
using System;

internal sealed class DwfxExporter4 : VisualNode
{
    private IRenderOptions3 writer;

    internal DwfxExporter4(System.IO.Stream path, ZenviNor.ImageOptions.DwfxOptions options)
    {
        // A TargetDwfInterface of 1 selects DwfExporter3; any other value selects DwfWriter.
        if (options.TargetDwfInterface == 1)
            SetWriter(new DwfExporter3(path, options));
        else
            SetWriter(new DwfWriter(path, options));
    }

    internal IRenderOptions3 GetWriter()
    {
        return this.writer;
    }

    private void SetWriter(IRenderOptions3 value)
    {
        this.writer = value;
    }

    public void ExportScaled(NodeBase5 a)
    {
        Vector3D2 pMin = new Vector3D2(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        Vector3D2 pMax = new Vector3D2(Double.MinValue, Double.MinValue, Double.MinValue);
        a.Recalculate(ref pMin, ref pMax, null, false);
        int scale = 0;
        // Z is not checked when the writer is a DwfWriter. Example: a largest magnitude of 2500
        // fits at scale 5 (2.5e8) but not at 6 (2.5e9 is above 2147483647), so the loop exits at 6
        // and the decrement below leaves 5.
        while (Math.Abs(pMax.GetX() * Math.Pow(10, scale)) <= Int32.MaxValue &&
                Math.Abs(pMax.GetY() * Math.Pow(10, scale)) <= Int32.MaxValue &&
                (this.GetWriter() is DwfWriter ||
                    Math.Abs(pMax.GetZ() * Math.Pow(10, scale)) <= Int32.MaxValue) &&
                Math.Abs(pMin.GetX() * Math.Pow(10, scale)) <= Int32.MaxValue &&
                Math.Abs(pMin.GetY() * Math.Pow(10, scale)) <= Int32.MaxValue &&
                (this.GetWriter() is DwfWriter ||
                 Math.Abs(pMin.GetZ() * Math.Pow(10, scale)) <= Int32.MaxValue))
            scale++;
        // If the box does not fit even at scale 0, the loop never runs and the scale ends at -1, a
        // factor of 0.1.
        scale--;

        this.GetWriter().SetScale(Math.Pow(10, scale));
        // The exponent is appended to the resource string only when it is positive.
        this.GetWriter().__n549ab6aade1dc9e896f49bb5(ResourceStrings2.GetString(-923399063) + (scale > 0 ? scale.ToString() : string.Empty));

        a.Visit(this);
    }

    public void Finish()
    {
        this.GetWriter().Reset();
    }

    public override void Add5(ToleranceValue setup)
    {
        this.GetWriter().__ne82eeff505f4d39a7d06fbbb(setup);
    }

    public override void Remove5(ToleranceValue setup)
    {
        this.GetWriter().ApplyBrush(setup);
    }

    public override void Add4(VisitableNode2 setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void Remove4(VisitableNode2 setup)
    {
        this.GetWriter().GetColor().Visit2(setup);
    }

    /// <summary>
    /// The shape group takes the text's transform, shifted by the origin point with
    /// MatrixOrder.Append, and is visited through this exporter. Any exception is caught and
    /// ignored, so that text produces no output.
    /// </summary>
    public override void __ndef89a04178b3c0a136d8a93(TextShape setup)
    {
        try
        {
            ShapeGroup group = ShapeGroup.FromText(setup.GetText(), setup.GetFont(), setup.GetLocation(), setup.GetBounds(), 1f);
            group.SetNestedEntity(setup.__n85d7affde94dbc39d11de3a6());
            group.SetCurrent(setup.GetCurrent());
            // A text with no transform gets a new Transform2, so the origin shift below has a
            // transform to act on.
            if (group.GetCurrent() == null)
            {
                group.SetCurrent(new Transform2());
            }
            group.GetCurrent().ayog(setup.GetOriginPoint().GetX(), setup.GetOriginPoint().GetY(), MatrixOrder.Append);
            group.__n1a9b0bd862eb76e6276ccbde(setup.GetValue());
            group.SetLabel(setup.GetLabel());
            group.Visit(this);
        }
        catch
        {
        }
    }

    public override void Add2(ShapeGroup setup)
    {
        // Unlike the other Add and Remove pairs, Add2 calls Visit2 and Remove2 calls Visit.
        this.GetWriter().GetColor().Visit2(setup);
    }

    public override void Remove2(ShapeGroup setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void Add3(PathGeometry3 setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void Remove3(PathGeometry3 setup)
    {
        this.GetWriter().GetColor().Visit2(setup);
    }

    public override void SetTarget(PointSequence3 setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void SetSource(BezierSegment setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    /// <summary>
    /// Bitmap textures produce no output.
    /// </summary>
    public override void SetParent(BitmapTexture setup)
    {
    }

    public override void VisitKlr(DrawingGroup setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void VisitIxs(LayerReference setup)
    {
        this.GetWriter().GetColor().Visit(setup);
    }

    public override void VisitBab(ModedLabel setup)
    {
        this.GetWriter().GetColor().__n28cefff86130eb5603e57e06(setup);
    }
}
